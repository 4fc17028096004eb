/*
 * Protobuf contract for one level's gold cost, time, free speedup flag, and a required upgrade
 * name with its level.
 */
namespace TrollsModel
{
    using ProtoBuf;

    [ProtoContract]
    public class UpgradeLevelRule 
    {
        [ProtoMember(1)]
        public int GoldCost;

        [ProtoMember(2)]
        public int UpgradeTime;

        [ProtoMember(3)]
        public bool FreeSpeedup;

        [ProtoMember(4)]
        public string RequiresUpgrade;

        [ProtoMember(5)]
        public int RequiresLevel;
    }
}
