/*
 * Shows the assigned user's picture on a UI texture, falling back to whatever texture it held when
 * Start first ran. Setting User, enabling, and a UserService update for that same user all refresh
 * it, but refreshes before Start are skipped, so Start captures the fallback before its first
 * refresh.
 */
using UnityEngine;

public class UserPicture : MonoBehaviour {
	private Texture defaultTexture;
	private bool initialized;
	
	[SerializeField]
	private UITexture uiTexture;
	
	private User user;
	
	public User User {
		set {
			user = value;
			UpdateLayout();
		}
	}
	
	void OnEnable() {
		UpdateLayout();

		// Unsubscribing first keeps repeated enables from adding the handler twice.
		UserService.UserUpdated -= OnUserUpdated;
		UserService.UserUpdated += OnUserUpdated;
	}
	
	void OnDisable() {
		UserService.UserUpdated -= OnUserUpdated;
	}
	
	void OnUserUpdated(User updatedUser) {
		if (updatedUser == user) {
			UpdateLayout();
		}
	}
	
	void Start() {
		if (!initialized) {
			Initialize();
		}
		UpdateLayout();
	}
	
	void Initialize() {
		if (initialized) {
			return;
		}
		
		if (uiTexture == null) {
			uiTexture = GetComponent<UITexture>();	
		}
		if (uiTexture == null) {
			Log.ErrorNullRef("GUI", "uiTexture", gameObject);
		} else {
			defaultTexture = uiTexture.mainTexture;
		}
		
		initialized = true;
	}
	
	void UpdateLayout() {
		if (!initialized) {
			return;
		}
		
		if (uiTexture == null) {	
			Log.ErrorNullRef("GUI", "uiTexture", gameObject);
			return;
		}
		
		if (user != null && user.Picture != null) {
			uiTexture.mainTexture = user.Picture;
		} else {
			uiTexture.mainTexture = defaultTexture;
		}
	}
}
