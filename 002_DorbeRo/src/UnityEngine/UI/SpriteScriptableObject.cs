/*
 * Asset that holds a single Sprite reference set in the inspector.
 */
using UnityEngine;

namespace UnityEngine.UI
{
	public class SpriteScriptableObject: ScriptableObject
	{
		public Sprite Sprite;
	}
}
