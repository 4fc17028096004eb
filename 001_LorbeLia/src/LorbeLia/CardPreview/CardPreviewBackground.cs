/*
 * Pairs a background sprite name with a card type, serialized for editing in the Inspector.
 */
using LorbeLia.CardPreview;
using UnityEngine;

    namespace LorbeLia.CardPreview
    {
        [System.Serializable]
        public class CardPreviewBackground
        {
            [SpriteNameField] [UnityEngine.SerializeField] private string sprite;
            [SerializeField] private CardFlag type;

            public string Sprite
            {
                get { return sprite; }
                set { sprite = value; }
            }

            public CardFlag Type
            {
                get { return type; }
                set { type = value; }
            }

            /// <summary>
            /// True when flag contains every bit of type: type Troll with flag Troll|Spell matches.
            /// A zero type matches any flag.
            /// </summary>
            public bool IsFlag(CardFlag flag)
            {
                return (flag & type) == type;
            }
        }
    }
