/*
 * Setup clears Managers and refills it with each link instance that implements
 * IEarlyInitializeManager. Initialize and Process are empty, so the list changes only on Setup.
 */
using System.Collections.Generic;
using Context;
using DorbeRo.Managers;

namespace DorbeRo.Processors
{
	public sealed class EarlyInitializeManagersProcessor : IProcessor
	{
		public readonly List<IEarlyInitializeManager> Managers = new List<IEarlyInitializeManager>();

		public void Initialize()
		{
		}

		public void Setup(Link[] links)
		{
			Managers.Clear();

			foreach (var link in links)
			{
				var manager = link.Instance as IEarlyInitializeManager;
				if (manager != null)
					Managers.Add(manager);
			}
		}

		public void Process(Link[] links)
		{
		}
	}
}
