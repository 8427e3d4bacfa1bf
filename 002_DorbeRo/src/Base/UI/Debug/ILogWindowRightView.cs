/*
 * Right log column: three labels, a CreateItem factory for its rows, and show, hide and destroy
 * calls.
 */
namespace Base.UI.Debug
{
    public interface ILogWindowRightView
    {
        string KeyLabel { get; set; }
        string TypeLabel { get; set; }
        string ValueLabel { get; set; }
        ILogWindowRightItemView CreateItem();
        void Destroy();
        void Hide();
        void Show();
    }
}
