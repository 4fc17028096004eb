/*
 * Ad configuration as a protobuf-net message: weights for choosing an offer wall network, plus
 * ordered network lists for video and interstitial ads. FindRandomOfferWall makes a weighted
 * random pick using OfferWallWeightSum. ToString prints all three collections, showing empty
 * brackets for a missing or empty one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class ConfigurationData
    {
        public enum AdNetwork {
            Unknown = 0,
            Chartboost    = 1,
            HeyZap        = 2,
            Vungle        = 3,
            SponsorPay    = 4,
            SuperSonicAds = 5,
            UnityEditor = 6,
            AdMob = 7,
        };

        [ProtoMember(1)] public Dictionary<AdNetwork, int> OfferWallWeights;
        [ProtoMember(2)] public List<AdNetwork> VideoAdPriorities;
        [ProtoMember(3)] public List<AdNetwork> InterstitialAdPriorities;

        /// <summary>
        /// Draws an index in [0, sum) and walks the weights in dictionary order until the running
        /// sum passes it. For example, weights A=1 and B=3 give sum 4; index 0 picks A, and 1 to 3
        /// pick B. If every weight is zero, Next(0) returns 0, no entry passes and Unknown is
        /// returned. OfferWallWeights must not be null.
        /// </summary>
        public AdNetwork FindRandomOfferWall()
        {
            var index = new Random().Next(OfferWallWeightSum);
            var sum = 0;
            foreach (var kv in OfferWallWeights)
            {
                sum += kv.Value;
                if (index < sum) return kv.Key;
            }
            return AdNetwork.Unknown;
        }

        /// <summary>
        /// Recomputed on every read by adding up all weights.
        /// </summary>
        private int OfferWallWeightSum
        {
            get
            {
                var sum = 0;
                foreach (var val in OfferWallWeights.Values)
                {
                    sum += val;
                }
                return sum;
            }
        }

        public override string ToString()
        {
            var b = new StringBuilder();
            b.AppendLine("Configuration={");
            b.Append("  OfferWallWeights=[");
            if (OfferWallWeights != null && OfferWallWeights.Count > 0) {
                foreach (var kv in OfferWallWeights) b.Append(kv.Key).Append("=").Append(kv.Value).Append(",");
                // Drops the trailing comma. This happens only inside the non-empty check, so the
                // opening bracket is never removed.
                b.Length -= 1;
            }
            b.Append("]").AppendLine();
            b.Append("  VideoAdPriorities=[");
            if (VideoAdPriorities != null && VideoAdPriorities.Count > 0) {
                foreach (var network in VideoAdPriorities) b.Append(network).Append(",");
                b.Length -= 1;
            }
            b.AppendLine("]");
            b.Append("  InterstitialAdPriorities=[");
            if (InterstitialAdPriorities != null && InterstitialAdPriorities.Count > 0) {
                foreach (var network in InterstitialAdPriorities) b.Append(network).Append(",");
                b.Length -= 1;
            }
            b.AppendLine("]");
            b.AppendLine("}");
            return b.ToString();
        }
    }
}
