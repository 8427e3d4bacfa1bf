using System;
using System.Collections.Generic;
using System.Linq;

namespace TopScores
{
	/// <summary>
	/// A value that tells its listeners when it changes. Setting the value it already holds tells no
	/// one; RaiseOnChanged tells them anyway.
	/// </summary>
	public class Observable<T>
	{
		private T _value;

		public event Action<T> OnChangedEvent = value => { };

		public Observable()
		{
		}

		public Observable(T value)
		{
			_value = value;
		}

		public T Value
		{
			get { return _value; }
			set
			{
				if (EqualityComparer<T>.Default.Equals(_value, value))
					return;
				_value = value;
				RaiseOnChanged();
			}
		}

		public void RaiseOnChanged()
		{
			OnChangedEvent(_value);
		}
	}

	/// <summary>
	/// A collection that tells its listeners when it is replaced, or when RaiseOnChanged says its
	/// items changed.
	/// </summary>
	public class ObservableCollection<T>
	{
		private IEnumerable<T> _collection = Enumerable.Empty<T>();

		public event Action<IEnumerable<T>> OnChangedEvent = collection => { };

		public IEnumerable<T> Collection
		{
			get { return _collection; }
			set
			{
				_collection = (value ?? Enumerable.Empty<T>()).ToList();
				RaiseOnChanged();
			}
		}

		public void RaiseOnChanged()
		{
			OnChangedEvent(_collection);
		}
	}
}
