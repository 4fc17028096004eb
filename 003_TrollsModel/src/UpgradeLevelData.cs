/*
 * Protobuf contract for one upgrade's state: its name, copy number, level, started flag and three
 * DateTime values.
 */
namespace TrollsModel
{
    using System;
    using ProtoBuf;

    [ProtoContract]
    public class UpgradeLevelData 
    {
        [ProtoMember(1)]
        public string UpgradeName;

        [ProtoMember(2)]
        public int CopyNumber;

        [ProtoMember(3)]
        public int Level;

        [ProtoMember(4)]
        public bool Started;

        /// <summary>
        /// These are DateTime members, unlike the long time values in QuestData and SocialData.
        /// </summary>
        [ProtoMember(5)]
        public DateTime NextLevelStartTime;

        [ProtoMember(6)]
        public DateTime NextLevelEndTime;

        [ProtoMember(7)]
        public DateTime LastHarvestTime;
    }
}
