using System;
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

		public event Action<bool> COMPLETE
		{
			add { _completeListener.Add(value); }
			remove { _completeListener.Remove(value); }
		}

		public bool IsCompleted { get; private set; }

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
			if (IsCompleted)
				return;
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
