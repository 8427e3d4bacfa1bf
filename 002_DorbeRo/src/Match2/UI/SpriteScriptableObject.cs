/*
 * Unity asset that holds a single Sprite reference, assignable in the editor.
 */
using UnityEngine;


namespace Match2.UI
{
    public class SpriteScriptableObject : ScriptableObject
    {
        public Sprite Sprite;
    }
}
