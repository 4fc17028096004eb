/*
 * Protobuf contract naming an upgrade and its building, with an ordered list of level rules.
 */
namespace TrollsModel
{
    using System.Collections.Generic;
    using ProtoBuf;

    [ProtoContract]
    public class UpgradeRule 
    {
        [ProtoMember(1)]
        public string Name;

        /// <summary>
        /// Has no initializer, so it is null after plain construction.
        /// </summary>
        [ProtoMember(2)]
        public List<UpgradeLevelRule> Levels;

        [ProtoMember(3)]
        public string Building;
    }
}
