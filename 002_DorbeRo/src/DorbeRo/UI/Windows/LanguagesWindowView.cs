/*
 * Lays out language rows taken from a component pool and re-raises any row's CLICK as CHOOSE.
 * SetData always clears first, so repeated calls replace the rows rather than adding to them.
 * Clear unhooks each row before returning every pooled instance.
 */
using System;
using System.Collections.Generic;
using Traveling.Core;
using UnityEngine;
using UnityEngine.UI;
using DorbeRo.Managers;

namespace DorbeRo.UI.Windows
{
    public class LanguagesWindowView : BaseWindowView
    {
        public event Action<GameLanguage> CHOOSE
        {
            add { _chooseListener.Add(value); }
            remove { _chooseListener.Remove(value); }
        }

        [SerializeField]
        private ToggleGroupOverride _group;

        [SerializeField]
        private Base.UI.Pool.ComponentPoolFactory _poolFactory;

        private readonly OneListener<GameLanguage> _chooseListener = new OneListener<GameLanguage>();

        private readonly List<Casino.UI.Windows.LanguagesWindowItemView> _list = new List<Casino.UI.Windows.LanguagesWindowItemView>();

        public void SetData(List<LanguageEntity> data)
        {
            Clear();
            foreach(var entity in data)
            {
                var item = _poolFactory.Get<Casino.UI.Windows.LanguagesWindowItemView>();
                // A null from the pool is skipped, which leaves fewer rows than entries.
                if (item != null)
                {
                    // Each row is hooked and grouped before its SetData, so a row set on is
                    // already in the group and its CLICK is already relayed.
                    item.CLICK += ClickListener;
                    item.ToggleGroup = _group;
                    item.SetData(entity);
                    _list.Add(item);
                }
            }
        }

        public void Clear()
        {
            foreach (var item in _list)
            {
                item.CLICK -= ClickListener;
            }
            _list.Clear();
            _poolFactory.ReleaseAllInstances();
        }

        private void ClickListener(GameLanguage language)
        {
            _chooseListener.Invoke(language);
        }
    }
}
