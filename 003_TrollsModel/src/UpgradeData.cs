/*
 * Protobuf contract with a version number and a string-keyed map of upgrade level records.
 */
namespace TrollsModel
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class UpgradeData 
    {
        [ProtoMember(1)] 
        public int Version;

        /// <summary>
        /// Created empty, so it is never null after construction.
        /// </summary>
        [ProtoMember(2)] 
        public Dictionary<string, UpgradeLevelData> Upgrades = new Dictionary<string, UpgradeLevelData>();
    }
}
