/*
 * Builds and edits a 9 by 9 grid of ItemCell objects for a match level editor, and converts it to
 * and from saved configuration data. Create clones a prefab for each cell row by row, so list
 * index i is y * 9 + x, and most methods walk _itemCells in that order. SetFieldConfig rebuilds
 * the grid and then fills each cell from the saved entry at the same index. GetFieldConfig,
 * GetColorGroups, GetEndGoals and GetEndDropMultiCell read the grid back out. While the component
 * is enabled, static events from the group and cell editors keep colour group numbers and two-cell
 * end drop markers in step.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DorbeRo.Match2Editor.Common;
using static EnumsGame;

namespace DorbeRo.Match2Editor
{
    public class FieldController : MonoBehaviour
    {
        /// <summary>
        /// Prefab cloned for each grid cell; Create reads an ItemCell component from every clone,
        /// so the prefab must carry one.
        /// </summary>
        [SerializeField] private GameObject _baseItem;

        /// <summary>
        /// Recreated by each Create and given the cell list; each cell's MultiCellSet and
        /// MultiCellRemove events are routed to it.
        /// </summary>
        private MultiCellsEditor _multiCellsEditor;

        /// <summary>
        /// Holds the 81 cells in creation order (index = y * 9 + x), and is empty when Create
        /// returned early because no config is selected.
        /// </summary>
        private List<ItemCell> _itemCells = new List<ItemCell>();

        private void OnEnable()
        {
            // These are static events, so subscribing here and unsubscribing in OnDisable keeps a
            // disabled or destroyed controller from being called.
            ColorGroupControll.OnRemoveGroup += RemoveGroup;
            GroupColorSettings.OnChangeIdGroup += ChangeIdGroup;
            ItemCell.EndDropMultiCellSet += OnEndDropMultiCellSet;
            ItemCell.EndDropMultiCellRemove += OnEndDropMultiCellRemove;
        }

        private void OnDisable()
        {
            ColorGroupControll.OnRemoveGroup -= RemoveGroup;
            GroupColorSettings.OnChangeIdGroup -= ChangeIdGroup;
            ItemCell.EndDropMultiCellSet -= OnEndDropMultiCellSet;
            ItemCell.EndDropMultiCellRemove -= OnEndDropMultiCellRemove;
        }

        private void RemoveGroup(int id)
        {
            for (int i = 0; i < _itemCells.Count; i++)
            {
                // Cells whose colour group entry carries the removed id get a remove preference of
                // TypeRemove.all, passed with false as in the drop-pair handler; cells of other
                // groups are left alone.
                int index = _itemCells[i].preferences.FindIndex(x => x.type == TypeItem.colorGroup && x.numberGroup == id);

                if (index >= 0)
                {
                    PreferencesTakeItemBase pref = new PreferencesTakeItemBase();
                    pref.type = TypeItem.remove;
                    pref.removeItem = new List<PreferencesTakeItemBase.RemoveItem>();
                    PreferencesTakeItemBase.RemoveItem item = new PreferencesTakeItemBase.RemoveItem(EnumsGame.TypeRemove.all, true);
                    pref.removeItem.Add(item);
                    _itemCells[i].AddSettings(pref, false);
                }
            }
        }

        private void ChangeIdGroup(int last, int newId)
        {
            for (int i = 0; i < _itemCells.Count; i++)
            {
                // Only the colour group entry matching the old id changes, both in the stored
                // preference and, through UpdateNumberGroup, in the cell itself.
                int index = _itemCells[i].preferences.FindIndex(x => x.type == TypeItem.colorGroup && x.numberGroup == last);

                if (index >= 0)
                {
                    _itemCells[i].preferences[index].numberGroup = newId;
                    _itemCells[i].UpdateNumberGroup(newId);
                }
            }
        }

        public void ClearButton()
        {
            foreach (ItemCell item in _itemCells)
            {
                // Destroy only takes effect at the end of the frame, so the old cells linger until
                // then, but they are already out of the list when Create fills it again.
                Destroy(item.gameObject);
            }

            _itemCells.Clear();
            // If no config name is set, Create returns at once and the field is left empty.
            Create();
        }

        private void Create()
        {
            if (string.IsNullOrEmpty(EditorController.currentConfigName))
            {
                return;
            }

            _itemCells.Clear();
            // A fresh editor per rebuild; the subscriptions of the destroyed cells go with them.
            _multiCellsEditor = new MultiCellsEditor(_itemCells);

            // y is the outer loop, so cells are added row by row: for x = 3, y = 1 the cell lands
            // at index 12 and is named [3_1].
            for (int y = 0; y < 9; y++)
            {
                for (int x = 0; x < 9; x++)
                {
                    GameObject item;
                    item = Instantiate(_baseItem);
                    item.name = "[" + x + "_" + y + "]";
                    item.transform.SetParent(transform);
                    item.transform.localScale = Vector3.one;

                    ItemCell itemCell = item.GetComponent<ItemCell>();
                    itemCell.Initialize(x, y);
                    itemCell.MultiCellSet += _multiCellsEditor.OnMultiCellsSet;
                    itemCell.MultiCellRemove += _multiCellsEditor.OnMultiCellsRemove;
                    _itemCells.Add(itemCell);
                }
            }
        }

        public void SetFieldConfig(List<List<TypeName>> itemField, Dictionary<int, GroupColor> groupColors)
        {
            // ClearButton rebuilds the cells first, so the fill below starts from empty cells; a
            // null itemField leaves the grid blank.
            ClearButton();

            if (itemField != null)
            {
                FillItemCell(itemField, groupColors);
            }
        }

        private void FillItemCell(List<List<TypeName>> itemField, Dictionary<int, GroupColor> groupColors)
        {
            // itemField must have at least as many entries as there are cells, in the same
            // row-major order, or itemField[i] throws.
            for (int i = 0; i < _itemCells.Count; i++)
            {
                List<PreferencesTakeItemBase> preferences = GetPreferences(itemField[i]);
                int index = preferences.FindIndex(x => x.type == TypeItem.colorGroup);

                if (index >= 0)
                {
                    // xx is i / 9, the row (the creation loop's y), and yy the column: index 12
                    // gives xx = 1, yy = 3. GetColorGroups stores Matrix values the same way, so
                    // the lookup below matches them.
                    int xx = i / 9;
                    int yy = i - xx * 9;
                    // -1 stays when no group in groupColors lists this position; otherwise the
                    // first group whose cm contains it wins.
                    preferences[index].numberGroup = -1;

                    if (groupColors != null)
                    {
                        if (groupColors.Keys.Count > 0)
                        {
                            foreach (var group in groupColors)
                            {
                                if (group.Value.cm.Any(x => x.x == xx && x.y == yy))
                                {
                                    preferences[index].numberGroup = group.Key;
                                    break;
                                }
                            }
                        }
                    }
                }

                foreach (PreferencesTakeItemBase pref in preferences)
                {
                    // Multi-cell entries are added only when their subType is 0, while every other
                    // kind is added. Each goes in as a GetClone copy with true as AddSettings'
                    // second argument, where the live editing handlers pass false.
                    if (pref.type == TypeItem.multiCells)
                    {
                        if (pref.multiCellsPreferences.subType == 0)
                        {
                            _itemCells[i].AddSettings(pref.GetClone(pref), true);
                        }
                    }
                    else
                    {
                        _itemCells[i].AddSettings(pref.GetClone(pref), true);
                    }
                }
            }
        }

        /// <summary>
        /// The reverse of GetFieldConfig: each saved entry becomes a copy of the palette item of
        /// its type and sub type, with the saved colour, layer and numbers.
        /// </summary>
        private List<PreferencesTakeItemBase> GetPreferences(List<TypeName> fieldCell)
        {
            List<PreferencesTakeItemBase> pref = new List<PreferencesTakeItemBase>() {};
            // FindObjectsOfType scans the loaded scene for active palette items on every call, and
            // FillItemCell calls this once per cell; entries whose palette item is inactive or
            // absent are dropped.
            PreferencesTakeItem[] palette = FindObjectsOfType<PreferencesTakeItem>();

            foreach (TypeName type in fieldCell)
            {
                TypeItem typeItem;
                if (!System.Enum.TryParse(type.type, out typeItem))
                {
                    continue;
                }

                // A null sub becomes empty, so sub always has at least one part. A layered entry
                // saved as "<name>_3" splits into "<name>" (matched by IsSub) and "3" (the layer);
                // one saved with no sub type as "_3" gives "" and "3", which IsSub accepts for
                // such types.
                string[] sub = (type.sub ?? string.Empty).Split('_');
                // The first palette item returned with the same type and a matching sub type is
                // the template; entries with an unknown type string or no match are skipped.
                PreferencesTakeItem item = palette.FirstOrDefault(p => p.preferences.type == typeItem && IsSub(p.preferences, sub[0]));
                if (item == null)
                {
                    continue;
                }

                PreferencesTakeItemBase cell = item.preferences.GetClone(item.preferences);
                EnumsGame.TypeColors color;
                // A missing or unparseable colour keeps the palette item's colour.
                if (type.color != null && System.Enum.TryParse(type.color, out color))
                {
                    cell.color = color;
                }

                int number;
                // The layer comes from the last part, and only for layered items; if that part is
                // not a number the palette layer stays.
                if (cell.isManyLayers && int.TryParse(sub[sub.Length - 1], out number))
                {
                    cell.numberLayer = number;
                }

                switch (typeItem)
                {
                    case TypeItem.multiCells:
                        // multiCells subs are saved as "<typeMultiCells>_<subType>", so sub[1]
                        // must exist and be numeric or this throws; the same holds for sub[0] in
                        // the two cases below.
                        cell.multiCellsPreferences.subType = int.Parse(sub[1]);
                        break;
                    case TypeItem.endDropMultiCell:
                        cell.numberBigDrop = int.Parse(sub[0]);
                        break;
                    case TypeItem.teleportIn:
                    case TypeItem.teleportOut:
                        cell.teleportNumber = int.Parse(sub[0]);
                        break;
                }

                pref.Add(cell);
            }

            return pref;
        }

        private bool IsSub(PreferencesTakeItemBase pref, string sub)
        {
            // Types without a case match on type alone, so the first palette item of that type is
            // used.
            switch (pref.type)
            {
                case TypeItem.obstacle:
                    return pref.typeObstacle.ToString() == sub;
                case TypeItem.booster:
                    return pref.typePowerUp.ToString() == sub;
                case TypeItem.goals:
                    return pref.typeGoal == sub;
                case TypeItem.multiCells:
                    return pref.multiCellsPreferences.typeMultiCells.ToString() == sub;
                default:
                    return true;
            }
        }

        public List<List<TypeName>> GetFieldConfig()
        {
            List<List<TypeName>> fieldConfig = new List<List<TypeName>>();

            foreach (ItemCell itemCell in _itemCells)
            {
                List<TypeName> cell = new List<TypeName>();
                
                foreach (var pref in itemCell.preferences)
                {
                    TypeName type = new TypeName();
                    type.type = pref.type.ToString();
                    // Colour is written only for items whose colour can change; the loader then
                    // keeps the palette colour for the rest.
                    if (pref.isCanChangeColor)
                        type.color = pref.color.ToString();

                    switch (pref.type)
                    {
                        case TypeItem.obstacle:
                            type.sub = pref.typeObstacle.ToString();
                            break;
                        case TypeItem.multiCells:
                            type.type = pref.type.ToString();
                            type.sub = pref.multiCellsPreferences.typeMultiCells + "_" + pref.multiCellsPreferences.subType;
                            break;
                        case TypeItem.endDropMultiCell:
                            type.type = pref.type.ToString();
                            type.sub = pref.numberBigDrop.ToString();
                            break;
                        case TypeItem.booster:
                            type.sub = pref.typePowerUp.ToString();
                            break;
                        case TypeItem.goals:
                            type.sub = pref.typeGoal;
                            break;
                        case TypeItem.teleportIn:
                        case TypeItem.teleportOut:
                            type.sub = pref.teleportNumber.ToString();
                            break;
                        case TypeItem.colorGroup:
                            // Colour group entries are saved as a plain cell with no sub or
                            // colour; group membership is saved separately through GetColorGroups.
                            type.type = TypeItem.cell.ToString();
                            type.sub = null;
                            type.color = null;
                            break;
                    }

                    if (pref.isManyLayers)
                    {
                        // Appends the layer as the last '_' part, which GetPreferences reads back;
                        // when sub is still null the result is just "_" plus the layer, e.g. "_2".
                        type.sub += "_" + pref.numberLayer;
                    }

                    cell.Add(type);
                }

                // A cell whose only entry has "Jelly" in its sub gets an extra entry of type
                // "ClearCell" with no sub or colour.
                if (cell.Any(x => x.sub != null && x.sub.Contains("Jelly")) && cell.Count == 1)
                {
                    Debug.Log("CLEAR_CELL");
                    TypeName type = new TypeName();
                    type.type = "ClearCell";
                    cell.Add(type);
                }

                fieldConfig.Add(cell);
            }

            return fieldConfig;
        }

        public Dictionary<int, List<Matrix>> GetColorGroups()
        {
            Dictionary<int, List<Matrix>> groupColors = new Dictionary<int, List<Matrix>>();

            for (int i = 0; i < _itemCells.Count; i++)
            {
                // Cells with a colour group are collected into one position list per group number,
                // with the key created on first use; cells still at -1 form a -1 group.
                if (_itemCells[i].preferences.Any(x => x.type == TypeItem.colorGroup))
                {
                    PreferencesTakeItemBase groupPrefs = _itemCells[i].preferences.Find(x => x.type == TypeItem.colorGroup);
                    int xx = i / 9;
                    int yy = i - xx * 9;

                    if (!groupColors.ContainsKey(groupPrefs.numberGroup))
                    {
                        groupColors.Add(groupPrefs.numberGroup, new List<Matrix>());
                    }

                    groupColors[groupPrefs.numberGroup].Add(new Matrix(xx, yy));
                }
            }

            return groupColors;
        }

        public List<Matrix> GetEndGoals()
        {
            List<Matrix> endGoals = new List<Matrix>();

            for (int i = 0; i < _itemCells.Count; i++)
            {
                // Every cell with an endGoals entry adds its position, with the same row and
                // column convention as above.
                int index = _itemCells[i].preferences.FindIndex(x => x.type == TypeItem.endGoals);
                {
                    if (index >= 0)
                    {
                        int xx = i / 9;
                        int yy = i - xx * 9;
                        endGoals.Add(new Matrix(xx, yy));
                    }
                }
            }

            return endGoals;
        }

        public List<DropMultiCell> GetEndDropMultiCell()
        {
            List<DropMultiCell> endDropMultiCell = new List<DropMultiCell>();

            for (int i = 0; i < _itemCells.Count; i++)
            {
                // Only enabled drop markers count, and their names must parse as integers or
                // int.Parse throws; the remove handler disables markers and renames them "MCD".
                if (_itemCells[i].multiCellDrop.enabled)
                {
                    int xx = i / 9;
                    int yy = i - xx * 9;
                    endDropMultiCell.Add(new DropMultiCell(int.Parse(_itemCells[i].multiCellDrop.name), xx, yy));
                }
            }

            return endDropMultiCell;
        }

        private void OnEndDropMultiCellSet(int x, int y, PreferencesTakeItemBase pref)
        {
            // The dropped cell is paired with its left neighbour at x - 1; at x = 0 there is none
            // and nothing happens.
            ItemCell itemCell1 = _itemCells.Find(item => item.x == x && item.y == y);
            ItemCell itemCell2 = _itemCells.Find(item => item.x == x - 1 && item.y == y);

            if (itemCell1 != null && itemCell2 != null)
            {
                // The pair is refused when either cell is an empty cell or already carries a drop
                // marker.
                if (itemCell1.preferences.Any(item => item.type == TypeItem.emptyCell) || itemCell2.preferences.Any(item => item.type == TypeItem.emptyCell) 
                    || itemCell1.multiCellDrop.enabled || itemCell2.multiCellDrop.enabled)
                {
                    return;
                }

                // The right cell gets numberBigDrop 1 and the left cell 2, each as its own clone;
                // the incoming pref is set back to 0 afterwards because the caller's object is
                // changed in place.
                pref.numberBigDrop = 1;
                itemCell1.AddSettings(pref.GetClone(pref), false);
                pref.numberBigDrop = 2;
                itemCell2.AddSettings(pref.GetClone(pref), false);
                pref.numberBigDrop = 0;
            }
        }

        private void OnEndDropMultiCellRemove(int x, int y)
        {
            ItemCell itemCell1 = _itemCells.Find(item => item.x == x && item.y == y);

            if (itemCell1 != null)
            {
                itemCell1.preferences.RemoveAll(item => item.type == TypeItem.endDropMultiCell);

                // A marker name containing "1" puts the partner at x - 1, any other name at x + 1;
                // in the set handler the cell numbered 1 is the one paired with x - 1.
                int xCell2 = itemCell1.multiCellDrop.name.Contains("1") ? x - 1 : x + 1;

                ItemCell itemCell2 = _itemCells.Find(item => item.x == xCell2 && item.y == y);
                // itemCell2 is not checked for null, so the partner must exist on the grid.
                itemCell2.preferences.RemoveAll(item => item.type == TypeItem.endDropMultiCell);

                // Both markers are disabled and renamed so GetEndDropMultiCell stops reporting
                // them.
                itemCell1.multiCellDrop.enabled = false;
                itemCell1.multiCellDrop.name = "MCD";
                itemCell2.multiCellDrop.enabled = false;
                itemCell2.multiCellDrop.name = "MCD";
            }
        }
    }
}
