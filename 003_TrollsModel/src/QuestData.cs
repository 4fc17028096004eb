/*
 * Holds a quest's state as a protobuf contract and renders it as text for inspection. Each
 * member's wire identity is its tag number, not its place in the class, so tags must stay
 * unchanged for stored data to read back. ToString prints the scalar fields on one line, then the
 * stages separated by spaces.
 */
namespace TrollsModel
{
    using ProtoBuf;
    using System.Collections.Generic;
    using System.Text;

    [ProtoContract]
    public class QuestData
    {
        /// <summary>
        /// Initialized here, so the ToString loop has a list to walk after plain construction.
        /// </summary>
        [ProtoMember(8)]
        public List<string> Stages = new List<string>();

        [ProtoMember(1)]
        public string Name;

        [ProtoMember(2)]
        public float Progress;

        [ProtoMember(3)] 
        public bool IsRewardGiven;

        [ProtoMember(5)]
        public string Viking;

        [ProtoMember(6)]
        public long CreatedTime;

        [ProtoMember(7)]
        public long CompletedTime;

        [ProtoMember(9)]
        public string Card;

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("{Name=").Append(Name)
                .Append(" Progress=").Append(Progress)
                .Append(" IsRewardGiven=").Append(IsRewardGiven)
                .Append(" Viking=").Append(Viking)
                .Append(" Card=").Append(Card)
                .Append(" CreatedTime=").Append(CreatedTime)
                .Append(" CompletedTime=").Append(CompletedTime);

            builder.Append("  Stages=[");
            foreach (string stage in Stages)
            {
                builder.Append(stage).Append(" ");
            }
            // Removes the space left after the last stage, so stages a and b print as "a b" not "a
            // b "; an empty list is skipped so the "[" stays.
            if (Stages.Count > 0)
            {
                builder.Length = builder.Length - 1;
            }
            // AppendLine puts a line break between the closing bracket and the closing brace.
            builder.AppendLine("]");

            builder.Append("}");

            return builder.ToString();
        }
    }
}
