/// <summary>
/// Base of the popups: Open goes to the popup's On state and Close to its Off state. Scene is the
/// name of the screen that holds the popup, which is named after the popup class.
/// </summary>
public class PopupSingleton<T> : Singleton<T>
    where T : class
{
    public FSMStateName OnState;

    public FSMStateName OffState;

    public string Scene
    {
        get { return typeof (T).Name; }
    }

    public virtual void Start()
    {
    }

    public void Open()
    {
        OnState.Go();
    }

    public virtual void Close()
    {
        OffState.Go();
    }
}
