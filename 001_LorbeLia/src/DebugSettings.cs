/*
 * Exposes debug toggles kept in the Debug section of LocalSettings. Each flag getter ANDs the
 * stored value with IsDebug, while setters store the value whatever IsDebug returns and then mark
 * LocalSettings dirty so it is saved. Until LocalSettings exists and is loaded, Data hands out a
 * private empty DebugSettingsData, so reads and writes land in that throwaway object and not in
 * the saved settings. Update runs each frame and, under debug, keeps stage food at 200 and the PvP
 * resource at no less than 10.
 */
using System.Collections.Generic;
using TrollsModel;
using UnityEngine;

public class DebugSettings : ServiceSingleton<DebugSettings> {
	/// <summary>
	/// Names of build-target FSM states that IsDebugStateName counts as debug states.
	/// </summary>
	readonly List<string> debugFSMNames = new List<string>{ "Debug", "Record" };
	readonly DebugSettingsData emptyData = new DebugSettingsData();

	public bool IsDebugStateName {
		get {
			// Falls back to string.Empty when the FSM singleton or its build-target FSM is
			// missing; that string is not in the list, so the result is false.
			var currentFSMStateName = Singleton<MainGUIFSM>.HasInstance() && Singleton<MainGUIFSM>.Instance.BuildTargetFSM != null ? Singleton<MainGUIFSM>.Instance.BuildTargetFSM.CurrentStateName : string.Empty;
			return debugFSMNames.Contains(currentFSMStateName);
		}
	}

	DebugSettingsData Data {
		get {
			if (Singleton<LocalSettings>.HasInstance() && Singleton<LocalSettings>.Instance.Loaded) {
				return Singleton<LocalSettings>.Instance.Data.Debug;
			} else {
				// The warning is logged on every access while settings are unloaded, and each flag
				// read or write goes through Data.
				LogWarn("Settings", "DebugSettings not loaded.");
				return emptyData;
			}
		}
	}

	public bool IsDataLoaded {
		get {
			if (Singleton<LocalSettings>.HasInstance() && Singleton<LocalSettings>.Instance.Loaded) {
				// Unlike Data, this also requires the Data object and its Debug section to be
				// non-null; Data returns the Debug section as it is once loaded.
				return Singleton<LocalSettings>.Instance.Data != null && Singleton<LocalSettings>.Instance.Data.Debug != null;
			}
			return false;
		}
	}

	static void SetDirty() {
		Singleton<LocalSettings>.Instance.SetDirty();
	}

	public string ServerAddress {
		get {
			return Data.ServerAddress;
		}
		set {
			Log.Info("Debug", "ServerAddress=" + value, this);
			Data.ServerAddress = value;
			SetDirty();
		}
	}

	public bool UseLocalServer {
		get {
			return IsDebug && Data.UseLocalServer;
		}
		set {
			Data.UseLocalServer = value;
			SetDirty();
		}
	}
		
	public bool LogEverything {
		get {
			return IsDebug && Data.LogEverything;
		}
		set {
			Data.LogEverything = value;
			// Also pushes the value straight into Log.LogEverything, without the IsDebug gate that
			// the getter applies.
			Log.LogEverything = value;
			SetDirty();
		}
	}

	public bool DoNotSubmitGameRounds {
		get {
			return IsDebug && Data.DoNotSubmitGameRounds;
		}
		set {
			Data.DoNotSubmitGameRounds = value;
			SetDirty();
		}
	}

	public bool HealthBars {
		get {
			return IsDebug && Data.HealthBars;
		}
		set {
			Data.HealthBars = value;
			SetDirty();
		}
	}

	public bool ServerLog {
		get {
			return IsDebug && Data.ServerLog;
		}
		set {
			Data.ServerLog = value;
			SetDirty();
		}
	}

	public bool DamageNumbers {
		get {
			return IsDebug && Data.DamageNumbers;
		}
		set {
			Data.DamageNumbers = value;
			SetDirty();
		}
	}

	public bool Collision {
		get {
			return IsDebug && Data.Collision;
		}
		set {
			Data.Collision = value;
			SetDirty();
		}
	}

	public bool ReservedTiles {
		get {
			return IsDebug && Data.ReservedTiles;
		}
		set {
			Data.ReservedTiles = value;
			SetDirty();
		}
	}

	public bool FastSkip {
		get {
			return IsDebug && Data.FastSkip;
		}
		set {
			Data.FastSkip = value;
			SetDirty();
		}
	}

	public bool FSM {
		get {
			return IsDebug && Data.FSM;
		}
		set {
			Data.FSM = value;
			SetDirty();
		}
	}

	public bool GodMode {
		get {
			return IsDebug && Data.GodMode;
		}
		set {
			// Only warns; the value is still stored, and the getter reports it only while IsDebug
			// is true.
			if (value && !IsDebug) {
				Log.Warn("Debug", "Cant set god mode to true since we are not in debug state.");
			}
			Data.GodMode = value;
			SetDirty();
		}
	}

	public bool HighFoodSpawnRate {
		get {
			return IsDebug && Data.HighFoodSpawnRate;
		}
		set {
			Data.HighFoodSpawnRate = value;
			SetDirty();
		}
	}

	public bool HighGoldSpawnRate {
		get {
			return IsDebug && Data.HighGoldSpawnRate;
		}
		set {
			Data.HighGoldSpawnRate = value;
			SetDirty();
		}
	}

	public bool HighMysterySpawnRate {
		get {
			return IsDebug && Data.HighMysterySpawnRate;
		}
		set {
			Data.HighMysterySpawnRate = value;
			SetDirty();
		}
	}

	public bool InfiniteFood {
		get {
			return IsDebug && Data.InfiniteFood;
		}
		set {
			Data.InfiniteFood = value;
			SetDirty();
		}
	}

	public bool InfinitePvpResources {
		get {
			return IsDebug && Data.InfinitePvpResources;
		}
		set {
			Data.InfinitePvpResources = value;
			SetDirty();
		}
	}

	public bool LowTrollCooldowns {
		get {
			return IsDebug && Data.LowTrollCooldowns;
		}
		set {
			Data.LowTrollCooldowns = value;
			SetDirty();
		}
	}

	public bool LowSpellCooldowns {
		get {
			return IsDebug && Data.LowSpellCooldowns;
		}
		set {
			Data.LowSpellCooldowns = value;
			SetDirty();
		}
	}

	public bool ShowLocalizationKeys {
		get {
			return IsDebug && Data.ShowLocalizationKeys;
		}
		set {
			Data.ShowLocalizationKeys = value;
			SetDirty();
		}
	}

	public bool GUINames {
		get {
			return IsDebug && Data.GUINames;
		}
		set {
			Data.GUINames = value;
			SetDirty();
		}
	}

	public void Update() {
		if (!IsDebug) {
			return;
		}
		// Skipped when the level already has its own infinite food; the value is written only when
		// it differs from 200, so food at 150 is raised to 200 and food at 200 is left alone.
		if (InfiniteFood && PausableSingleton<Stage>.Instance.Level != null) {
			if (!PausableSingleton<Stage>.Instance.Level.InfiniteFood) {
				if (PausableSingleton<Stage>.Instance.Food.Value != 200) {
					PausableSingleton<Stage>.Instance.Food.UpdateValueAndApparent(200, false);
				}
			}
		}

		if (InfinitePvpResources) {
			// Acts as a floor: a resource of 7 is raised to 10, one of 12 is left unchanged.
			if (PausableSingleton<Stage>.Instance.PvpResource < 10) {
				PausableSingleton<Stage>.Instance.PvpResource = 10;
			}
		}
	}

	/// <summary>
	/// Gate for every flag getter and for Update; while it returns false, stored flags stay saved
	/// but read as false.
	/// </summary>
	public bool IsDebug {
		get {
			return false;
		}
	}
}
