/// <summary>
/// Абстрактный класс для менеджеов
/// </summary>
public abstract class AbstractManager
{
    /// <summary>
    /// Init and DeInit set this flag; overrides must call base for it to stay right.
    /// </summary>
    public bool IsInit { get; private set; } = false;
    
    /// <summary>
    /// Инициализация менеджера, сохранения данных и так далее
    /// </summary>
    public virtual void Init()
    {
        IsInit = true;
    }

    /// <summary>
    /// Деинициализация менеджера. Очищение данных и небольшой мусор после исопользования.
    /// </summary>
    public virtual void DeInit()
    {
        IsInit = false;
    }
    
    /// <summary>
    /// Hooks for app pause, focus and quit; they do nothing unless overridden.
    /// </summary>
    public virtual void RegisterAppPause(bool pauseStatus)
    {
    }
  
    public virtual void RegisterAppFocus(bool hasFocus)
    {
    }

    public virtual void RegisterAppQuit()
    {
    }
}
