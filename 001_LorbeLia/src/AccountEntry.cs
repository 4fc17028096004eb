/*
 * Shows one account's name in a list row and, on click, makes that account's index the current one
 * in game progress.
 */
using UnityEngine;
using TrollsModel;

public class AccountEntry : MonoBehaviour {

	private int accountIndex;

	[SerializeField]
	UILabel label;


	/********************************************************************
	 * Properties
	 *******************************************************************/



	public int AccountIndex {
		set {
			accountIndex = value;
			label.text = Account.Name;
		}
	}

	AccountData Account {
		get {
			// Read from the service on every access, so the index must be valid for the current
			// account list.
			return AccountService.Accounts[accountIndex];
		}
	}





	/* Event Handlers
 * -----------------------------*/

	void OnClick() {
		Singleton<GameProgress>.Instance.AccountIndex = accountIndex;
	}
}
