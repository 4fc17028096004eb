/*
 * Saved state for one horde entry, stored in AccountData.HordeStages under a string key: the
 * current round, seed, maximum round and power. ToString writes all four on one line.
 */
using System.Text;
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class HordeData
    {
        [ProtoMember(1)] public int Round;
        [ProtoMember(2)] public int Seed;
        [ProtoMember(3)] public int MaxRound;
        [ProtoMember(4)] public int HordePower;

        public override string ToString()
        {
            var b = new StringBuilder();
            b.Append("{");
            b.Append("Round=").Append(Round)
             .Append(" Seed=").Append(Seed)
             .Append(" MaxRound=").Append(MaxRound)
             .Append(" HordePower=").Append(HordePower);
            b.Append("}");
            return b.ToString();
        }
    }
}
