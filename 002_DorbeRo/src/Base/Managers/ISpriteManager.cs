/*
 * Returns sprites by name as AsyncSprite, with an optional default name, plus prefab results.
 */
using UnityEngine;
using MVC.Unity;


namespace Base.Managers
{
    public interface ISpriteManager
    {
		AsyncSprite GetSprite( string spriteName, string defaultSprite = null );
		
		
		PrefabResult GetPrefabResult( string spriteName );
	}
}
