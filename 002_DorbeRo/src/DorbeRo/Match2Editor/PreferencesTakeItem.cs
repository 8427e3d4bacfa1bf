/*
 * Editor settings for an item, placed beside a TakeItem component. They cover type, color,
 * sprites, layer, teleport and group numbers, power-up, obstacle and goal kinds, drop data,
 * multi-cell sprites and a table of removal kinds. The settings sit in the serializable
 * PreferencesTakeItemBase so they can be edited in the inspector and copied with GetClone.
 */
namespace DorbeRo.Match2Editor
{
    using System.Collections.Generic;
    using UnityEngine;
    using Common;
    using UnityEngine.UI;
    using System;

    /// <summary>
    /// RequireComponent makes Unity add a TakeItem when this component is added, and keeps it from
    /// being removed while this component is present.
    /// </summary>
    [RequireComponent(typeof(TakeItem))]
    public class PreferencesTakeItem : MonoBehaviour
    {
        public PreferencesTakeItemBase preferences;
    }

    [System.Serializable]
    public class PreferencesTakeItemBase
    {
        public EnumsGame.TypeItem type;

        /// <summary>
        /// Defaults to rnd unless it is set in the inspector.
        /// </summary>
        public EnumsGame.TypeColors color = EnumsGame.TypeColors.rnd;

        public bool isCanChangeColor;

        public Sprite baseSprite;

        public int teleportNumber;
        public int numberGroup;
        public int numberBigDrop;

        public EnumsGame.TypePowerUP typePowerUp;

        public EnumsGame.TypeObstacle typeObstacle;

        public string typeGoal;

        public EnumsGame.TypeGrop dropItem;

        /// <summary>
        /// Starts with one entry for each of these thirteen removal kinds, all false, ready to be
        /// ticked in the inspector.
        /// </summary>
        public List<RemoveItem> removeItem = new List<RemoveItem>()
        {   new RemoveItem(EnumsGame.TypeRemove.all, false),
            new RemoveItem(EnumsGame.TypeRemove.cell, false),
            new RemoveItem(EnumsGame.TypeRemove.booster, false),
            new RemoveItem(EnumsGame.TypeRemove.goals, false),
            new RemoveItem(EnumsGame.TypeRemove.endGoals, false),
            new RemoveItem(EnumsGame.TypeRemove.endDropMultiCell, false),
            new RemoveItem(EnumsGame.TypeRemove.emptyCell, false),
            new RemoveItem(EnumsGame.TypeRemove.obstacle, false),
            new RemoveItem(EnumsGame.TypeRemove.dropItem, false),
            new RemoveItem(EnumsGame.TypeRemove.dropItemCell, false),
            new RemoveItem(EnumsGame.TypeRemove.dropTeleport, false),
            new RemoveItem(EnumsGame.TypeRemove.groupColor, false),
            new RemoveItem(EnumsGame.TypeRemove.multiCells, false)
        };

        public List<ColorSprite> spriteColor;

        public Image focus;

        public int numberLayer;
        public bool isManyLayers;

        public bool isTopElement;

        public GameObject dropItemGO;

        public MultiCellsPreferences multiCellsPreferences;

        /// <summary>
        /// Pairs a color with the sprite used for it.
        /// </summary>
        [Serializable]
        public struct ColorSprite
        {
            public EnumsGame.TypeColors color;
            public Sprite sprite;
        }

        /// <summary>
        /// A class, so a clone's removeItem entries are the same objects as those in the source
        /// list.
        /// </summary>
        [Serializable]
        public class RemoveItem
        {
            public EnumsGame.TypeRemove type;
            public bool isCanRemove;

            public RemoveItem(EnumsGame.TypeRemove type, bool isRemove)
            {
                this.type = type;
                isCanRemove = isRemove;
            }
        }

        /// <summary>
        /// Builds a new object from pref, not from this instance. Reference fields such as the
        /// sprites, focus, dropItemGO and spriteColor stay shared with pref, while
        /// multiCellsPreferences, a struct, is copied. removeItem becomes a new list holding only
        /// the entries marked removable: with cell and obstacle ticked, the clone has just those
        /// two.
        /// </summary>
        public PreferencesTakeItemBase GetClone(PreferencesTakeItemBase pref)
        {
            return new PreferencesTakeItemBase()
            {
                baseSprite = pref.baseSprite,
                color = pref.color,
                dropItem = pref.dropItem,
                dropItemGO = pref.dropItemGO,
                focus = pref.focus,
                isCanChangeColor = pref.isCanChangeColor,
                isManyLayers = pref.isManyLayers,
                isTopElement = pref.isTopElement,
                numberLayer = pref.numberLayer,
                removeItem = pref.removeItem.FindAll(x => x.isCanRemove),
                spriteColor = pref.spriteColor,
                type = pref.type,
                typeGoal = pref.typeGoal,
                typeObstacle = pref.typeObstacle,
                typePowerUp = pref.typePowerUp,
                teleportNumber = pref.teleportNumber,
                multiCellsPreferences = pref.multiCellsPreferences,
                numberGroup = pref.numberGroup,
                numberBigDrop = pref.numberBigDrop
            };
        }
    }
}
