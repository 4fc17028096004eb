/*
 * One offer's saved state: its name, start time, duration, view count and whether it is active.
 */
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class OfferData
    {
        [ProtoMember(1)] public long   TimeStarted;
        [ProtoMember(2)] public string Name;
        [ProtoMember(3)] public int    ViewCount;
        [ProtoMember(4)] public int    Duration;
        [ProtoMember(5)]  public bool Active;
    }
}
