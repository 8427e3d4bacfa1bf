/// <summary>
/// Every hook is an empty virtual, so a subclass overrides only the ones it needs.
/// </summary>
public abstract class BaseManager
{
    /// <summary>
    /// Only subclasses can set this flag.
    /// </summary>
    public bool IsInit { get; protected set; }

    // Можно вызывать не зависимо от паузы, используйте для того что должно вызваться сразу после Awake
    // Если ваш момент запуска зависит от start и тп, то используйте Init
    public virtual void Init() {}

    //Чистим markets оброботчики
    public virtual void DeInit() { }

    public virtual void RegisterAppPause(bool pauseStatus) { }

    public virtual void RegisterAppFocus(bool hasFocus) { }

    public virtual void RegisterAppQuit() { }
}
