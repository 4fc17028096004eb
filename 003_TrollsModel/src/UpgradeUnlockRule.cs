/*
 * Protobuf contract pairing an upgrade name with a level number.
 */
namespace TrollsModel
{
    using ProtoBuf;

    [ProtoContract]
    public class UpgradeUnlockRule 
    {
        [ProtoMember(1)]
        public string UpgradeName;

        [ProtoMember(2)]
        public int Level;
    }
}
