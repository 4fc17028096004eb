/*
 * Top-level saved game state as protobuf-net members: a version, the list of accounts with an
 * AccountIndex, purchase and prompt flags, and linked social data for each platform. MergeWith
 * combines another copy account by account through AccountData.MergeWith. ToString dumps the flags
 * followed by every account.
 */
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class GameProgressData
    {
        [ProtoMember(1)]  public int Version;

        [ProtoMember(2)]  public List<AccountData> Accounts = new List<AccountData>();
        [ProtoMember(20)] public int AccountIndex;
        [ProtoMember(21)] public bool PremiumShopItemPurchased;

        [ProtoMember(22)] public bool AskedForReview;
        [ProtoMember(25)] public bool CheckedForInvites;
        [ProtoMember(26)] public int  InviteRewardsAcceptedCount;

        [ProtoMember(28)] public SocialData Twitter;
        [ProtoMember(29)] public SocialData Facebook;
        [ProtoMember(30)] public SocialData GameCenter;
        [ProtoMember(31)] public SocialData Everyplay;
        [ProtoMember(32)] public SocialData Google;
        [ProtoMember(33)] public SocialData Amazon;
        [ProtoMember(34)] public SocialData Windows;

        [ProtoMember(35)] public bool AskedForFacebookLike;

        [ProtoMember(3)]  public List<string> NonConsumablePurchases = new List<string>();

        [ProtoMember(36)] public bool IsPremium;

        [ProtoMember(37)] public string ClientVersion;

        /// <summary>
        /// Accounts are paired by list position, not by PlayerId. For example, with 2 accounts here
        /// and 3 in other, indexes 0 and 1 are merged and other's third account object is appended.
        /// Every field outside Accounts, including purchases and social data, is left unchanged.
        /// </summary>
        public bool MergeWith(GameProgressData other)
        {
            var changed = false;

            for (var i = 0; i < Accounts.Count && i < other.Accounts.Count; i++)
                changed |= Accounts[i].MergeWith(other.Accounts[i]);

            // Starts at the current count, so it runs only when other has more accounts.
            for (var i = Accounts.Count; i < other.Accounts.Count; i++)
            {
                Accounts.Add(other.Accounts[i]);
                changed = true;
            }

            return changed;
        }

        public override string ToString()
        {
            var b = new StringBuilder();
            b.AppendLine("{");
            b.AppendLine("  Version=" + Version);
            b.AppendLine("  AccountIndex=" + AccountIndex);
            b.AppendLine("  PremiumShopItemPurchased=" + PremiumShopItemPurchased);
            b.AppendLine("  AskedForReview=" + AskedForReview);
            b.AppendLine("  AskedForFacebookLike=" + AskedForFacebookLike);
            b.AppendLine("  Facebook=" + Facebook);
            b.AppendLine("  GameCenter=" + GameCenter);
            b.AppendLine("  Twitter=" + Twitter);
            b.AppendLine("  Everyplay=" + Everyplay);
            b.AppendLine("  Google=" + Google);
            b.AppendLine("  Amazon=" + Amazon);
            b.AppendLine("  Windows=" + Windows);
            b.AppendLine("  CheckedForInvites=" + CheckedForInvites);
            b.AppendLine("  IsPremium=" + IsPremium);
            b.AppendLine("  ClientVersion=" + ClientVersion);

            if (NonConsumablePurchases != null)
            {
                b.Append("  NonConsumablePurchases=[");
                foreach (var p in NonConsumablePurchases) b.Append(p).Append(" ");
                b.Length -= 1;
                b.AppendLine("]");
            }

            if (Accounts != null)
            {
                b.AppendLine("  Accounts=");
                // Each account's own multi-line dump follows in list order.
                foreach (var account in Accounts) b.AppendLine(account.ToString());
            }

            b.AppendLine("}");
            return b.ToString();
        }
    }
}
