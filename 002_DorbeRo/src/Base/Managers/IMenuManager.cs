/*
 * Shows and hides menus by MenuId and reports the current or displayed menu.
 */
using MVC.Unity;


namespace Base.Managers
{
    public interface IMenuManager
    {
        void Show( MenuId id, MenuData data );
        void Hide( MenuId id );


        MenuId CurrentMenuId { get; }


        bool IsDisplayed( MenuId id );
    }
}
