/*
 * Rebuilds a grid of account rows from the account service's list, with one row per account plus
 * an add-account row while fewer than five accounts exist, and rebuilds whenever the service
 * reports a change. Start and OnEnable both subscribe, but the listening flag keeps the handler
 * registered at most once, and OnDisable removes it.
 */
using UnityEngine;
using System;
using TrollsModel;
using System.Linq;

public class AccountList : MonoBehaviour {

	[SerializeField]
	GridLayout grid;

	bool listening;

	[SerializeField]
	GameObject accountEntryPrefab;

	[SerializeField]
	GameObject newAccountPrefab;

	/********************************************************************
	 * Lifecycle
	 *******************************************************************/

	void Start () {
		if (grid == null) {
			grid = GetComponent<GridLayout>();
		}
		StartListeners();
		UpdateLayout();
	}

	void OnEnable() {
		if (grid == null) {
			grid = GetComponent<GridLayout>();
		}
		StartListeners();
		UpdateLayout();
	}

	void OnDisable() {
		StopListeners();
	}

	void StartListeners() {
		if (listening) return;

		AccountService.AccountsChangedEvent += UpdateLayout;
		listening = true;
	}
	
	void StopListeners() {
		if (!listening) return;
		
		AccountService.AccountsChangedEvent -= UpdateLayout;
		listening = false;
	}





	/********************************************************************
	 * Instance Methods
	 *******************************************************************/



	void UpdateLayout() {
		grid.DestroyItems();
		GameObject go;

		for(int i = 0; i < AccountService.Accounts.Count; i++) {
			go = grid.CreateItem(accountEntryPrefab);
			AccountEntry entry = go.GetComponent<AccountEntry>();

			// Rows are named 00, 01 and so on from their index, and the add row below is named 99,
			// above any index that five accounts allow.
			go.name = string.Format("{0:00}", i);
			entry.AccountIndex = i;
		}

		if(AccountService.Accounts.Count < 5) {
			go = grid.CreateItem(newAccountPrefab);
			go.name = string.Format("99");
		}

		grid.Reposition();
	}
}
