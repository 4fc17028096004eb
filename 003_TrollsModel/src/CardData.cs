/*
 * One owned card, identified by CardDescName, whose charge count is stored as gained and spent
 * totals. The Charges property works on those totals the same way AccountData.Gold does on gold.
 * AccountData.MergeWith matches cards by name and raises Charges.
 */
using System;
using System.Text;
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class CardData
    {
        [ProtoMember(2)]  public string CardDescName;
        [ProtoMember(5)]  public int ChargesGained;
        [ProtoMember(6)]  public bool Viewed;
        [ProtoMember(7)]  public int ChargesSpent;

        public CardData() { }

        public CardData(String cardDescName)
        {
            CardDescName = cardDescName;
            // On a fresh object both totals are 0, so this assignment leaves them unchanged.
            Charges = 0;
        }

        public int Charges {
            get { return ChargesGained - ChargesSpent; }
            set {
                var oldValue = ChargesGained - ChargesSpent;
                if (value > oldValue) ChargesGained += value - oldValue;
                else if (oldValue > value)
                {
                    ChargesSpent += oldValue - value;
                    // For example, with 5 gained and 2 spent, setting Charges to -1 makes spent 8,
                    // which is clamped to 5, so Charges reads 0.
                    if (ChargesSpent > ChargesGained) ChargesSpent = ChargesGained;
                }
            }
        }

        public override string ToString()
        {
            var b = new StringBuilder();
            b.AppendLine("{");
            b.AppendLine("  CardDescName=" + CardDescName);
            b.AppendLine("  Viewed=" + Viewed);
            // The count is appended only when it is 1 or more, after the Viewed line.
            if (Charges >= 1)
                b.Append(" (x").Append(Charges).Append(")");
            b.AppendLine("}");
            return b.ToString();
        }
    }
}
