/*
 * Settings kept on the device, saved with protobuf-net: music and sound volumes, vibration,
 * language, and a DebugSettingsData. ToString prints these plus two of the debug switches.
 */
using ProtoBuf;
using System.Text;

namespace TrollsModel
{
    [ProtoContract]
    public class LocalSettingsData
    {
        [ProtoMember(3)]  public DebugSettingsData Debug;
        [ProtoMember(4)]  public float MusicVolume;
        [ProtoMember(5)]  public float SoundVolume;
        [ProtoMember(6)]  public bool Vibrate;
        [ProtoMember(7)]  public string Language;

        /// <summary>
        /// Restores full volume, vibration and a new debug object with its defaults. Language is
        /// left as it was.
        /// </summary>
        public void Reset()
        {
            Debug = new DebugSettingsData();
            MusicVolume = 1;
            SoundVolume = 1;
            Vibrate = true;
        }

        public override string ToString()
        {
            var b = new StringBuilder();

            b.AppendLine("{Music=").Append(MusicVolume).Append(" Sound=").Append(SoundVolume);
            b.Append(" Vibrate=").Append(Vibrate);
            b.Append(" Language=").Append(Language);
            // Debug is null on a newly constructed object until Reset runs or a value is loaded,
            // so its switches are printed only when it is present.
            if (Debug != null) {
                b.Append(" GodMode=").Append(Debug.GodMode);
                b.Append(" UseLocalServer=").Append(Debug.UseLocalServer);
            }
            b.Append("}");

            return b.ToString();
        }
    }
}
