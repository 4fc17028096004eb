/*
 * Creates a new account from the name submitted in the attached text input.
 */
using UnityEngine;

public class AddAccountInput : MonoBehaviour {

	public UIInput Input;

	void Start () {
		if (Input == null) {
			Input = GetComponent<UIInput>();
		}

		EventDelegate.Add(Input.onSubmit, OnInputSubmit);
	}

	void OnInputSubmit() {
		string name = UIInput.current.value;

		AccountService.CreateAccount(name);
	}
}
