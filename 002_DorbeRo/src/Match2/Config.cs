/*
 * Keeps the game's global settings in static fields: board geometry (top-left position, cell width
 * and height, columns and rows), bonus particle fly time, the shared match rules, the level config
 * service type, prefab paths, element skins and an auto-finalization flag. Each value starts from
 * a default and is replaced through its setter method or property. Every reader sees the same
 * state, so setters have to run before code reads the values. ClearConfig resets only the skin
 * map.
 */
using System;
using System.Collections.Generic;
using Match2.Data;
using Match2.Services;
using UnityEngine;

namespace Match2
{
    public static class Config
    {
        //FIELD SETTINGS
        private static Vector2 _leftUpPosField = new Vector2(-4.5f, 5f);
        private static float _heightCell = 1.26f;
        private static float _widthCell = 1.28f;
        private static int _columns = 9;
        private static int _rows = 12;
        private static float _bonusParticleFlyTime = 0.4f;


        /// <summary>
        /// Computed once at type initialization from the default width: -1.28 / 2 = -0.64.
        /// SetSizeCell does not recompute it, so it stays -0.64 after a width change unless
        /// DeltaPosField is assigned.
        /// </summary>
        private static Vector2 _deltaPosField = new Vector2(-WidthCell / 2, 0);
        /// <summary>
        /// A single instance shared by everyone who reads MatchConfig, so changes to its power-up
        /// settings are seen everywhere.
        /// </summary>
        private static MatchConfig _matchConfig = new MatchConfig();

        /// <summary>
        /// Defaults to the base LevelConfigService; SetLevelConfigServiceType replaces it with a
        /// subtype.
        /// </summary>
        private static Type _lcType = typeof(LevelConfigService);

        /// <summary>
        /// Stays null until the PrefabPaths setter assigns a map.
        /// </summary>
        private static Dictionary<string, string> _prefabPaths;
        private static Dictionary<ElementTypes, string> _skin = new Dictionary<ElementTypes, string>();

        public static Dictionary<string, string> PrefabPaths
        {
            get => _prefabPaths;
            set => _prefabPaths = value;
        }

        private static bool _isAvtoFinalization;

        public static Type LcType
        {
            get { return _lcType; }
        }
     
        public static void SetLevelConfigServiceType<T>() where T: LevelConfigService
        {
            _lcType = typeof(T);
        }

        public static MatchConfig MatchConfig => _matchConfig;
        
        public static Vector2 DeltaPosField
        {
            get => _deltaPosField;
            set => _deltaPosField = value;
        }

        public static float BonusParticleFlyTime
        {
            get => _bonusParticleFlyTime;
            set => _bonusParticleFlyTime = value;
        }

        public static Vector2 LeftUpPosField { get { return _leftUpPosField; } }
        public static float HeightCell { get{ return _heightCell; } }
        public static float WidthCell { get{ return _widthCell; } }
        public static int Columns { get{ return _columns; } }
        public static int Rows { get{ return _rows; } }

        public static bool IsAvtoFinalization => _isAvtoFinalization;

        #region Methods
        /// <summary>
        /// Returns the empty string for element types that have no skin entry, instead of throwing.
        /// </summary>
        public static string GetSkin(ElementTypes elementType)
        {
            if (_skin.ContainsKey(elementType))
            {
                return _skin[elementType];
            }
            else
            {
                return string.Empty;
            }
        }

        public static void SetLeftUpPosField(Vector2 leftUpPosField)
        {
            _leftUpPosField = leftUpPosField;
        }
        public static void SetSizeCell(float widthCell, float heightCell)
        {
            _heightCell = heightCell;
            _widthCell = widthCell;
        }

        public static void SetSizeField(int columns, int rows)
        {
            _columns = columns;
            _rows = rows;
        }

        public static void SetIsAvtoFinalization(bool value)
        {
            _isAvtoFinalization = value;
        }

        /// <summary>
        /// Stores the caller's dictionary itself rather than a copy, so the caller's later edits
        /// and ClearConfig act on that same object.
        /// </summary>
        public static void SetSkinList(Dictionary<ElementTypes,string> skin)
        {
            _skin = skin;
        }

        public static void ClearConfig()
        {
            _skin.Clear();
        }
        #endregion
    }
}
