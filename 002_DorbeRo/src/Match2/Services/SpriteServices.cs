/*
 * Caches Sprites taken from SpriteScriptableObject assets in a Resources folder, keyed by
 * lowercased asset name, behind a lazily created single instance. LoadSpriteWithConfig builds a
 * list of asset names from a level configuration, covering per-color cell sprites and obstacle
 * types. It then loads each name not already in the cache. GetSprite returns a cached sprite or
 * loads the named asset on demand, and logs and returns null when that fails.
 */
using System;
using System.Collections.Generic;
using Match2.Data;
using Match2.UI;
using UnityEngine;

namespace Match2.Services
{
    public class SpriteServices : BaseService
    {
        /// <summary>
        /// Keys are lowercased asset names, so lookups ignore case. Values are the Sprite held by
        /// each asset.
        /// </summary>
        private readonly Dictionary<string,Sprite> _pool;
        private const string SPRITE_PATH = "ScriptableMatch2";

        /// <summary>
        /// Created on first read of Instance. The constructor is private, so that property is the
        /// way to get one.
        /// </summary>
        private static SpriteServices _instance;
        
        private SpriteServices()
        {
            _pool = new Dictionary<string, Sprite>();

        }

        public static SpriteServices Instance
        {
            get
            {
                if(_instance == null)
                {
                    _instance = new SpriteServices();
                }
                return _instance;
            }
        }
        
        protected override void Initialize()
        {
            base.Initialize();
        }

        public void LoadSpriteWithConfig(LevelConfigService config)
        {
            var needLoadSprite = new List<string>();
            var options = config.LevelOptions();
            
            foreach (var v in options.ColorOption)
            {
                // Each color option adds four names; a color named C gives CellC, RangeCellC,
                // LineCellC and ColorCellC.
                needLoadSprite.Add("Cell" + v.color);
                needLoadSprite.Add("RangeCell" + v.color);
                needLoadSprite.Add("LineCell" + v.color);
                needLoadSprite.Add("ColorCell" + v.color);
            }
            Element element;
            var listOfElements = config.GetFillElements();
            // The two dimensions of the fill grid, so the nested loops visit every cell.
            int countListX = listOfElements.GetLength(0);
            int countListY = listOfElements.GetLength(1);
            for (int x = 0; x < countListX; x++)
            {
                for (int y = 0; y < countListY; y++)
                {
                    element = listOfElements[x, y];
                    if (element.Color != ElementColors.Rnd || element.Color != ElementColors.FromGroupColor)
                    {
                        // Adds the four names for every concrete color, meaning each ElementColors
                        // value except Rnd, FromGroupColor and None. Names repeat across cells,
                        // and each repeat still goes through the pool check in the loading loop.
                        foreach (ElementColors c in Enum.GetValues(typeof(ElementColors)))
                        {
                            if (c != ElementColors.Rnd && c != ElementColors.FromGroupColor && c != ElementColors.None)
                            {
                                if (!needLoadSprite.Contains(element.Color.ToString()))
                                {
                                    needLoadSprite.Add("Cell" + c.ToString());
                                    needLoadSprite.Add("RangeCell" + c.ToString());
                                    needLoadSprite.Add("LineCell" + c.ToString());
                                    needLoadSprite.Add("ColorCell" + c.ToString());

                                }
                            }
                        }
                    }
                    else
                    {
                        if(element.Color != ElementColors.None)
                        {
                            if(!needLoadSprite.Contains(element.Color.ToString()))
                            {
                                Debug.LogError(" v.color "+element.Color);
                                needLoadSprite.Add("Cell" + element.Color.ToString());
                                needLoadSprite.Add("RangeCell" + element.Color.ToString());
                                needLoadSprite.Add("LineCell" + element.Color.ToString());
                                needLoadSprite.Add("ColorCell" + element.Color.ToString());
                            }
                        }
                    }
                }
            }
            var digits = options.ObstacleSettings;
            foreach (var v in digits)
            {
                // Obstacle type names are used directly as asset names.
                needLoadSprite.Add(v.type.ToString());
            }


            foreach (var v in needLoadSprite)
            {
                // The lookup key is the requested name lowercased, but the stored key is the
                // loaded asset's own name lowercased. The two match when the asset's name equals
                // the requested name apart from case.
                if (!_pool.ContainsKey(v.ToLower()))
                {
                    MVC.Log.Info(Channel.Sprite,v);
                    // Loads the asset as a plain Object and casts it through object to
                    // SpriteScriptableObject. A missing asset or an asset of another type throws
                    // here, and this method has no catch.
                    var ss = Resources.Load<UnityEngine.Object>(SPRITE_PATH + "/" + v );
                    _pool.Add(ss.name.ToLower(),((SpriteScriptableObject) (object) ss).Sprite);
                }
            }
        }

        public override void Dispose()
        {
            
        }
        
        private void LoadAllSprites()
        {
            var prefab = Resources.LoadAll<UnityEngine.Object>(SPRITE_PATH);
            foreach (var v in prefab)
            {
                if (!_pool.ContainsKey(v.name.ToLower()))
                {
                    _pool.Add(v.name.ToLower(),((SpriteScriptableObject) (object) v).Sprite);
                }
            }
        }

        /// <summary>
        /// Lookup ignores case. On a miss, the asset is loaded by the uppercased name, pooled under
        /// its own lowercased name, then read back by the requested name lowercased.
        /// </summary>
        public Sprite GetSprite(String name)
        {
            try
            {
                if (_pool.ContainsKey(name.ToLower()))
                {
                    return _pool[name.ToLower()];
                }
                else
                {
                    MVC.Log.Info(Channel.Sprite, name.ToUpper());
                    var ss = Resources.Load<UnityEngine.Object>(SPRITE_PATH + "/" + name.ToUpper());
                    _pool.Add(ss.name.ToLower(),((SpriteScriptableObject) (object) ss).Sprite);
                    return _pool[name.ToLower()];
                }
            }
            catch
            {
                // Any failure on the miss path ends here, and the method returns null. This
                // includes a missing asset, an asset of another type, or a read-back key that does
                // not match.
                MVC.Log.Info(Channel.Error,"no sprite "+name);
            }

            return null;
        }


    }
}
