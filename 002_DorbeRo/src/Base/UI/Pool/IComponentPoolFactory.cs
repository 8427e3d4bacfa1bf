/*
 * Pools Unity components under a Content transform. Get takes a component, optionally at a sibling
 * index, and Release returns it. Bulk release and Dispose are also offered.
 */
using UnityEngine;

namespace Base.UI.Pool
{
	public interface IComponentPoolFactory
	{
		Transform Content { get; }

		int CountInstances { get; }

		T Get<T>() where T : Component;

		T Get<T>(int sublingIndex) where T : Component;

		void Release<T>(T component) where T : Component;

		void ReleaseAllInstances();

		void Dispose();
	}
}
