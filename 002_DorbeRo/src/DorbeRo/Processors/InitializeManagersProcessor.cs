/*
 * Setup empties Managers, then adds each link instance that can be cast to IInitializeManager.
 * Initialize and Process do nothing, so only Setup changes the list.
 */
using System.Collections.Generic;
using Context;
using DorbeRo.Managers;

namespace DorbeRo.Processors
{
	public sealed class InitializeManagersProcessor : IProcessor
	{
		public readonly List<IInitializeManager> Managers = new List<IInitializeManager>();

		public void Initialize()
		{
		}

		public void Setup(Link[] links)
		{
			Managers.Clear();

			foreach (var link in links)
			{
				var manager = link.Instance as IInitializeManager;
				if (manager != null)
					Managers.Add(manager);
			}
		}

		public void Process(Link[] links)
		{
		}
	}
}
