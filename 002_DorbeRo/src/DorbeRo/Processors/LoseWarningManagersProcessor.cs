/*
 * Setup clears LoseWarningManagers and refills it with each link instance that implements
 * ILoseWarningManager, so earlier passes are not kept. Initialize and Process are empty.
 */
using System.Collections.Generic;
using Context;
using DorbeRo.Managers;

namespace DorbeRo.Processors
{
	public sealed class LoseWarningManagersProcessor : IProcessor
	{
		public readonly List<ILoseWarningManager> LoseWarningManagers = new List<ILoseWarningManager>();

		public void Initialize()
		{
		}

		public void Setup(Link[] links)
		{
			LoseWarningManagers.Clear();

			foreach (var link in links)
			{
				ILoseWarningManager manager = link.Instance as ILoseWarningManager;
				if (manager != null)
					LoseWarningManagers.Add(manager);
			}
		}

		public void Process(Link[] links)
		{
		}
	}
}
