/*
 * Identifies a leaderboard by name plus an optional level name, serializable with protobuf-net,
 * with value equality so matching pairs compare and hash alike.
 */
using ProtoBuf;
using System;
using System.Text;

namespace TrollsModel
{
    [ProtoContract]
    public class LeaderboardId
    {
        [ProtoMember (1)]
        public string LeaderboardName;
        [ProtoMember (2)]
        public string LevelName;

        /// <summary>
        /// Predefined ids leave LevelName null, so they equal any instance with the same name and
        /// no level.
        /// </summary>
        public static readonly LeaderboardId VikingsKilled 		= new LeaderboardId { LeaderboardName = "VikingsKilled" };
		public static readonly LeaderboardId StarsReceived 		= new LeaderboardId { LeaderboardName = "StarsReceived" };
		public static readonly LeaderboardId ValhallaAllTime 	= new LeaderboardId { LeaderboardName = "ValhallaAllTime" };
		public static readonly LeaderboardId ValhallaCurrent 	= new LeaderboardId { LeaderboardName = "ValhallaCurrent" };

        public bool Equals(LeaderboardId other) {
            // The string == operator treats two null fields as equal, so a null LevelName only
            // matches another null.
            return other != null && other.LeaderboardName == LeaderboardName && other.LevelName == LevelName;
        }

        public override bool Equals(Object other) {
            return Equals(other as LeaderboardId);
        }

        public override int GetHashCode() {
            // Null fields hash as 0, and XOR gives swapped name and level the same hash.
            return (LeaderboardName != null ? LeaderboardName.GetHashCode() : 0) ^ (LevelName != null ? LevelName.GetHashCode() : 0);
        }

        public override string ToString() {
            var id = new StringBuilder();
            id.Append(LeaderboardName);
            // For example, a LevelName of L1 yields VikingsKilled.L1, while an empty or null
            // LevelName yields just the name, even though Equals tells those two apart.
            if (!String.IsNullOrEmpty(LevelName)) {
                id.Append(".").Append(LevelName);
            }
            return id.ToString();
        }
    }
}
