/*
 * Protobuf contract carrying a validity flag and a message.
 */
namespace TrollsModel
{
    using ProtoBuf;
    using System.Text;

    [ProtoContract]
    public class VerificationResponse
    {
        [ProtoMember(1)]
        public bool IsValid;

        [ProtoMember(2)]
        public string Message;

        /// <summary>
        /// Prints one line such as {IsValid=True, Message=ok}; a null Message appends nothing.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{IsValid=").Append(IsValid).Append(", Message=").Append(Message).Append("}");

            return builder.ToString();
        }
    }
}
