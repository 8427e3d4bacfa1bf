/*
 * Setup collects every link instance that implements ISavableManager. When the application quits,
 * these managers go to the save manager as one list. Dispose unsubscribes from quit and empties
 * the collection.
 */
using System.Collections.Generic;
using Injection;
using Context;
using DorbeRo.Managers;
using MVC.Applications;

namespace DorbeRo.Processors
{
	public sealed class SerializableProcessorManager : IProcessor
	{
		[Inject] private IApplication _application;
		[Inject] private ISaveManager _saveManager;

		public readonly List<ISavableManager> SerializableManagers = new List<ISavableManager>();

		public void Initialize()
		{
			// Initialize runs on every processing pass: subscribe once.
			_application.QUIT -= OnQuit;
			_application.QUIT += OnQuit;
		}

		private void OnQuit()
		{
			SyncSave();
		}
		
		/// <summary>
		/// Builds a fresh list that skips null entries, so the save manager gets its own list,
		/// separate from SerializableManagers.
		/// </summary>
		public void SyncSave ()
		{
			var dtoList = new List<ISavableManager>();

			foreach (var manager in SerializableManagers)
			{
				SaveModel(dtoList, manager);
			}

			_saveManager.Save(dtoList);
		}

		void SaveModel (List<ISavableManager> modelsList, ISavableManager model)
		{
			if (model == null)
				return;
			
			modelsList.Add(model);
		}

		public void Dispose()
		{
			_application.QUIT -= OnQuit;
			SerializableManagers.Clear();
		}

		public void Setup(Link[] links)
		{
			SerializableManagers.Clear();

			foreach (var link in links)
			{
				var manager = link.Instance as ISavableManager;
				if (manager != null)
					SerializableManagers.Add(manager);
			}
		}

		public void Process(Link[] links)
		{
		}
	}
}
