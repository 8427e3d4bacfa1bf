/*
 * Holds the prefab path dictionary to use for a given configuration type.
 */
using System.Collections.Generic;

namespace Match2.Unity
{
    public class PrefabPathProviderConfiguration
    {
        Dictionary<string, string> _prefabPaths;

        public PrefabPathProviderConfiguration(TypeConfig typeConfig)
        {
            Config(typeConfig);
        }

        void Config(TypeConfig typeConfig)
        {
            switch (typeConfig)
            {
                case TypeConfig.Default:

                    // Match2.Config.PrefabPaths is used when it is set. Otherwise a new
                    // PrefabPathLibrary is used. A TypeConfig other than Default matches no case,
                    // so PrefabPaths returns null.
                    if (Match2.Config.PrefabPaths == null)
                        _prefabPaths = new PrefabPathLibrary();
                    else
                        _prefabPaths = Match2.Config.PrefabPaths;

                    break;
            }
        }

        public Dictionary<string, string> PrefabPaths => _prefabPaths;
    }
}
