/*
 * Protobuf contract holding a viewed flag and a name, tagged 2 and 3.
 */
namespace TrollsModel
{
    using ProtoBuf;

    [ProtoContract]
    public class ShopItemData
    {
        [ProtoMember(2)] 
        public bool Viewed;

        [ProtoMember(3)]
        public string Name;
    }
}
