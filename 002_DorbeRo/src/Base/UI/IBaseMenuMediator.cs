/*
 * Menu mediator that receives its MenuId, MenuData and canvas layer through Initialization, then
 * shows or hides.
 */
using Base.Managers;
using MVC.Unity;

namespace Base.UI
{
	public interface IBaseMenuMediator
	{
		MenuId Id { get; }
		MenuData Data { get; }

		void Initialization(MenuId id, MenuData data, UICanvasLayer layer);
		void Show();
		void Hide();
	}
}
