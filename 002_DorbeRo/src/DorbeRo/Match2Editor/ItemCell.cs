/*
 * A grid cell in the level editor that keeps a list of placed settings and mirrors it on its
 * images and labels. AddSettings is the single entry point: it may swap the cell's base layer
 * through AddBaseElement, then branches on the item type to add, replace or strip entries. It
 * finishes by hiding the group number when no colorGroup entry is left. Multi-cell placement and
 * removal are not done here; the cell raises events (per instance, or static with its coordinates)
 * for outside handlers, and AddMultiCellSettings is what those handlers can call back to set or
 * clear the multi-cell look.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Match2Editor.Common;

namespace DorbeRo.Match2Editor
{
    public class ItemCell : SetSettingsBase
    {
        /// <summary>
        /// Events start with an empty handler, so they can be raised without a null check even when
        /// nothing is subscribed.
        /// </summary>
        public event Action<ItemCell, PreferencesTakeItemBase> MultiCellSet = (a, b) => { };
        public event Action<ItemCell, PreferencesTakeItemBase> MultiCellRemove = (a, b) => { };
        /// <summary>
        /// Static events carry the cell's grid coordinates instead of the cell, so one listener can
        /// serve every cell.
        /// </summary>
        public static event Action<int, int, PreferencesTakeItemBase> EndDropMultiCellSet = (a, b, c) => { };
        public static event Action<int, int> EndDropMultiCellRemove = (a, b) => { };

        [SerializeField] private Image _baseImage;
        [SerializeField] private Image _topImage;
        
        public Image goalEnd;
        public Image multiCellDrop;
        
        [SerializeField] private Image _teleportIn;
        [SerializeField] private Text _teleportInNum;
        [SerializeField] private Image _teleportOut;
        [SerializeField] private Text _teleportOutNum;
        
        [SerializeField] private TMPro.TextMeshProUGUI _numGroup;
        [SerializeField] private TMPro.TextMeshProUGUI _gradationText;

        /// <summary>
        /// Must be called before AddSettings, because the static events report x and y.
        /// </summary>
        public void Initialize(int x, int y)
        {
            _gradationText.text = string.Empty;
            this.x = x;
            this.y = y;
        }

        public int x { get; private set; }

        public int y { get; private set; }

        /// <summary>
        /// A remove item drops only the multi-cell entries. Any other item replaces the whole list
        /// with itself, keeping the first endGoals entry so a goal mark survives. For example,
        /// [cell, endGoals, obstacle] becomes [selectItem, endGoals].
        /// </summary>
        public void AddMultiCellSettings(PreferencesTakeItemBase selectItem)
        {
            if (selectItem.type == EnumsGame.TypeItem.remove)
            {
                preferences.RemoveAll(p => p.type == EnumsGame.TypeItem.multiCells);
                _baseImage.sprite = null;
            }
            else
            {
                var end = preferences.Find(p => p.type == EnumsGame.TypeItem.endGoals);
                preferences.Clear();
                preferences.Add(selectItem);
                if (end != null)
                {
                    preferences.Add(end);
                }
                
                _baseImage.sprite = selectItem.multiCellsPreferences.GetSprite();
            }
        }
        
        public void UpdateNumberGroup(int id)
        {
            _numGroup.text = id.ToString();
        }

        /// <summary>
        /// Runs at the end of every AddSettings call, so the group label disappears as soon as the
        /// last colorGroup entry is removed by any path.
        /// </summary>
        private void ResetNumber()
        {
            if(!preferences.Exists(x => x.type == EnumsGame.TypeItem.colorGroup))
            {
                _numGroup.enabled = false;
                _numGroup.text = string.Empty;
            }
        }

        /// <summary>
        /// Replaces the base layer. Every entry is dropped except drop items, drop-item cells and
        /// top elements, then the new item is appended. For example, [cell, obstacle(top),
        /// dropItem] with X added becomes [obstacle(top), dropItem, X].
        /// </summary>
        private void AddBaseElement(PreferencesTakeItemBase selectItem)
        {
            for (int i = 0; i < preferences.Count; i++)
            {
                if (preferences[i].type != EnumsGame.TypeItem.dropItem &&
                    preferences[i].type != EnumsGame.TypeItem.dropItemCell &&
                    !preferences[i].isTopElement)
                {
                    preferences.Remove(preferences[i]);
                    // Stepping back after Remove keeps the loop from skipping the entry that slid
                    // into index i.
                    i--;
                }
            }

            preferences.Add(selectItem);
            _baseImage.sprite = selectItem.baseSprite;
        }

        public override void AddSettings(PreferencesTakeItemBase selectItem, bool setColor)
        {
            // Cleared on every call; only the top sponge-cake obstacle branch sets it again.
            _gradationText.text = string.Empty;

            // Once a cell belongs to a multi-cell, only removal, goal and end-drop items are
            // accepted; everything else is silently ignored.
            if (selectItem.type != EnumsGame.TypeItem.remove && 
                selectItem.type != EnumsGame.TypeItem.endGoals &&
                selectItem.type != EnumsGame.TypeItem.endDropMultiCell)
            {
                if (preferences.Any(p =>
                    p.multiCellsPreferences.typeMultiCells != EnumsGame.MultiCellType.None))
                { return; }
            }
           
            // Without setColor the passed item itself is switched to a random colour; the caller's
            // object is changed, not a copy.
            if (setColor == false && selectItem.type != EnumsGame.TypeItem.cell)
            {
                selectItem.color = EnumsGame.TypeColors.rnd;
            }  

            // Items whose types are listed here are handled only by the switch below; any other
            // item with a base sprite replaces the base layer first and may then also pass through
            // the switch.
            if (selectItem.baseSprite != null &&
                selectItem.type != EnumsGame.TypeItem.remove &&
                selectItem.type != EnumsGame.TypeItem.endGoals &&
                selectItem.type != EnumsGame.TypeItem.endDropMultiCell &&
                selectItem.type != EnumsGame.TypeItem.obstacle &&
                selectItem.type != EnumsGame.TypeItem.teleportIn &&
                selectItem.type != EnumsGame.TypeItem.teleportOut &&
                selectItem.type != EnumsGame.TypeItem.teleportNum &&
                selectItem.type != EnumsGame.TypeItem.colorGroup &&
                selectItem.type != EnumsGame.TypeItem.multiCells)
            {
                AddBaseElement(selectItem);
            }
            
            switch (selectItem.type)
            {
                case EnumsGame.TypeItem.multiCells:
                    // Only raises the event; the listener is expected to call AddMultiCellSettings
                    // on the cells involved.
                    MultiCellSet(this, selectItem);
                    break;
                case EnumsGame.TypeItem.endDropMultiCell:
                    // A number of zero or less hands the placement to the static event listener. A
                    // positive number marks this cell directly, keeps the number in the marker's
                    // object name and keeps a single endDropMultiCell entry.
                    if (selectItem.numberBigDrop <= 0)
                    {
                        EndDropMultiCellSet(x, y, selectItem);
                    }
                    else
                    {
                        multiCellDrop.enabled = true;
                        multiCellDrop.name = selectItem.numberBigDrop.ToString();
                        preferences.RemoveAll(x => x.type == EnumsGame.TypeItem.endDropMultiCell);
                        preferences.Add(selectItem);
                    }
                    break;
                case EnumsGame.TypeItem.obstacle:
                    if (selectItem.isTopElement)
                    {
                        // A top obstacle cannot sit on an empty cell.
                        if (preferences.Any(x => x.type == EnumsGame.TypeItem.emptyCell)) { return; }

                        // A cell holds at most one top obstacle; a new one replaces the old.
                        preferences.RemoveAll(x => x.type == EnumsGame.TypeItem.obstacle && x.isTopElement);
                        preferences.Add(selectItem);
                        _topImage.sprite = selectItem.baseSprite;
                        _topImage.enabled = true;

                        // The layer count is shown only for the sponge-cake obstacle kinds with
                        // more than zero layers.
                        if (selectItem.isManyLayers && selectItem.numberLayer > 0 && selectItem.type != EnumsGame.TypeItem.multiCells)
                        {
                            if (selectItem.typeObstacle == EnumsGame.TypeObstacle.SpongeCake ||
                                selectItem.typeObstacle == EnumsGame.TypeObstacle.SpongeCakeEmpty)
                            {
                                _gradationText.text = selectItem.numberLayer.ToString();
                            }
                        }
                    }
                    else
                    {
                        // Non-top obstacles skip the base-layer step above because the obstacle
                        // type is excluded there, so they take the base layer here.
                        AddBaseElement(selectItem);
                    }
                    break;
                case EnumsGame.TypeItem.color:
                    {
                        // Only the first entry that can change colour picks the sprite; with none,
                        // the colour item has no effect at all.
                        var color = preferences.FindIndex(x => x.isCanChangeColor == true);
                        if (color < 0)
                        {
                            break;
                        }
                        preferences[color].color = selectItem.color;
                        var sprite = preferences[color].spriteColor.Find(x => x.color == selectItem.color).sprite;
                        if (sprite != null) {
                            _baseImage.sprite = sprite;
                        }

                        // Every entry then takes the new colour, including ones that cannot change
                        // colour.
                        foreach (PreferencesTakeItemBase preference in preferences)
                        {
                            preference.color = selectItem.color;
                        }

                        break;
                    }
                case EnumsGame.TypeItem.emptyCell:
                    // An empty cell wipes all settings and hides the goal, the multi-cell drop
                    // marker and the top layer; "MCD" is the marker name used whenever the marker
                    // is reset.
                    preferences.Clear();
                    preferences.Add(selectItem);
                    _baseImage.sprite = selectItem.baseSprite;
                    goalEnd.enabled = false;
                    multiCellDrop.enabled = false;
                    multiCellDrop.name = "MCD";
                    _topImage.enabled = false;
                    break;
                case EnumsGame.TypeItem.remove:
                    // Only the removal kinds flagged isCanRemove are applied, in list order, so
                    // one remove item can strip several layers in one call.
                    List<PreferencesTakeItemBase.RemoveItem> removeItem = selectItem.removeItem.FindAll(x => x.isCanRemove == true);
                    bool isMultiCellRemoved = false;

                    foreach (var nameDrop in removeItem)
                    {
                        switch (nameDrop.type)
                        {
                            case EnumsGame.TypeRemove.all:
                                {
                                    // If the cell is part of a multi-cell, "all" raises
                                    // MultiCellRemove instead of clearing. The flag then ends the
                                    // outer loop, leaving later removal kinds unapplied, so the
                                    // listener owns that removal.
                                    if (preferences.Exists(p =>
                                        p.multiCellsPreferences.typeMultiCells !=
                                        EnumsGame.MultiCellType.None))
                                    {
                                        MultiCellRemove(this, selectItem);
                                        isMultiCellRemoved = true;
                                        break;
                                    }
                                    
                                    preferences.Clear();
                                    multiCellDrop.enabled = false;
                                    multiCellDrop.name = "MCD";
                                    goalEnd.enabled = false;
                                    _topImage.enabled = false;
                                    _baseImage.sprite = selectItem.baseSprite;
                                    break;
                                }
                            case EnumsGame.TypeRemove.endGoals:
                                {
                                    // Only the last goal entry is removed, but the goal image is
                                    // hidden whether or not one was found.
                                    var goal = preferences.FindLast(x => x.type == EnumsGame.TypeItem.endGoals);
                                    if (goal != null)
                                    {
                                        preferences.Remove(goal);
                                    }
                                   
                                    goalEnd.enabled = false;
                                    break;
                                }
                            case EnumsGame.TypeRemove.endDropMultiCell:
                                {
                                    EndDropMultiCellRemove(x, y);
                                    break;
                                }
                            case EnumsGame.TypeRemove.multiCells:
                                {
                                    MultiCellRemove(this, selectItem);
                                    break;
                                }
                            case EnumsGame.TypeRemove.obstacle:
                                {
                                    // Obstacles are collected before removal so each one can
                                    // restore its own layer: top ones hide the top image, base
                                    // ones reset the base sprite.
                                    List<PreferencesTakeItemBase> obstacle = preferences.FindAll(x => x.type == EnumsGame.TypeItem.obstacle);
                                    preferences.RemoveAll(x => x.type == EnumsGame.TypeItem.obstacle);
                                    foreach (PreferencesTakeItemBase item in obstacle)
                                    {
                                        if (item.isTopElement)
                                        {
                                            _topImage.enabled = false;
                                        }
                                        else
                                        {
                                            _baseImage.sprite = selectItem.baseSprite;
                                        }
                                    }

                                    break;
                                }
                            case EnumsGame.TypeRemove.dropTeleport:
                                {
                                    // Both teleport ends are cleared, each only if present; at
                                    // most one of them can exist because the teleport cases below
                                    // refuse a second one.
                                    var item = preferences.FindLast(x => x.type == EnumsGame.TypeItem.teleportIn);
                                    if (item != null)
                                    {
                                        _teleportIn.enabled = false;
                                        _teleportInNum.text = string.Empty;
                                        _teleportInNum.enabled = false;
                                        preferences.Remove(item);
                                    }
                                    item = null;
                                    item = preferences.FindLast(x => x.type == EnumsGame.TypeItem.teleportOut);
                                    if (item != null)
                                    {
                                        preferences.Remove(item);
                                        _teleportOutNum.text = string.Empty;
                                        _teleportOutNum.enabled = false;
                                        _teleportOut.enabled = false;
                                    }
                                    
                                    break;
                                }
                            default:
                                {
                                    // Other removal kinds match by enum name, case-sensitively:
                                    // every entry whose type name contains the removal name goes.
                                    // For example, a dropItem removal matches both dropItem and
                                    // dropItemCell entries.
                                    if (preferences.Any(x => x.type.ToString().Contains(nameDrop.type.ToString())))
                                    {
                                        List<PreferencesTakeItemBase> removeObstacle = preferences.FindAll(x => x.type.ToString().Contains(nameDrop.type.ToString()));
                                        foreach (PreferencesTakeItemBase item in removeObstacle)
                                        {
                                            preferences.Remove(item);
                                        }
                                        _baseImage.sprite = selectItem.baseSprite;
                                    }
                                    break;
                                }
                        }

                        if (isMultiCellRemoved)
                        {
                            break;
                        }
                    }

                    break;
                case EnumsGame.TypeItem.endGoals:
                    // A goal is refused on a cell holding an entry whose type name contains
                    // "emptyCell"; otherwise it replaces any earlier goal.
                    if (!preferences.Any(x => x.type.ToString().Contains(EnumsGame.TypeRemove.emptyCell.ToString())))
                    {
                        preferences.RemoveAll(x => x.type == EnumsGame.TypeItem.endGoals);
                        preferences.Add(selectItem);

                        goalEnd.enabled = true;
                    }
                        
                    break;
                case EnumsGame.TypeItem.teleportIn:
                    // Any entry whose type name contains "teleport" blocks the new one, so a cell
                    // is either an entrance or an exit, never both or twice.
                    if (!preferences.Any(x => x.type.ToString().Contains("teleport")))
                    {
                        preferences.Add(selectItem);
                        _teleportIn.enabled = true;
                        // A negative teleport number places the icon without showing a number.
                        if (selectItem.teleportNumber >= 0)
                        {
                            _teleportInNum.enabled = true;
                            _teleportInNum.text = selectItem.teleportNumber.ToString();
                        }
                    }
                    
                    break;
                case EnumsGame.TypeItem.teleportOut:
                    if (!preferences.Any(x => x.type.ToString().Contains("teleport")))
                    {
                        preferences.Add(selectItem);
                        _teleportOut.enabled = true;
                        if (selectItem.teleportNumber >= 0)
                        {
                            _teleportOutNum.enabled = true;
                            _teleportOutNum.text = selectItem.teleportNumber.ToString();
                        }
                    }
                    break;
                case EnumsGame.TypeItem.teleportNum:
                    {
                        // The number goes to whichever teleport end exists; with neither, the
                        // label stays unchanged.
                        var item = preferences.Find(x => x.type.ToString().Contains(EnumsGame.TypeItem.teleportIn.ToString()));
                        if (item != null)
                        {
                            item.teleportNumber = selectItem.teleportNumber;
                            _teleportInNum.enabled = true;
                            _teleportInNum.text = selectItem.teleportNumber.ToString();
                        }
                        
                        item = preferences.Find(x => x.type.ToString().Contains(EnumsGame.TypeItem.teleportOut.ToString()));
                        if (item != null)
                        {
                            item.teleportNumber = selectItem.teleportNumber;
                            _teleportOutNum.enabled = true;
                            _teleportOutNum.text = selectItem.teleportNumber.ToString();
                        }
                    }
                    break;
                case EnumsGame.TypeItem.colorGroup:
                    {
                        // An existing group entry is reused so a cell keeps a single colorGroup
                        // entry, and only its number changes.
                        var item = preferences.Find(x => x.type.ToString().Contains(EnumsGame.TypeItem.colorGroup.ToString()));
                        if (item == null)
                        {
                            preferences.Add(selectItem);
                            item = selectItem;
                        }
                        item.numberGroup = selectItem.numberGroup;
                        _baseImage.sprite = selectItem.baseSprite;

                        _numGroup.enabled = true;
                        _numGroup.text = selectItem.numberGroup.ToString();

                        // Drops the first entry whose type name contains "cell" in lowercase, such
                        // as the plain cell entry. Names like emptyCell do not match, because
                        // their "C" is upper case.
                        var cell = preferences.Find(x => x.type.ToString().Contains(EnumsGame.TypeItem.cell.ToString()));
                        if (cell != null)
                        {
                            preferences.Remove(cell);
                        }
                    }
                    break;
            }

            // Applied after the switch, so the colour sprite overrides any base sprite set above
            // for colour-changeable items.
            if (setColor == true && selectItem.isCanChangeColor == true)
            {
                var sprite = selectItem.spriteColor.Find(x => x.color == selectItem.color).sprite;
                if (sprite != null)
                {
                    _baseImage.sprite = sprite;
                }
            }

            ResetNumber();
        }
    }
}
