/*
 * Protobuf-net request carrying a Google Play purchase: a version, player id, product id, the
 * receipt data and its signature.
 */
using System;
using System.Text;
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class GooglePlayVerificationRequest
    {
        [ProtoMember(1)] public Int32 Version;
        [ProtoMember(2)] public String PlayerId;
        [ProtoMember(3)] public String ProductId;
        [ProtoMember(4)] public String ReceiptData;
        [ProtoMember(5)] public String ReceiptSignature;

        /// <summary>
        /// Writes every field on one line, including the full receipt data and signature.
        /// </summary>
        public override String ToString()
        {
            var b = new StringBuilder();
            b.Append("{");
            b.Append("Version=").Append(Version)
             .Append(", PlayerId=").Append(PlayerId)
             .Append(", ProductId=").Append(ProductId)
             .Append(", ReceiptData=").Append(ReceiptData)
             .Append(", ReceiptSignature=").Append(ReceiptSignature);
            b.Append("}");
            return b.ToString();
        }
    }
}
