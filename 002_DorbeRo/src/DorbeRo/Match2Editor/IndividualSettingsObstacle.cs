/*
 * Reads and writes the set of enabled obstacle settings in an editor panel, where each
 * IndividualSettingsElement under _content carries its own Toggle. GetSettings returns the
 * settings of the toggled-on elements only. SetSettings first resets and unticks every element,
 * then ticks and fills the one matching each given setting by type and sub. Elements not named in
 * the list end up off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DorbeRo.Match2Editor.Common;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Match2Editor
{
	public class IndividualSettingsObstacle : MonoBehaviour
	{
		[SerializeField]
		private Transform _content;

		public List<SettingsElements> GetSettings()
		{
			// Finds elements at any depth under _content; by default inactive ones are left out.
			IndividualSettingsElement[] componentsInChildren = _content.GetComponentsInChildren<IndividualSettingsElement>();
			List<SettingsElements> settings = new List<SettingsElements>();
			
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				// Each element needs a Toggle on its own GameObject, and the result follows the
				// hierarchy order.
				Toggle toggle = componentsInChildren[i].GetComponent<Toggle>();
				if (toggle.isOn)
				{
					settings.Add(componentsInChildren[i].GetSettings());
				}
			}
			
			return settings;
		}

		public void SetSettings(List<SettingsElements> settings)
		{
			IndividualSettingsElement[] componentsInChild = _content.GetComponentsInChildren<IndividualSettingsElement>();
			List<IndividualSettingsElement> elements = componentsInChild.ToList<IndividualSettingsElement>();
			
			for (int i = 0; i < elements.Count; i++)
			{
				elements[i].ResetSettings();
				Toggle toggle = elements[i].GetComponent<Toggle>();
				toggle.isOn = false;
			}

			if (settings != null && settings.Count > 0)
			{
				// Built after the reset and index-aligned with elements; it is only used to test
				// whether a match exists.
				var presenceElements = new List<SettingsElements>();
				
				for (int i = 0; i < elements.Count; i++)
				{
					presenceElements.Add(elements[i].GetSettings());
				}

				for (int i = 0; i < settings.Count; i++)
				{
					// Matching uses equality on both type and sub, so a short name does not
					// match a longer one that holds it.
					int presenceIndex = presenceElements.FindIndex((SettingsElements x) => x.type.type == settings[i].type.type && x.type.sub == settings[i].type.sub);
					if (presenceIndex >= 0)
					{
						// Find returns the first matching element only, so if two elements both
						// have the same names, the later one is never set.
						IndividualSettingsElement individualSettingsElement = elements.Find((IndividualSettingsElement x) => x._typeElement.type == settings[i].type.type && x._typeElement.sub == settings[i].type.sub);
						if (individualSettingsElement != null)
						{
							Toggle toggle = individualSettingsElement.gameObject.GetComponent<Toggle>();
							toggle.isOn = true;
							individualSettingsElement.SetSettings(settings[i]);
						}
					}
				}
			}
			else
			{
				// A null or empty list leaves every element reset and unticked.
				for (int j = 0; j < elements.Count; j++)
				{
					elements[j].ResetSettings();
					Toggle toggle = elements[j].GetComponent<Toggle>();
					toggle.isOn = false;
				}
			}
		}
	}
}
