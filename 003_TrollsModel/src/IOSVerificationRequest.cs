/*
 * Protobuf-net request carrying an iOS purchase: a version, player id, product id and the raw
 * receipt string. ToString writes every field on one line, including the whole receipt.
 */
using System;
using System.Text;
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class IOSVerificationRequest
    {
        [ProtoMember(1)] public Int32 Version;
        [ProtoMember(2)] public String PlayerId;
        [ProtoMember(3)] public String ProductId;
        [ProtoMember(4)] public String RawReceipt;

        public override String ToString()
        {
            var b = new StringBuilder();
            b.Append("{");
            b.Append("Version=").Append(Version)
             .Append(", PlayerId=").Append(PlayerId)
             .Append(", ProductId=").Append(ProductId)
             .Append(", RawReceipt=").Append(RawReceipt);
            b.Append("}");
            return b.ToString();
        }
    }
}
