/*
 * Versioned rule set with upgrade and building rules keyed by string, serialised with
 * protobuf-net; ToString prints only the version.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class GameRules
    {
        [ProtoMember(1)]  public int Version;
        [ProtoMember(2)]  public Dictionary<string, UpgradeRule> Upgrades;
        [ProtoMember(3)]  public Dictionary<string, BuildingRule> Buildings;

        public override string ToString()
        {
            var b = new StringBuilder();
            b.Append("{");
            b.Append("Version=").Append(Version);
            b.Append("}");
            return b.ToString();
        }
    }
}
