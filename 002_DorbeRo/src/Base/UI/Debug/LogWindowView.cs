/*
 * Unity components behind the debug log window. Row and path views show text and raise click
 * events carrying their Id. The left and right panels clone a template row into a container, and
 * LogWindowView combines both panels, creates path segments and raises a refresh event. Button
 * listeners are added in OnEnable and removed in OnDisable. Each Text access swallows exceptions,
 * logs them only under Defines.SANDBOX, and returns null on a failed read. LogWindowActivator
 * keeps the first instance in a static slot and offers the static show and hide calls used by
 * ConsoleSelector and the close button.
 */
using System;
using Base.UI.Factory;
using UnityEngine;
using UnityEngine.UI;

namespace Base.UI.Debug
{
    public class LogWindowActivator : MonoBehaviour
    {
        /// <summary>
        /// Holds the first activator that ran Awake; any other activator removes itself.
        /// </summary>
        private static LogWindowActivator _This = null;

        //******************************************************************************/
        //**************************** MONO_BEHAVIOUR **********************************/

        void Awake()
        {
            // The first Awake claims the slot. Any other instance destroys only this component,
            // and its GameObject stays alive. Re-running Awake on the stored instance does
            // nothing.
            if (_This != this)
            {
                if (_This == null)
                    _This = this;
                else
                    Destroy(this);
            }
        }

        void OnDestroy()
        {
            // Empties the static slot, so a later activator's Awake can claim it.
            _This = null;
        }

        //******************************************************************************/
        //**************************** PUBLIC **********************************/

        public static void ShowLogWindow()
        {
        }

        public static void HideLogWindow()
        {
        }

        public static bool WindowOpened
        {
            get { return true; }
        }
    }

    /// <summary>
    /// One row of the left list. Its Toggle switching on selects the row and reports the row's Id
    /// to OnClick subscribers.
    /// </summary>
    public class LogWindowLeftItemView : MonoBehaviour, ILogWindowLeftItemView
    {
        [SerializeField]
        private Text _timeLabel;
        [SerializeField]
        private Text _typeLabel;
        [SerializeField]
        private Text _packageLabel;
        [SerializeField]
        private Toggle _button;

        /// <summary>
        /// Subscribers added through OnClick. ReleaseEvents clears them on disable and on Destroy.
        /// </summary>
        private Action<int> _onClick;
        //******************************************************************************/
        //**************************** MONO_BEHAVIOUR **********************************/
        protected void OnEnable()
        {
            try
            {
                // Any exception here, such as one from an unassigned _button, is caught, so
                // enabling never fails. It is logged only when Defines.SANDBOX is set.
                _button.onValueChanged.AddListener(OnClickHandler);
            }
            catch (Exception ex)
            {
                if(Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
            }
        }

        protected void OnDisable()
        {
            try
            {
                _button.onValueChanged.RemoveListener(OnClickHandler);
            }
            catch (Exception ex)
            {
                if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
            }
            // All OnClick subscribers are dropped here. After the row is re-enabled, the toggle
            // listener is back, but no one hears clicks until callers subscribe again.
            ReleaseEvents();
        }

        //******************************************************************************/
        //**************************** LOG_WINDOW_LEFT_ITEM_VIEW **********************************/

        public int Id { get; set; }

        private void OnClickHandler(bool value)
        {
            // Only a switch to on raises OnClick with the current Id; switching the toggle off is
            // ignored.
            if (value)
            {
                if (_onClick != null)
                    _onClick(Id);
            }
        }

        public event Action<int> OnClick
        {
            add { _onClick += value; }
            remove { _onClick -= value; }
        }

        /// <summary>
        /// The interface's KeyLabel is shown in the time text. A failed read returns null, and a
        /// failed write leaves the text as it was.
        /// </summary>
        public string KeyLabel
        {
            get
            {
                try
                {
                    return _timeLabel.text;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                    return null;
                }
            }
            set
            {
                try
                {
                    _timeLabel.text = value;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                }
            }
        }

        public string TypeLabel
        {
            get
            {
                try
                {
                    return _typeLabel.text;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                    return null;
                }
            }
            set
            {
                try
                {
                    _typeLabel.text = value;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                }
            }
        }

        /// <summary>
        /// ValueLabel maps onto the package text, with the same guarded read and write.
        /// </summary>
        public string ValueLabel
        {
            get
            {
                try
                {
                    return _packageLabel.text;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                    return null;
                }
            }
            set
            {
                try
                {
                    _packageLabel.text = value;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                }
            }
        }

        /// <summary>
        /// Copies time, type and package into the three texts through the guarded setters, then
        /// sets the Id. The toggle state is not changed. A null data argument throws here.
        /// </summary>
        public void Set(LogWindowLeftItemData data)
        {
            KeyLabel = data.TimeLabel;
            TypeLabel = data.TypeLabel;
            ValueLabel = data.PackageLabel;
            Id = data.Id;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetParent(Transform parent)
        {
            transform.SetParent(parent, false);
        }

        public void Destroy()
        {
            // The GameObject is removed after the current frame's update, but subscribers are
            // cleared at once, so no later click reaches them.
            DestroyObject(gameObject);
            ReleaseEvents();
        }

        private void ReleaseEvents()
        {
            _onClick = null;
        }
    }

    /// <summary>
    /// Left panel: three header texts plus a container that receives rows cloned from a template.
    /// </summary>
    public class LogWindowLeftView : MonoBehaviour, ILogWindowLeftView
    {
        [SerializeField]
        private Text _timeLabel;
        [SerializeField]
        private Text _typeLabel;
        [SerializeField]
        private Text _packageLabel;
        [SerializeField]
        private Transform _container;
        /// <summary>
        /// Template row that CreateItem clones; the template itself is never changed by this class.
        /// </summary>
        [SerializeField]
        private LogWindowLeftItemView _itemInstanceCache;

        public string KeyLabel
        {
            get
            {
                try
                {
                    return _timeLabel.text;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                    return null;
                }
            }
            set
            {
                try
                {
                    _timeLabel.text = value;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                }
            }
        }

        public string TypeLabel
        {
            get
            {
                try
                {
                    return _typeLabel.text;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                    return null;
                }
            }
            set
            {
                try
                {
                    _typeLabel.text = value;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                }
            }
        }

        public string ValueLabel
        {
            get
            {
                try
                {
                    return _packageLabel.text;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                    return null;
                }
            }
            set
            {
                try
                {
                    _packageLabel.text = value;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                }
            }
        }

        public ILogWindowLeftItemView CreateItem()
        {
            try
            {
                // The clone copies the template's active state and label texts. Id is not
                // serialized, so a new row shows the template's text with Id 0 until Set and Show
                // are called. SetParent keeps local layout values, so the row takes its place in
                // the container. Any failure returns null, so callers must check the result.
                var item = Instantiate(_itemInstanceCache);
                item.SetParent(_container);
                return item;
            }
            catch (Exception ex)
            {
                if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                return null;
            }
        }

        public void Destroy()
        {
            DestroyObject(gameObject);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A clickable segment of a path; a click reports its Id and its current label text.
    /// </summary>
    public class LogWindowPartPathView : MonoBehaviour, ILogWindowPartPathView
    {
        [SerializeField]
        private Text _nodeLabel;
        [SerializeField]
        private Button _button;

        /// <summary>
        /// This class never clears these subscribers, so they survive disable and enable and are
        /// removed only through OnClick.
        /// </summary>
        private Action<int, string> _onClick;

        //******************************************************************************/
        //**************************** MONO_BEHAVIOUR **********************************/

        protected void OnEnable()
        {
            try
            {
                _button.onClick.AddListener(OnClickHandler);
            }
            catch (Exception ex)
            {
                if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
            }
        }

        protected void OnDisable()
        {
            try
            {
                _button.onClick.RemoveListener(OnClickHandler);
            }
            catch (Exception ex)
            {
                if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
            }
        }

        public int Id { get; set; }

        private void OnClickHandler()
        {
            // NodeLabel is read at click time, so subscribers get the text currently shown, or
            // null if it can't be read.
            if (_onClick != null)
                _onClick(Id, NodeLabel);
        }

        public event Action<int, string> OnClick
        {
            add { _onClick += value; }
            remove { _onClick -= value; }
        }

        public string NodeLabel
        {
            get
            {
                try
                {
                    return _nodeLabel.text;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                    return null;
                }
            }
            set
            {
                try
                {
                    _nodeLabel.text = value;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                }
            }
        }

        /// <summary>
        /// Sets the text first, then the Id; the button listener is unaffected.
        /// </summary>
        public void Set(LogWindowPartPathData data)
        {
            NodeLabel = data.NodeLabel;
            Id = data.Id;
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Destroy()
        {
            DestroyObject(gameObject);
        }

        public void SetParent(Transform parent)
        {
            transform.SetParent(parent, false);
        }
    }

    /// <summary>
    /// One row of the right list. It uses a plain Button, so every click, not only a change of
    /// selection, reports the Id and the key text.
    /// </summary>
    public class LogWindowRightItemView : MonoBehaviour, ILogWindowRightItemView
    {
        [SerializeField]
        private Text _typeLabel;
        [SerializeField]
        private Text _keyLabel;
        [SerializeField]
        private Text _valueLabel;
        [SerializeField]
        private Button _button;

        /// <summary>
        /// Not cleared on disable or on Destroy; subscribers stay until they are removed through
        /// OnClick.
        /// </summary>
        private Action<int, string> _onClick;

        //******************************************************************************/
        //**************************** MONO_BEHAVIOUR **********************************/
        protected void OnEnable()
        {
            try
            {
                _button.onClick.AddListener(OnClickHandler);
            }
            catch (Exception ex)
            {
                if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
            }
        }

        protected void OnDisable()
        {
            try
            {
                _button.onClick.RemoveListener(OnClickHandler);
            }
            catch (Exception ex)
            {
                if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
            }
        }

        //******************************************************************************/
        //**************************** LOG_WINDOW_RIGHT_ITEM_VIEW **********************************/

        public int Id { get; set; }

        private void OnClickHandler()
        {
            // Sends the key text read at click time, or null if it can't be read.
            if (_onClick != null)
                _onClick(Id, KeyLabel);
        }

        public event Action<int,string> OnClick
        {
            add { _onClick += value; }
            remove { _onClick -= value; }
        }

        public string KeyLabel
        {
            get
            {
                try
                {
                    return _keyLabel.text;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                    return null;
                }
            }
            set
            {
                try
                {
                    _keyLabel.text = value;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                }
            }
        }

        public string TypeLabel
        {
            get
            {
                try
                {
                    return _typeLabel.text;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                    return null;
                }
            }
            set
            {
                try
                {
                    _typeLabel.text = value;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                }
            }
        }

        public string ValueLabel
        {
            get
            {
                try
                {
                    return _valueLabel.text;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                    return null;
                }
            }
            set
            {
                try
                {
                    _valueLabel.text = value;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                }
            }
        }

        /// <summary>
        /// Copies key, type and value into their own texts, then sets the Id.
        /// </summary>
        public void Set(LogWindowRightItemData data)
        {
            KeyLabel = data.KeyLabel;
            TypeLabel = data.TypeLabel;
            ValueLabel = data.ValueLabel;
            Id = data.Id;
        }
        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void SetParent(Transform parent)
        {
            transform.SetParent(parent, false);
        }

        public void Destroy()
        {
            DestroyObject(gameObject);
        }
    }

    /// <summary>
    /// Right panel: matches the left panel, with key, type and value header texts and its own row
    /// template.
    /// </summary>
    public class LogWindowRightView : MonoBehaviour, ILogWindowRightView
    {
        [SerializeField]
        private Text _keyLabel;
        [SerializeField]
        private Text _typeLabel;
        [SerializeField]
        private Text _valueLabel;
        [SerializeField]
        private Transform _container;
        [SerializeField]
        private LogWindowRightItemView _itemInstanceCache;

        public string KeyLabel
        {
            get
            {
                try
                {
                    return _keyLabel.text;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                    return null;
                }
            }
            set
            {
                try
                {
                    _keyLabel.text = value;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                }
            }
        }

        public string TypeLabel
        {
            get
            {
                try
                {
                    return _typeLabel.text;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                    return null;
                }
            }
            set
            {
                try
                {
                    _typeLabel.text = value;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                }
            }
        }

        public string ValueLabel
        {
            get
            {
                try
                {
                    return _valueLabel.text;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                    return null;
                }
            }
            set
            {
                try
                {
                    _valueLabel.text = value;
                }
                catch (Exception ex)
                {
                    if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                }
            }
        }

        public ILogWindowRightItemView CreateItem()
        {
            try
            {
                // Same pattern as the left panel. The clone keeps the template's texts and active
                // state, and its Id stays 0 until Set. Any failure returns null.
                var item = Instantiate(_itemInstanceCache);
                item.SetParent(_container);
                return item;
            }
            catch (Exception ex)
            {
                if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
                return null;
            }
        }

        public void Destroy()
        {
            DestroyObject(gameObject);
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Root of the log window. It holds both panels, creates path segments, and forwards the
    /// refresh button to OnRefresh subscribers.
    /// </summary>
    public class LogWindowView : MonoBehaviour
    {
        [SerializeField]
        private Button _closeButton;
        [SerializeField]
        private Button _refreshButton;

        [SerializeField]
        private Transform _pathButtonsContainer;
        [SerializeField]
        private LogWindowPartPathView _pathButtonInstanceCache;

        [SerializeField]
        private LogWindowLeftView _leftView;
        [SerializeField]
        private LogWindowRightView _rightView;

        private Action _onRefresh;

        private void Awake()
        {
            // Added once in Awake and never removed, unlike the refresh listener, which follows
            // enable and disable.
            _closeButton.onClick.AddListener(OnCloseBtnHandler);
        }

        protected void OnEnable()
        {
            try
            {
                _refreshButton.onClick.AddListener(OnRefreshHandler);
            }
            catch (Exception ex)
            {
                if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
            }
        }

        protected void OnDisable()
        {
            try
            {
                _refreshButton.onClick.RemoveListener(OnRefreshHandler);
            }
            catch (Exception ex)
            {
                if (Constants.Defines.SANDBOX) MVC.Log.Exception(Channel.Log, ex);
            }
        }

        /// <summary>
        /// Routes the close button to the static LogWindowActivator.HideLogWindow.
        /// </summary>
        public void OnCloseBtnHandler()
        {
            LogWindowActivator.HideLogWindow();
        }

        /// <summary>
        /// Exposes the serialized panels only through their interfaces.
        /// </summary>
        public ILogWindowLeftView LeftView { get { return _leftView; } }

        public ILogWindowRightView RightView { get { return _rightView; } }

        public ILogWindowPartPathView CreatePartPath()
        {
            // Unlike the panels' CreateItem, this has no try/catch: an exception, such as one from
            // an unassigned template, reaches the caller. The segment keeps its local layout under
            // the path container.
            var item = Instantiate(_pathButtonInstanceCache);
            item.SetParent(_pathButtonsContainer);
            return item;
        }

        private void OnRefreshHandler()
        {
            // Fires only while the window is enabled, because the button listener is removed in
            // OnDisable.
            if (_onRefresh != null)
                _onRefresh();
        }

        public event Action OnRefresh
        {
            add { _onRefresh += value; }
            remove { _onRefresh -= value; }
        }

        public void Destroy()
        {
            // OnRefresh subscribers are cleared at once, while the GameObject itself is removed
            // after the current frame.
            DestroyObject(gameObject);
            ReleaseEvents();
        }

        private void ReleaseEvents()
        {
            _onRefresh = null;
        }
    }
}
