/*
 * BaseView stores a model and redraws whenever it is set. ListBasedView keeps one item view per
 * model entry, cloning a hidden prototype under a root and destroying surplus rows from the end.
 * Init should run before any model is set, so the prototype is moved out of the root and hidden.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Traveling.UI.Map.Cheats
{
    public abstract class BaseView<TModel> : MonoBehaviour
    {
        protected TModel Model { get; private set; }

        public virtual void SetModel(TModel model)
        {
            Model = model;
            UpdateView();
        }

        public abstract void UpdateView();
    }

    public abstract class ListBasedView<TItemView, TItemModel> : BaseView<List<TItemModel>> where TItemView : BaseView<TItemModel>
    {
        [SerializeField] private Transform _episodesRoot;
        [SerializeField] private GameObject _episodePrototype;

        protected readonly List<TItemView> _items = new List<TItemView>();

        public void Init()
        {
            SaveEpisodePrototype();
        }

        public override void SetModel(List<TItemModel> model)
        {
            // The base call already runs UpdateView, so rows exist and subclass subscriptions are
            // made before each row receives its model below.
            base.SetModel(model);

            // A null model yields zero rows. Otherwise the row count equals Model.Count, so
            // indexing Model by the row index stays in range.
            EqualizeItemsCount(Model != null ? Model.Count : 0);
            for (var i = 0; i < _items.Count; i++) _items[i].SetModel(Model[i]);
        }

        public override void UpdateView()
        {
            if (Model == null)
                return;
            
            EqualizeItemsCount(Model != null ? Model.Count : 0);
            for (var i = 0; i < Model.Count; i++) _items[i].UpdateView();
        }

        private void EqualizeItemsCount(int modelsCount)
        {
            // Each pass adds or removes one row. Example: 5 rows and 3 models destroy index 4,
            // then index 3.
            while (_items.Count != modelsCount)
            {
                if (_items.Count > modelsCount) DestroyItemView(_items.Count - 1);
                if (_items.Count < modelsCount) CreateItemView();
            }
        }

        private void CreateItemView()
        {
            var item = Instantiate(_episodePrototype, _episodesRoot, false).GetComponent<TItemView>();
            item.gameObject.SetActive(true);
            _items.Add(item);
        }

        private void DestroyItemView(int index)
        {
            var view = _items[index];
            _items.Remove(view);
            Destroy(view.gameObject);
        }

        private void SaveEpisodePrototype()
        {
            // The prototype is reparented under this view so it stays out of the list root, and it
            // is deactivated. Clones are activated when created.
            _episodePrototype.transform.SetParent(transform, false);
            _episodePrototype.SetActive(false);
        }
    }
}
