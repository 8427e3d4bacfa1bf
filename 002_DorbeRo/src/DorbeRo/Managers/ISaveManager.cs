/*
 * Saves a list of savable managers and loads saves back as a Type-keyed map.
 */
using System;
using System.Collections.Generic;

namespace DorbeRo.Managers
{
    public interface ISaveManager : IEarlyInitializeManager
    {
        void Save(List<ISavableManager> models);
        Dictionary<Type, object> Load();
    }
}
