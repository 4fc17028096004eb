/*
 * Per-level record kept in AccountData.Levels: an attempt count and a completion flag.
 */
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class LevelData
    {
        [ProtoMember(1)]  public bool CompletedWithMaxTwoHacks;
        [ProtoMember(2)]  public int Attempts;
    }
}
