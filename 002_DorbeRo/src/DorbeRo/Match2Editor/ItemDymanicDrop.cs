/*
 * Holds the drop items configured for one column of the level editor and shows each as an
 * instantiated prefab under a parent transform. The column number comes from the object's name
 * when it starts. AddSettings adds distinct drop entries or strips them by kind, and
 * RemoveAllDropItem and RemoveAllDropItemColor keep the entry list and the child objects in step.
 * GetPreferences turns the entries into a DynamicOptions for the column, leaving out drop-item
 * cells whose id no colour configuration knows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DorbeRo.Match2Editor.Common;

namespace DorbeRo.Match2Editor
{
    public class ItemDymanicDrop : SetSettingsBase
    {
        [SerializeField] private Transform _parentDrop;
        [SerializeField] private ColorConfigSettings _colorConfig;
        [SerializeField] private List<ConditionConfigColors> _colorCondition;

        private int _numColumn;

        /// <summary>
        /// The column is the number after the last underscore of the object's name; for example
        /// "Drop_3" gives 3. int.Parse throws if that segment is not a number.
        /// </summary>
        private void Start()
        {
            var meshName = name.Split('_');
            _numColumn = int.Parse(meshName[meshName.Length - 1]);
        }

        public override void AddSettings(PreferencesTakeItemBase selectItem, bool setColor)
        {
            // No settings are accepted until a configuration name is set.
            if (string.IsNullOrEmpty(EditorController.currentConfigName)) return;

            switch (selectItem.type)
            {
                case EnumsGame.TypeItem.dropItemCell:
                    // At most one dropItemCell entry per column: the type-name check blocks a
                    // second one.
                    if (!preferences.Any(x => x.type.ToString().Contains(selectItem.type.ToString())))
                    {
                        preferences.Add(selectItem);

                        var itemDrop = Instantiate(selectItem.dropItemGO);
                        itemDrop.transform.SetParent(_parentDrop);
                        itemDrop.transform.localScale = Vector3.one;
                    }

                    break;
                case EnumsGame.TypeItem.dropItem:
                    // Drop items are kept distinct by their dropItem name, so the same drop cannot
                    // be added twice.
                    if (!preferences.Any(x => x.dropItem.ToString().Contains(selectItem.dropItem.ToString())))
                    {
                        preferences.Add(selectItem);

                        var itemDrop = Instantiate(selectItem.dropItemGO);
                        itemDrop.transform.SetParent(_parentDrop);
                        itemDrop.transform.localScale = Vector3.one;
                    }

                    break;
                case EnumsGame.TypeItem.remove:
                    var removeItem = selectItem.removeItem.FindAll(x => x.isCanRemove == true);
                    if (removeItem != null)
                    {
                        foreach (var nameDrop in removeItem)
                        {
                            // A dropItem removal clears plain drops; every other flagged removal
                            // kind clears the colour drop cells.
                            if (nameDrop.type == EnumsGame.TypeRemove.dropItem)
                            {
                                RemoveAllDropItem();
                            }
                            else
                            {
                                RemoveAllDropItemColor();
                            }
                        }
                    }

                    break;
            }
        }

        public void RemoveAllDropItem()
        {
            preferences.RemoveAll(x => x.type == EnumsGame.TypeItem.dropItem);

            // Destroy is deferred by Unity to the end of the frame, so child indices stay stable
            // while this loop runs. Children are told apart from colour drop cells by the
            // "dropItemCellcolor" name fragment.
            for (var i = 0; i < _parentDrop.childCount; i++)
            {
                if (!_parentDrop.GetChild(i).gameObject.name.Contains("dropItemCellcolor"))
                {
                    Destroy(_parentDrop.GetChild(i).gameObject);
                }
            }
        }

        public void RemoveAllDropItemColor()
        {
            preferences.RemoveAll(x => x.type == EnumsGame.TypeItem.dropItemCell);

            for (var i = 0; i < _parentDrop.childCount; i++)
            {
                if (_parentDrop.GetChild(i).gameObject.name.Contains("dropItemCellcolor"))
                {
                    Destroy(_parentDrop.GetChild(i).gameObject);
                }
            }
        }

        public DynamicOptions GetPreferences()
        {
            DynamicOptions options = new DynamicOptions();
            options.column = _numColumn;

            // With no entries, elements is not assigned here.
            if (preferences.Count > 0)
            {
                options.elements = new List<BaseName>();
                foreach (var item in preferences)
                {
                    //если элемент из существующего конфига - сохраняем, иначе не сохраняем
                    if (item.type == EnumsGame.TypeItem.dropItemCell)
                    {
                        // The id is the second underscore-separated part of the dropItem name, for
                        // example "name_5" gives 5; Convert.ToInt32 throws if there is no such
                        // part.
                        var id = item.dropItem.ToString().Split('_');
                        int numId = Convert.ToInt32(id[1]);
                       
                        if (_colorConfig.IsHasConfig(numId) || _colorCondition.Any(x => x.IsHasConfig(numId))) 
                        {
                            BaseName element = new BaseName();
                            element.type = item.type.ToString();
                            element.sub = item.dropItem.ToString();

                            options.elements.Add(element);
                        }
                    }
                    else
                    {
                        BaseName element = new BaseName();
                        element.type = item.type.ToString();
                        element.sub = item.dropItem.ToString();

                        options.elements.Add(element);
                    }
                }
            }

            return options;
        }
    }
}
