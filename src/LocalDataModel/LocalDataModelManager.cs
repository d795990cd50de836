/*
 * Loads a bundled localization table and returns strings in the chosen language. LocalDataModelDb
 * keeps the table as a dictionary and copies it to and from two parallel lists that Unity can
 * serialize. LocalDataModelManager.LoadLocalData loads the table from Resources if none is
 * assigned, then picks the language from the system setting. GetLocalizationKey looks a key up and
 * reads that language's field, falling back to English.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

namespace LocalDataModel
{
    [Serializable]
    public class LocalLocalizationDM
    {
        public string es;
        public string en;
        public string de;
        public string fr;
        public string it;
        public string br;
    }

    public class LocalDataModelDb : MonoBehaviour, ISerializationCallbackReceiver
    {
        public Dictionary<string, LocalLocalizationDM> localizations;

        [HideInInspector]
        public List<string> _localizationKeys;

        [HideInInspector]
        public List<LocalLocalizationDM> _localizationValues;

        public void OnBeforeSerialize()
        {
            // The lists are rebuilt from the dictionary on every serialization. Keys are written
            // lowercased, so after a reload the dictionary holds only lowercase keys.
            _localizationKeys.Clear();
            _localizationValues.Clear();

            foreach (KeyValuePair<string, LocalLocalizationDM> kvp in localizations)
            {
                _localizationKeys.Add(kvp.Key.ToLower());
                _localizationValues.Add(kvp.Value);
            }
        }

        public void OnAfterDeserialize()
        {
            localizations = new Dictionary<string, LocalLocalizationDM>();

            // Pairs entries only up to the shorter list's length. A repeated key, including two
            // keys that differ only in case, makes Add throw ArgumentException.
            for (int index = 0; index != Mathf.Min(_localizationKeys.Count, _localizationValues.Count); index++)
            {
                localizations.Add(_localizationKeys[index], _localizationValues[index]);
            }
        }
    }

    public class LocalDataModelManager : Singleton<LocalDataModelManager>
    {
        public LocalDataModelDb db;

        /// <summary>
        /// Stays Unknown until SetLanguage runs; GetLocalizationKey then matches no language case
        /// and falls back to English.
        /// </summary>
        private SystemLanguage currentLanguage = SystemLanguage.Unknown;
        private SystemLanguage DefaultLanguage = SystemLanguage.English;

        void Awake()
        {
        }

        void SetLanguage()
        {
            var lang = Application.systemLanguage;
            this.SetLanguage(lang);
        }

        /// <summary>
        /// Only six languages are kept, and any other is replaced by English; for example Japanese
        /// becomes English. Portuguese reads the br field.
        /// </summary>
        public void SetLanguage(SystemLanguage lang)
        {
            if (
                lang == SystemLanguage.English ||
                lang == SystemLanguage.Spanish ||
                lang == SystemLanguage.German ||
                lang == SystemLanguage.French ||
                lang == SystemLanguage.Italian ||
                lang == SystemLanguage.Portuguese
            )
            {
                this.currentLanguage = lang;
                return;
            }

            this.currentLanguage = this.DefaultLanguage;
        }

        /// <summary>
        /// Loads only when no db is assigned, yielding each frame until the request is done. If the
        /// asset is not a LocalDataModelDb, the as cast leaves db null. The system language is
        /// applied afterwards, replacing any language set earlier.
        /// </summary>
        public IEnumerator LoadLocalData()
        {
            if (db == null)
            {
                var result = Resources.LoadAsync<LocalDataModelDb>("LocalDataModel/LocalDataModel");
                while (!result.isDone)
                {
                    yield return 0;
                }

                db = result.asset as LocalDataModelDb;
            }

            this.SetLanguage();
        }

        /// <summary>
        /// Gets the localization key.
        /// </summary>
        /// <returns>The localization key.</returns>
        /// <param name="key">Key.</param>
        public string GetLocalizationKey(string key)
        {
            // A missing or empty table returns the key itself, while an unknown key in a loaded
            // table returns an empty string.
            if (db == null || db.localizations == null || db.localizations.Count == 0)
            {
                Log.Warning(this, "Unable to fetch localization... localizations db is empty");
                return key;
            }

            var locModel = db.localizations.TryGetValue(key);

            if (locModel == null)
            {
                return string.Empty;
            }

            string currentLocalization = string.Empty;

            switch (this.currentLanguage)
            {
                case SystemLanguage.English:
                    currentLocalization = locModel.en;
                    break;
                case SystemLanguage.Spanish:
                    currentLocalization = locModel.es;
                    break;
                case SystemLanguage.French:
                    currentLocalization = locModel.fr;
                    break;
                case SystemLanguage.Italian:
                    currentLocalization = locModel.it;
                    break;
                case SystemLanguage.German:
                    currentLocalization = locModel.de;
                    break;
                case SystemLanguage.Portuguese:
                    currentLocalization = locModel.br;
                    break;
            }

            // An empty translation falls back to English, which can itself be null or empty.
            if (string.IsNullOrEmpty(currentLocalization))
                currentLocalization = locModel.en;

            return currentLocalization;
        }
    }
}
