namespace TrollsModel
{
    using ProtoBuf;

    [ProtoContract]
    public class UnitLevelRule 
    {
        [ProtoMember(1)]
        public int HitPoints;
        
        /// <summary>
        /// Has no ProtoMember tag, so protobuf-net never serializes Damage; it stays zero after
        /// deserializing.
        /// </summary>
        public int Damage;
    }
}
