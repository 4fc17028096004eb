/*
 * Keeps a text input in step with the account service's current account name. Submitting the input
 * stores the typed name, and the field is refilled when settings finish loading and after each
 * submit. Clicking the input once a name exists opens the account list and deselects the input.
 */
using UnityEngine;

public class AccountNameInput : MonoBehaviour {

	public UIInput Input;

	[SerializeField] AccountList accountList;

	bool inputIsSelected;

	bool listening;

	void Start () {
		if(Input == null) {
			Input = GetComponent<UIInput>();
		}

		EventDelegate.Add(Input.onSubmit, OnInputSubmit);

		UpdateLayout();
		StartListeners();
	}

	void OnEnable() {
		StartListeners();
	}

	void OnDisable() {
		StopListeners();
	}

	void StartListeners() {
		// Subscribing needs the game progress singleton; without it the flag stays false, so a
		// later OnEnable can try again.
		if(listening || !Singleton<GameProgress>.HasInstance()) return;
		Singleton<GameProgress>.Instance.ListenForSettingsLoaded(OnGameSettingsLoaded);
		listening = true;
	}
	
	void StopListeners() {
		if(!listening || !Singleton<GameProgress>.HasInstance()) return;
		listening = false;
	}

	void OnGameSettingsLoaded() {
		UpdateLayout();
	}


	/********************************************************************
	 * Instance Methods
	 *******************************************************************/

	void UpdateLayout() {
		if (string.IsNullOrEmpty(AccountService.AccountName)) {
			Input.value = string.Empty;
		} else {
			Input.value = AccountService.AccountName;
		}
	}

	void OnClick() {
		if (!string.IsNullOrEmpty(AccountService.AccountName)) {
			accountList.gameObject.SetActive(true);
			Input.isSelected = false;
		}
	}

	void OnInputSubmit() {
		string name = UIInput.current.value;
		AccountService.AccountName = name;
		UpdateLayout();
	}
}
