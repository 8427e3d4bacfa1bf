/*
 * Small I2 localization helpers that share no state: they fill a placeholder after a translation
 * is made, switch the language by name, supply global parameter values, register a bundle manager
 * while enabled, and cycle through the languages on a timer.
 */
using UnityEngine;
using I2.Loc;

namespace I2.Loc
{
	public class CallbackNotification : MonoBehaviour
	{
		public void OnModifyLocalization()
		{
			// Empty text has nothing to substitute; otherwise the "{PLAYER_COLOR}" token is
			// replaced by the translation of the term "Color/Red".
			if (string.IsNullOrEmpty(Localize.MainTranslation)) return;

			string playerColorCode = LocalizationManager.GetTranslation ("Color/Red");
			Localize.MainTranslation = Localize.MainTranslation.Replace("{PLAYER_COLOR}", playerColorCode);
		}
	}
	
	public class Example_ChangeLanguage : MonoBehaviour
	{
		public void SetLanguage_English() { SetLanguage("English");  }
		public void SetLanguage_French()  { SetLanguage("French");   }
		public void SetLanguage_Spanish() { SetLanguage("Spanish");  }
		
		// Modify this to take a custom list of Languages
		public void SetLanguage( string LangName )
		{
			// An unknown name is ignored and the current language stays unchanged.
			if (LocalizationManager.HasLanguage(LangName))
				LocalizationManager.CurrentLanguage = LangName;
		}
	}
	
	// This example class shows how to create global parameters that are not in the Term's Main Text
	// This class can be filled with any method to return the value.
	public class GlobalParametersExample : RegisterGlobalParameters
	{
		//--[ Implements ]-------------------------
        public override string GetParameterValue(string ParamName)
		{
			// Only these two names get a value; any other name returns null.
			if (ParamName == "WINNER") 	    return "Dana";
			if (ParamName == "NUM PLAYERS") return 5.ToString();
			return null; 
		}
	}

	public class RegisterBundlesManager : MonoBehaviour, IResourceManager_Bundles
	{
		public void OnEnable ()
		{
			// The Contains check stops a component that is enabled again from being added twice,
			// and OnDisable takes it out.
			if (!ResourceManager.pInstance.mBundleManagers.Contains(this))
			{
				ResourceManager.pInstance.mBundleManagers.Add(this);
			}
		}

		public void OnDisable ()
		{
			ResourceManager.pInstance.mBundleManagers.Remove (this);
		}

		//--[ Implements ]-------------------------
		public virtual Object LoadFromBundle (string path, System.Type assetType)
		{
			return null;
		}
	}

	public class ToggleLanguage : MonoBehaviour {
		private void Start()
		{
			Invoke("test", 3f);
		}
		
		private void test()
		{
			var languages = LocalizationManager.GetAllLanguages();
			int langIndex = languages.IndexOf(LocalizationManager.CurrentLanguage);
			
			// A language that is not found (-1) restarts at the first one; otherwise it moves to
			// the next and wraps, so index 2 of 3 gives (2+1)%3 = 0.
			if (langIndex < 0)
				langIndex = 0;
			else
				langIndex = (langIndex+1)%languages.Count;
			LocalizationManager.CurrentLanguage = languages[langIndex];
			
			Invoke("test", 3f);
		}
	}
}
