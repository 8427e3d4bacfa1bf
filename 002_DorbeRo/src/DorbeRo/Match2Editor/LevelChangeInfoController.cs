/*
 * Editor form for a level's change info: converts between a FileChangeData, holding a version
 * number and a date, and four text fields for version, month, day and year.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DorbeRo.Match2Editor
{
	public class LevelChangeInfoController : MonoBehaviour
	{
		[SerializeField]
		private InputField _version;

		[SerializeField]
		private InputField _MM;

		[SerializeField]
		private InputField _DD;

		[SerializeField]
		private InputField _YYYY;

		public FileChangeData GetLevelChangeData()
		{
			FileChangeData data = null;
			try
			{
				// Reads the displayed text; a non-numeric field or an impossible date such as
				// month 2, day 30 throws, which is logged, and null is returned.
				data = new FileChangeData(int.Parse(_version.textComponent.text),
											new DateTime(int.Parse(_YYYY.textComponent.text),
														 int.Parse(_MM.textComponent.text),
														 int.Parse(_DD.textComponent.text)));
			}
			catch (Exception ex)
			{
				Debug.LogWarning(ex);
			}

			return data;
		}

		public void SetLevelChangeData(FileChangeData data)
		{
			if (data == null)
			{
				return;
			}

			// Written without zero padding, so March 5 shows as "3" and "5"; null data leaves the
			// fields as they were.
			_version.text = data.Version.ToString();
			_MM.text = data.Date.Month.ToString();
			_DD.text = data.Date.Day.ToString();
			_YYYY.text = data.Date.Year.ToString();
		}
	}
}
