/*
 * Pairs a background sprite name with a ShopItemFlag mask.
 */
using System;
using UnityEngine;
using LorbeLia;

[Serializable]
public class ShopItemBackground
{
    [SerializeField][SpriteNameField] private string sprite;
    [SerializeField] private ShopItemFlag type;

    public string Sprite
    {
        get { return sprite; }
        set { sprite = value; }
    }

    public ShopItemFlag Type
    {
        get { return type; }
        set { type = value; }
    }

    public bool IsFlag(ShopItemFlag flag)
    {
        // True when every bit of Type is also set in flag, so a Type with no bits set matches any
        // flag.
        return (flag & type) == type;
    }
}
