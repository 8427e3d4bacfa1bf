/*
 * A string-to-int store shared by event managers, saved locally as a DTO and exchanged with the
 * server as a plain dictionary. Set raises OnChange; Reset and both apply methods replace the
 * contents without raising it.
 */
using System;
using System.Collections.Generic;
using DorbeRo.Managers;

namespace DorbeRo.Traveling.TreasureChest 
{
    public sealed class ServerDictionaryManager : IServerDictionaryManager
    {
        [Serializable]
        class ServerDictionarySaveDTO
        {
            public Dictionary<string, int> Dictionary { get; set; }
        }

        public event Action OnChange = () => { };

        readonly Dictionary<string, int> _dictionary = new Dictionary<string, int>();

        #region IServerDictionaryManager
        
        public int Get(string key, int defaultValue = -1)
        {
            // Absent keys yield the default, -1 unless the caller passes another.
            return _dictionary.ContainsKey(key) ? _dictionary[key] : defaultValue;
        }
        
        public void Set(string key, int value)
        {
            if (_dictionary.ContainsKey(key))
            {
                _dictionary[key] = value;
            }
            else
            {
                _dictionary.Add(key, value);
            }
            OnChange();
        }

        #endregion
        

        #region IManager

        public void Reset()
        {
            _dictionary.Clear();
        }

        public object GetSaveDTO()
        {
            // The DTO holds the live dictionary, not a copy, so later Set calls show through it.
            return new ServerDictionarySaveDTO() { Dictionary = _dictionary };
        }
        
        public void ApplySaveDTO(object save)
        {
            // Applying that same DTO back would clear the dictionary it copies from, so it is
            // skipped as already current.
            if (save is ServerDictionarySaveDTO own && ReferenceEquals(own.Dictionary, _dictionary))
            {
                return;
            }

            _dictionary.Clear();
            
            if (save is ServerDictionarySaveDTO dto)
            {
                foreach (KeyValuePair<string,int> pair in dto.Dictionary)
                {
                    _dictionary.Add(pair.Key, pair.Value);
                }
            }
            else
            {
                Reset();
            }
        }

        #endregion
        
        
        #region IServerSaveManager

        public object GetServerSaveDTO()
        {
            // A copy, so later changes do not alter a save already handed out.
            return new Dictionary<string, int>(_dictionary);
        }
        
        public void ApplyServerSaveDTO(object save, bool isRestore)
        {
            // Anything other than a Dictionary<string, int> leaves the contents unchanged.
            if (!(save is Dictionary<string, int> dictionary))
            {
                return;
            }

            _dictionary.Clear();

            foreach (KeyValuePair<string,int> pair in dictionary)
            {
                _dictionary.Add(pair.Key, pair.Value);
            }
        }

        #endregion
    }
}
