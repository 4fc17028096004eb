/*
 * Developer toggles saved as a protobuf-net contract. They are boolean switches for overlays,
 * logging, cheats, spawn rates and cooldowns, plus the address of a server to use.
 * LocalSettingsData holds one of these and replaces it with a new instance in Reset.
 */
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class DebugSettingsData
    {
        private const string DefaultServerAddress = "localhost:8080";

        [ProtoMember(1)]  public bool Collision;
        [ProtoMember(2)]  public bool DamageNumbers;
        [ProtoMember(3)]  public bool DoNotSubmitGameRounds;
        [ProtoMember(4)]  public bool FSM;
        [ProtoMember(6)]  public bool FastSkip;
        [ProtoMember(8)]  public bool GodMode;
        [ProtoMember(9)]  public bool HealthBars;
        [ProtoMember(10)] public bool HighFoodSpawnRate;
        [ProtoMember(11)] public bool HighGoldSpawnRate;
        [ProtoMember(12)] public bool InfinitePvpResources;
        [ProtoMember(13)] public bool InfiniteFood;
        [ProtoMember(14)] public bool LogEverything;
        [ProtoMember(15)] public bool LowTrollCooldowns;
        [ProtoMember(16)] public bool LowSpellCooldowns;
        [ProtoMember(17)] public bool ReservedTiles;
        [ProtoMember(19)] public bool UseLocalServer;
        [ProtoMember(21)] public bool ServerLog;
        [ProtoMember(22)] public bool GUINames;
        [ProtoMember(23)] public bool ShowLocalizationKeys;
        [ProtoMember(25)] public bool HighMysterySpawnRate;

        /// <summary>
        /// Each new instance starts with the address from the constant above, so
        /// LocalSettingsData.Reset brings it back.
        /// </summary>
        [ProtoMember(18)] public string ServerAddress = DefaultServerAddress;
    }
}
