/*
 * Protobuf-net message carrying an amount of gold, lists of card, stage and shop item names, and a
 * premium flag. The Has properties treat a null list the same as an empty one. ToString relies on
 * them to print each list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class PromoCodeResponse
    {
        [ProtoMember(1)] public int          Gold;
        [ProtoMember(2)] public List<String> Cards;
        [ProtoMember(3)] public List<String> Stages;
        [ProtoMember(4)] public List<String> ShopItems;
        [ProtoMember(5)] public Boolean      Premium;

        /// <summary>
        /// Callers can test these instead of checking for null and Count separately.
        /// </summary>
        public bool HasCards { get { return Cards != null && Cards.Count > 0; } }
        public bool HasShopItems { get { return ShopItems != null && ShopItems.Count > 0; } }
        public bool HasStages { get { return Stages != null && Stages.Count > 0; } }

        public override string ToString()
        {
            var b = new StringBuilder();
            b.Append("{");
            b.Append("Gold=").Append(Gold);
            b.Append("IsPremium=").Append(Premium);
            b.Append("  Cards=[");
            if (HasCards) {
                foreach (var c in Cards) b.Append(c).Append(" ");
                // The trailing space is trimmed only when something was written, so the opening
                // bracket stays.
                b.Length -= 1;
            }
            b.AppendLine("]");
            b.Append("  Stages=[");
            if (HasStages) {
                foreach (var c in Stages) b.Append(c).Append(" ");
                b.Length -= 1;
            }
            b.AppendLine("]");
            b.Append("  ShopItems=[");
            if (HasShopItems) {
                foreach (var c in ShopItems) b.Append(c).Append(" ");
                b.Length -= 1;
            }
            b.AppendLine("]");
            b.Append("}");
            return b.ToString();
        }
    }
}
