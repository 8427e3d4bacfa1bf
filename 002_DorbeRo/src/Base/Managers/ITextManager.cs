/*
 * Contract that returns an AsyncText for a given text string.
 */
using UnityEngine;
using MVC.Unity;


namespace Base.Managers
{
	public interface ITextManager
	{
		AsyncText GetText( string text );
	}
}
