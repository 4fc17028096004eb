using System;
using UnityEngine;

/// <summary>
/// Base class for Social services (Facebook, Twitter etc).
/// </summary>
/// <typeparam name="TService">Service class. </typeparam>
/// <typeparam name="TUser">User data class.</typeparam>
public abstract class SocialService<TService, TUser> : ServiceSingleton<TService>
    where TService : class
    where TUser : class, IUser, new() {
    /// <summary>
    /// Action that is fired when the social network information has changed. (login, user avatar etc)
    /// </summary>
    public Action<TUser> MeUpdated;

    [NonSerialized]
    private SocialServiceState currentState;

    /// <summary>
    /// Fires when the socialServiceState changes.
    /// </summary>
    public event Action<SocialServiceState> StateChanged;

    /// <summary>
    /// Gets the current state.
    /// </summary>
    public SocialServiceState CurrentState {
        get {
            return currentState;
        }
    }

    /// <summary>
    /// Adds a listener action for the services "MeUpdated" event.
    /// If the user information has already been received, fires the action immediately.
    /// </summary>
    /// <param name="updated">Action to fire when the user data for the service is updated.</param>
    public void AddMeUpdatedEvent(Action<TUser> updated) {
        // Added before the immediate call so the listener also gets later updates.
        this.MeUpdated += updated;

        // Will only work when the user has logged in a previous session.
        if (Initialized && Me != null && updated != null) {
            updated(Me);
        }
    }

    /// <summary>
    /// Null check needed because MeUpdated is a plain field with no default handler.
    /// </summary>
    protected void FireMeUpdated(TUser me) {
        if (this.MeUpdated != null) {
            this.MeUpdated(me);
        }
    }

    [NonSerialized]
    private TUser me;

    /// <summary>
    /// Gets or sets the SocialUser data.
    /// Will be null if the user hasn't logged in.
    /// </summary>
    public TUser Me {
        get {
            return me;
        }

        set {
            me = value;
        }
    }

    /// <summary>
    /// Clears the fields in place rather than nulling Me, so holders of the same object see the
    /// cleared values and Me stays non-null.
    /// </summary>
    protected void ClearMe() {
        if (me == null) {
            return;
        }

        me.Id = null;
        me.Name = null;
    }

    /// <summary>
    /// Gets the user id.
    /// Will return null if the user hasn't logged in.
    /// </summary>
    public string MyId {
        get {
            return Me != null ? Me.Id : null;
        }
    }

    /// <summary>
    /// Friendly name of the social network
    /// </summary>
    public abstract string SocialNetworkName { get; }

    /// <summary>
    /// Gets the user name.
    /// Will return null if the user hasn't logged in.
    /// </summary>
    public string MyName {
        get {
            return Me != null ? Me.Name : null;
        }
    }

    /// <summary>
    /// Whether the user is connected to this social service.
    /// </summary>
    public abstract bool IsConnected { get; }

    public abstract bool HasConnected { get; set; }

    public abstract bool CanInviteFriends { get; }

    /// <summary>
    /// Initializes the social service.
    /// </summary>
    protected override void InitializeService() {
        // Runs before Begin so listeners see NotConnected before any login work starts.
        FireStateChanged(SocialServiceState.NotConnected);
        Begin();
    }

    /// <summary>
    /// Adds a listener to the StateChanged event.
    /// Will immediately fire it with the current state.
    /// </summary>
    /// <param name="stateAction">Action to listen for state changes.</param>
    public void AddStateChangedListener(Action<SocialServiceState> stateAction) {
        if (stateAction == null) {
            Log.ErrorNullRef("Social", "stateAction", this);
            return;
        }

        // New listeners get the current state at once, then are removed and re-added so adding
        // twice leaves one subscription.
        stateAction(currentState);
        this.StateChanged -= stateAction;
        this.StateChanged += stateAction;
    }

    /// <summary>
    /// Fires the StateChanged action.
    /// </summary>
    public void FireStateChanged(SocialServiceState state) {
        // Repeating the same state is ignored, so listeners only hear real transitions.
        if (currentState != state) {
            currentState = state;

            if (this.StateChanged != null) {
                this.StateChanged(currentState);
            }
        }
    }

    /// <summary>
    /// Connect to the social service.
    /// </summary>
    /// <param name="onConnected">Action that is fired when the user has successfully logged in.</param>
    /// <param name="onConnectFail">Action that is fired if the user fails or cancels the login.</param>
    public void Connect(Action onConnected = null, Action onConnectFail = null) {
        // Already connected means no Connecting state and no second Login call.
        if (IsConnected) {
            return;
        }

        // Connecting is set before Login so a Login that finishes synchronously can move to its
        // own final state afterwards.
        FireStateChanged(SocialServiceState.Connecting);
        Login(onConnected, onConnectFail);
    }

    /// <summary>
    /// Disconnect from the social service.
    /// </summary>
    public void Disconnect() {
        if (!IsConnected) {
            return;
        }

        // Logout runs first, then NotConnected is fired whatever Logout did.
        Logout();
        FireStateChanged(SocialServiceState.NotConnected);
    }

    /// <summary>
    /// Begin the login process.
    /// </summary>
    protected abstract void Begin();

    /// <summary>
    /// Log out of the social network.
    /// </summary>
    protected abstract void Logout();

    /// <summary>
    /// Login to the social network.
    /// </summary>
    /// <param name="onConnected">Action to fire if the login was successful.</param>
    /// <param name="onConnectFail">Action to fire if the login failed or was unsuccessful.</param>
    protected abstract void Login(Action onConnected = null, Action onConnectFail = null);
}
