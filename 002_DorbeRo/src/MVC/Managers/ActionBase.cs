using System;
using System.Collections.Generic;
using Context;

namespace MVC.Managers
{
	/// <summary>
	/// An action the ActionManager runs: Do starts it and returns true when it is done at once;
	/// otherwise the action calls Complete itself later. Complete runs once.
	/// </summary>
	public abstract class ActionBase : IDisposable
	{
		private readonly OneListener<bool> _completeListener = new OneListener<bool>();
		private ActionManager _manager;
		private readonly Queue<ActionBase> _children = new Queue<ActionBase>();
		private bool _selfCompleted;

		public event Action<bool> COMPLETE
		{
			add { _completeListener.Add(value); }
			remove { _completeListener.Remove(value); }
		}

		public bool IsCompleted { get; private set; }

		public bool IsComplete
		{
			get { return IsCompleted; }
		}

		protected IContext Context { get; private set; }

		internal void Run(ActionManager manager, IContext context)
		{
			_manager = manager;
			Context = context;
			if (Do())
				Complete(true);
		}

		public virtual bool Do()
		{
			return true;
		}

		public void Complete(bool success = true)
		{
			if (IsCompleted || _selfCompleted)
				return;
			// Children added with AddAction run one after another once the action's own part is
			// done; the action completes when the last of them has.
			if (success && _children.Count > 0)
			{
				_selfCompleted = true;
				RunNextChild();
				return;
			}
			IsCompleted = true;
			if (success)
				SuccessCompleteHandler();
			else
				CancelCompleteHandler();
			if (_manager != null)
				_manager.RemoveAction(this);
			_completeListener.Invoke(success);
			_completeListener.RemoveAll();
		}

		/// <summary>
		/// Queues a child that runs after this action's own part and the children queued before it.
		/// </summary>
		public void AddAction(ActionBase child)
		{
			_children.Enqueue(child);
		}

		/// <summary>
		/// Runs an action at once, beside this one; this action does not wait for it.
		/// </summary>
		public void AddNewQueue(ActionBase action)
		{
			Context.Injector.Inject(action);
			action.Run(null, Context);
		}

		private void RunNextChild()
		{
			if (_children.Count == 0)
			{
				_selfCompleted = false;
				Complete(true);
				return;
			}
			var child = _children.Dequeue();
			child.COMPLETE += OnChildComplete;
			Context.Injector.Inject(child);
			child.Run(null, Context);
		}

		private void OnChildComplete(bool success)
		{
			if (success)
			{
				RunNextChild();
			}
			else
			{
				_children.Clear();
				_selfCompleted = false;
				Complete(false);
			}
		}

		protected virtual void SuccessCompleteHandler()
		{
		}

		protected virtual void CancelCompleteHandler()
		{
		}

		public virtual void Dispose()
		{
		}
	}
}
