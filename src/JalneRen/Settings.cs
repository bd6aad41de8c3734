/*
 * Keeps the user's preferences in one shared object persisted through SavedData under a fixed key.
 * Load swaps that object for one read from storage, falling back to defaults when nothing is
 * stored or parsing fails; Save and Reset write it back.
 */
using UnityEngine;
using System;
using JsonFx.Json;
using JalneRen;

namespace JalneRen
{
    public class Settings
    {
        private static Settings _instance;
        private static string _key = "Settings";

        // Settings that are saved
        public bool soundFxOn = true;
        public bool musicOn = true;
        public bool remindersOn = false;
        public bool vibrationOn = true;
        public QualityLevel qualityLevel = QualityLevel.High;
        public string language = string.Empty;
        public int currentTheme = 0;
        public string activeTheme = string.Empty;
        public bool randomizeTheme = false;

        public bool isVibrationAvailable = true;

        /// <summary>
        /// Created lazily with default values; nothing is read from storage until Load is called.
        /// </summary>
        public static Settings instance
        {
            get
            {
                if (_instance == null)
                    _instance = new Settings();
                return _instance;
            }
        }


        public Settings()
        {
        }

        /// <summary>
        /// Replaces the shared object instead of filling this one, so references taken before the
        /// call keep the old values.
        /// </summary>
        public void Load()
        {
            // load latest settings
            SavedData savedSettings = SavedData.Load(_key);
            if (savedSettings != null)
            {
                try
                {
                    _instance = JsonReader.Deserialize<Settings>(savedSettings.decryptedData);
                }
                catch (Exception e)
                {
                    Debug.Log(string.Empty + e);
                    _instance = new Settings();
                }
            }
            else
            {	// or create new ones
                _instance = new Settings();
            }
        }

        /// <summary>
        /// Saves this object, which is not the shared one if it was captured before Load or Reset.
        /// </summary>
        public void Save()
        {
            SavedData.Save(this, _key);
        }

        /// <summary>
        /// Stored settings are overwritten with defaults at once.
        /// </summary>
        public void Reset()
        {
            _instance = new Settings();
            _instance.Save();

        }
    }
}
