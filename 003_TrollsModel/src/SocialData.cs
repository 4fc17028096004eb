/*
 * Protobuf contract holding an id, a name, a connection flag and a long time value, with a
 * multi-line text form.
 */
namespace TrollsModel
{
    using ProtoBuf;
    using System.Text;

    [ProtoContract]
    public class SocialData
    {
        [ProtoMember(1)]
        public string Id;

        [ProtoMember(2)]
        public string Name;

        [ProtoMember(3)]
        public bool Connected;

        [ProtoMember(4)]
        public long BonusGainedTime;

        /// <summary>
        /// Writes each value on its own indented line between braces; Name is not written.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("{");
            builder.AppendLine("  Id=" + Id);
            builder.AppendLine("  Connected=" + Connected);
            builder.AppendLine("  BonusGainedTime=" + BonusGainedTime);
            builder.AppendLine("}");

            return builder.ToString();
        }
    }
}
