// Stand-in for I2.Loc (I2 Localization): the Localize component (puts its term's translation into the text of its object), LocalizedString, global parameters and the bundle resource manager list.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
        /// <summary>The translation being applied, which OnModifyLocalization callbacks may change.</summary>
        public static string MainTranslation;

        [SerializeField] private string mTerm = string.Empty;

        public string Term
        {
            get => mTerm;
            set { mTerm = value; OnLocalize(); }
        }

        public void OnEnable()
        {
            LocalizationManager.OnLocalizeEvent += OnLocalize;
            OnLocalize();
        }

        public void OnDisable() => LocalizationManager.OnLocalizeEvent -= OnLocalize;

        /// <summary>Sets the translation (the term itself when there is none) on the first component of this object with a writable string "text".</summary>
        public void OnLocalize()
        {
            if (string.IsNullOrEmpty(mTerm)) return;
            MainTranslation = LocalizationManager.GetTranslation(mTerm) ?? mTerm;
            SendMessage("OnModifyLocalization", SendMessageOptions.DontRequireReceiver);
            foreach (var c in GetComponents<Component>())
            {
                if (c == this) continue;
                var p = c.GetType().GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
                if (p == null || p.PropertyType != typeof(string) || !p.CanWrite) continue;
                p.SetValue(c, MainTranslation);
                break;
            }
        }
    }

    /// <summary>A term kept in data; it converts to its translation.</summary>
    public struct LocalizedString
    {
        public string mTerm;

        public static implicit operator string(LocalizedString s) => s.ToString();
        public static implicit operator LocalizedString(string term) => new LocalizedString { mTerm = term };

        public override string ToString() => LocalizationManager.GetTranslation(mTerm) ?? mTerm;
    }

    /// <summary>A behaviour that answers values for {[PARAM]} parameters.</summary>
    public abstract class RegisterGlobalParameters : MonoBehaviour
    {
        public virtual string GetParameterValue(string ParamName) => null;
    }

    /// <summary>Keeps the bundle managers that register themselves.</summary>
    public class ResourceManager
    {
        private static ResourceManager _instance;
        public static ResourceManager pInstance => _instance ?? (_instance = new ResourceManager());

        /// <summary>The registered IResourceManager_Bundles (that interface is the game's own, so it is held as object here).</summary>
        public List<object> mBundleManagers = new List<object>();
    }
}
