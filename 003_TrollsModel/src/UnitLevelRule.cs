/*
 * Protobuf contract pairing hit points with damage, tagged 1 and 2.
 */
namespace TrollsModel
{
    using ProtoBuf;

    [ProtoContract]
    public class UnitLevelRule 
    {
        [ProtoMember(1)]
        public int HitPoints;
        
        [ProtoMember(2)]
        public int Damage;
    }
}
