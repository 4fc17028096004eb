/*
 * Protobuf-net rule data for buildings: a Currency and a per-level list giving each level's
 * currency per second and capacity.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class BuildingLevelRule
    {
        [ProtoMember(1)] public int CurrencyPerSecond;
        [ProtoMember(2)] public int CurrencyCapacity;
    }

    [ProtoContract]
    public class BuildingRule
    {
        [ProtoMember(1)] public List<BuildingLevelRule> Levels;
        [ProtoMember(2)] public Currency Currency;
    }
}
