/*
 * Each Setup pass rebuilds Managers from scratch and keeps every link instance that implements
 * IEventManager. Initialize and Process do nothing.
 */
using System.Collections.Generic;
using DorbeRo.Managers;
using Context;

namespace DorbeRo.Processors
{
	public sealed class EventManagersProcessor : IProcessor
	{
		public readonly List<IEventManager> Managers = new List<IEventManager>();

		public void Initialize()
		{
		}

		public void Setup(Link[] links)
		{
			Managers.Clear();

			foreach (var link in links)
			{
				var manager = link.Instance as IEventManager;
				if (manager != null)
					Managers.Add(manager);
			}
		}

		public void Process(Link[] links)
		{
		}
	}
}
