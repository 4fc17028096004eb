/*
 * Protobuf-net message for one app request, carrying its type and a player id with a Facebook id
 * and name.
 */
using System;
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class AppRequestData
    {
        public enum AppRequestType {
            Unknown = 0,
            /// <summary>
            /// Values are bit flags; Invite is 1.
            /// </summary>
            Invite  = (1 << 0),
        };

        [ProtoMember(1)]  public AppRequestType Type;

        [ProtoMember(2)]  public string PlayerId;
        [ProtoMember(3)]  public string FacebookId;
        [ProtoMember(4)]  public string FacebookName;
    }
}
