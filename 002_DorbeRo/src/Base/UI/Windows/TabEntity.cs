/*
 * Per-tab record kept by the tab window. It holds the prefab path and title key given at
 * registration and the mediator type to create, plus the loaded view and mediator once they exist.
 */
using Base.UI.Windows;
using MVC.Unity;
using System;

namespace Base.UI.Windows
{
    public class TabEntity
    {
        private Type _mediatorType;
        private Type _viewType;

        public AsyncTabItemMediator Mediator;
        public AsyncTabItemView View;

        public string PrefabPath;

        public string TitleKey;

        public TabEntity(string prefabPath, Type mediatorType, Type viewType)
        {
            PrefabPath = prefabPath;
            _mediatorType = mediatorType;
            _viewType = viewType;
        }

        public Type MediatorType => _mediatorType;

        public Type ViewType => _viewType;

        public bool HasMediator => Mediator != null;

        public bool HasView => View != null;

        /// <summary>
        /// The window switches to a ready tab directly instead of loading it again.
        /// </summary>
        public bool IsReady => View != null && Mediator != null;
    }
}
