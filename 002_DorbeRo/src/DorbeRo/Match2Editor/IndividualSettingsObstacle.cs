using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DorbeRo.Match2Editor.Common;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Match2Editor
{
	/// <summary>
	/// Editor panel listing obstacle setting elements under _content; a toggle that is on marks an
	/// element as part of the level's settings.
	/// </summary>
	public class IndividualSettingsObstacle : MonoBehaviour
	{
		[SerializeField]
		private Transform _content;

		/// <summary>
		/// Only elements whose Toggle is on are collected; with none on, the list comes back empty,
		/// not null.
		/// </summary>
		public List<SettingsElements> GetSettings()
		{
			IndividualSettingsElement[] componentsInChildren = _content.GetComponentsInChildren<IndividualSettingsElement>();
			List<SettingsElements> list = new List<SettingsElements>();
			
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				Toggle component = componentsInChildren[i].GetComponent<Toggle>();
				if (component.isOn)
				{
					list.Add(componentsInChildren[i].GetSettings());
				}
			}
			
			return list;
		}

		/// <summary>
		/// Clears every element first, so settings missing from the list end up reset and switched
		/// off.
		/// </summary>
		public void SetSettings(List<SettingsElements> settings)
		{
			IndividualSettingsElement[] componentsInChild = _content.GetComponentsInChildren<IndividualSettingsElement>();
			List<IndividualSettingsElement> list = componentsInChild.ToList<IndividualSettingsElement>();
			
			for (int i = 0; i < list.Count; i++)
			{
				list[i].ResetSettings();
				Toggle component = list[i].GetComponent<Toggle>();
				component.isOn = false;
			}

			// Null or empty input leaves every element reset and toggled off.
			if (settings != null && settings.Count > 0)
			{
				var presenceElements = new List<SettingsElements>();
				
				for (int i = 0; i < list.Count; i++)
				{
					presenceElements.Add(list[i].GetSettings());
				}

				for (int i = 0; i < settings.Count; i++)
				{
					// Matching uses equality on both type and sub, so a short name does not
					// match a longer one that holds it.
					int num = presenceElements.FindIndex((SettingsElements x) => x.type.type == settings[i].type.type && x.type.sub == settings[i].type.sub);
					if (num >= 0)
					{
						// Find returns the first matching element only, so if two elements both
						// have the same names, the later one is never set.
						IndividualSettingsElement individualSettingsElement = list.Find((IndividualSettingsElement x) => x._typeElement.type == settings[i].type.type && x._typeElement.sub == settings[i].type.sub);
						if (individualSettingsElement != null)
						{
							Toggle component2 = individualSettingsElement.gameObject.GetComponent<Toggle>();
							component2.isOn = true;
							individualSettingsElement.SetSettings(settings[i]);
						}
					}
				}
			}
			else
			{
				for (int j = 0; j < list.Count; j++)
				{
					list[j].ResetSettings();
					Toggle component3 = list[j].GetComponent<Toggle>();
					component3.isOn = false;
				}
			}
		}
	}
}
