/*
 * A left log column that builds its own row views through CreateItem.
 */
namespace Base.UI.Debug
{
    public interface ILogWindowLeftView
    {
        string KeyLabel { get; set; }
        string TypeLabel { get; set; }
        string ValueLabel { get; set; }
        ILogWindowLeftItemView CreateItem();
        void Destroy();
        void Show();
        void Hide();
    }
    /// <summary>
    /// Only reports whether the log window was opened together with the debug console.
    /// </summary>
    public interface ILogWindowMediatorData
    {
        bool IsOpenWithDebugConsole { get; }
    }
}
