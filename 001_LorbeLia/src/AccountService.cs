using System;
using System.Collections.Generic;
using TrollsModel;
using UnityEngine;


/// <summary>
/// Instead of mostly static classes have it as a service
/// </summary>
public class AccountService : Singleton<AccountService> {
	/// <summary>
	/// Raised after settings load, on account creation and on any SetDirty, so listeners may see it
	/// more than once per change.
	/// </summary>
	public static Action AccountsChangedEvent;
	public static Action ActiveAccountChangedEvent;

	private static Action accountAction;

	private static readonly AccountData EmptyAccountData = new AccountData();

	void Start() {
		Singleton<GameProgress>.Instance.ListenForSettingsLoaded(() => {
			if (AccountsChangedEvent != null) {
				AccountsChangedEvent();
			}
		});
	}


	/// <summary>
	/// Uses ActiveAccountData, should current account data not exist returns an empty data structure => thus you will never get a null-pointer-exception. Caller may want to check ActiveAccountData != null and do error handling in that case
	/// </summary>
	static AccountData Data {
		// Without a GameProgress instance or active account, writes land in a shared placeholder
		// that is never saved.
		get { return Singleton<GameProgress>.HasInstance() ? GameProgress.ActiveAccountData ?? EmptyAccountData : EmptyAccountData; }
	}


	/// <summary>
	/// Returns the accounts list
	/// </summary>
	public static IList<AccountData> Accounts {
		get { return GameProgressData.Accounts; }
	}

	/// <summary>
	/// Creates a new account
	/// </summary>
	/// <param name="accountName"></param>
	public static void CreateAccount(string accountName) {
		// Creating an account also makes it active by pointing AccountIndex at the new last entry.
		GameProgressData.Accounts.Add(new AccountData { Name = accountName });
		GameProgressData.AccountIndex = GameProgressData.Accounts.Count - 1;

		// SetDirty already raises AccountsChangedEvent, so listeners get it twice from this
		// method.
		SetDirty();

		if (AccountsChangedEvent != null) {
			AccountsChangedEvent();
		}
	}

	/// <summary>
	/// Just a convinience function rather than writing lots of Singleton<GameProgress>.Instance.Data.XXX
	/// </summary>
	static GameProgressData GameProgressData {
		get { return Singleton<GameProgress>.Instance.Data; }
	}


	/// <summary>
	/// Current account name
	/// </summary>
	public static string AccountName {
		get { return Data.Name; }
		set {
			// Setting the same name is a no-op, so no save is queued and no event fires.
			if (Data.Name == value) {
				return;
			}
			Data.Name = value;
			SetDirty();
		}
	}

	/// <summary>
	/// Raises AccountsChangedEvent even when no GameProgress instance exists to save.
	/// </summary>
	static void SetDirty() {
		if (Singleton<GameProgress>.HasInstance()) {
			Singleton<GameProgress>.Instance.SetDirty();
		}
		if (AccountsChangedEvent != null) {
			AccountsChangedEvent();
		}
	}
}
