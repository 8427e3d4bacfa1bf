using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DorbeRo.Match2Editor
{
    /// <summary>
    /// The list of colour groups. Removing a group clears it from the cells that held it.
    /// </summary>
    public class ColorGroupControll : MonoBehaviour
    {
        /// <summary>
        /// The empty handler lets the event be raised with no subscribers.
        /// </summary>
        public static event Action<int> OnRemoveGroup = id => { };

        [SerializeField]
        private GameObject _baseItem;
        [SerializeField]
        private Transform _content;

        private List<GroupColorSettings> _groups = new List<GroupColorSettings>();

        /// <summary>
        /// The new group takes the number after the highest one.
        /// </summary>
        public GroupColorSettings AddGroup()
        {
            // The next id is the highest plus one, so gaps stay. For ids 0, 1 and 3 the next is 4.
            // With no groups it is 0. After the highest is removed, its id is given out again.
            int id = _groups.Count > 0 ? _groups.Max(g => g.id) + 1 : 0;
            return CreateGroup(id, new List<EnumsGame.TypeColors>());
        }

        private GroupColorSettings CreateGroup(int id, List<EnumsGame.TypeColors> colors)
        {
            GameObject item = Instantiate(_baseItem);
            item.transform.SetParent(_content);
            item.transform.localScale = Vector3.one;
            var group = item.GetComponent<GroupColorSettings>();
            group.SetGroup(id, colors);
            group.RemoveClick += RemoveGroup;
            _groups.Add(group);
            return group;
        }

        private void RemoveGroup(GroupColorSettings group)
        {
            // The handler is dropped before the item is destroyed, so the destroyed item holds no
            // link to this list.
            group.RemoveClick -= RemoveGroup;
            _groups.Remove(group);
            Destroy(group.gameObject);
            // The group has already left the list, so a listener looking up this id finds no
            // settings.
            OnRemoveGroup(group.id);
        }

        /// <summary>
        /// Joins the cells of each group, as the field lists them, with the group's colours.
        /// </summary>
        public Dictionary<int, GroupColor> GetGroupColors(Dictionary<int, List<Matrix>> cells)
        {
            var groupColors = new Dictionary<int, GroupColor>();
            // Only groups the field lists are saved; a group with colours but no cells is left
            // out.
            foreach (var group in cells)
            {
                var settings = _groups.Find(g => g.id == group.Key);
                groupColors[group.Key] = new GroupColor
                {
                    type = settings != null ? settings.GetColors() : new List<EnumsGame.TypeColors>(),
                    cm = group.Value
                };
            }
            return groupColors;
        }

        public void SetGroupColors(Dictionary<int, GroupColor> groupColors)
        {
            // Existing items are unhooked and destroyed before the new set is built. A null config
            // just empties the list.
            foreach (var group in _groups)
            {
                group.RemoveClick -= RemoveGroup;
                Destroy(group.gameObject);
            }
            _groups.Clear();

            if (groupColors == null)
            {
                return;
            }
            foreach (var group in groupColors)
            {
                // Ids are kept as saved, not renumbered.
                CreateGroup(group.Key, group.Value.type);
            }
        }
    }
}
