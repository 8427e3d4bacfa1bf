/*
 * Window view listing postcard collections. SetData pulls one PostcardCollectionView per entity
 * from the pool, subscribes to its open and postcard events and tracks it; both events are relayed
 * upward unchanged. Clear undoes this for every tracked view and releases the pool. Because
 * SetData appends, call Clear before loading a new set.
 */
using System;
using System.Collections.Generic;
using Base.UI.Pool;
using UnityEngine;
using DorbeRo.Constants;
using DorbeRo.UI.Windows;

namespace Traveling.UI.Windows
{
    public class PostcardStorageWindowView : BaseWindowView
    {
        [SerializeField]
        private ComponentPoolFactory _componentPoolFactory;
        
        private readonly OneListener<string> _collectionOpenListener = new OneListener<string>();
        private readonly OneListener<string> _postcardOpenListener = new OneListener<string>();
        
        private readonly List<PostcardCollectionView> _viewsList = new List<PostcardCollectionView>();
         
        public event Action<string> COLLECTION_OPEN
        {
            add { _collectionOpenListener.Add(value); }
            remove { _collectionOpenListener.Remove(value); }
        }
        
        public event Action<string> POSTCARD_OPEN
        {
            add { _postcardOpenListener.Add(value); }
            remove { _postcardOpenListener.Remove(value); }
        }

        protected override string ShowAnimationName
        {
            get { return AnimationConstants.WINDOW_SHOW; }
        }

        protected override string HideAnimationName
        {
            get { return AnimationConstants.WINDOW_HIDE; }
        }

        public void SetData(List<PostcardCollectionEntity> data)
        {
            for (var i = 0; i < data.Count; i++)
            {
                var item = data[i];
                var view = _componentPoolFactory.Get<PostcardCollectionView>();
                // A null from the pool skips that entity, so fewer views than entities may be
                // shown and later localized.
                if (view != null)
                {
                    view.OPEN += CollectionOpenListener;
                    view.POSTCARD_OPEN += PostcardOpenListener;
                    view.SetData(item);
                
                    _viewsList.Add(view);
                }
            }
        }

        public void Clear()
        {
            for (var i = 0; i < _viewsList.Count; i++)
            {
                var view = _viewsList[i];
                view.OPEN -= CollectionOpenListener;
                view.POSTCARD_OPEN -= PostcardOpenListener;
                
                view.Clear();
            }
            
            _viewsList.Clear();
            _componentPoolFactory.ReleaseAllInstances();
        }

        /// <summary>
        /// Applies the text only to views that already exist, so it has to run after SetData;
        /// collections added later keep their previous button text.
        /// </summary>
        public void Localize(string text)
        {
            foreach (var item in _viewsList)
            {
                item.OpenButtonText = text;
            }
        }

        /// <summary>
        /// Forwards the clicked collection's Id exactly as received from the child view.
        /// </summary>
        private void CollectionOpenListener(string collectionId)
        {
            _collectionOpenListener.Invoke(collectionId);
        }
        
        private void PostcardOpenListener(string postcardId)
        {
            _postcardOpenListener.Invoke(postcardId);
        }
    }
}
