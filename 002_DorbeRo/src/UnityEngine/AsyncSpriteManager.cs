using Base.Managers;
using Injection;
using Managers;
using MVC.Unity;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Hands out sprites by name as AsyncSprites loaded through the prefab manager; the default
    /// sprite is loaded in place of one that cannot be.
    /// </summary>
    public sealed class AsyncSpriteManager : Manager, ISpriteManager
    {
        [Inject]
        private IPrefabManager _prefabManager;

        [Inject]
        private ImageOverrideSpinnerManager _spinnerManager;

        public AsyncSprite GetSprite(string spriteName, string defaultSprite = null)
        {
            return new AsyncSprite(() =>
            {
                var result = GetPrefabResult(spriteName);
                return result.IsError && defaultSprite != null ? GetPrefabResult(defaultSprite) : result;
            }, _spinnerManager);
        }

        public PrefabResult GetPrefabResult(string spriteName)
        {
            return _prefabManager.Get(spriteName, true);
        }
    }
}
