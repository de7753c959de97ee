/*
 * Wraps PlayerPrefs as typed static settings: booleans stored as 0/1 ints, level counters,
 * language, social service choice, per-key puzzle JSON, and a nine-colour palette kept as one JSON
 * string under the Colors key. The palette is cached in memory as nullable colours. Reading fills
 * the cache from storage on demand, while writing updates both the cache and storage. Level
 * properties choose between online and offline counters by whether the local social user is
 * authenticated, so signing in or out switches which progress values are read and written.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Renrevel.Locale;

namespace Renrevel
{
    public class Settings
    {
        public static class Colors
        {
            /// <summary>
            /// One slot per palette index 0 to 8; null means not yet loaded, which makes Get
            /// trigger a full fetch.
            /// </summary>
            private static Color?[] _cache = new Color?[9];

            public static Color Get(int n)
            {
                // A null slot reloads all nine entries, not just n; an n outside 0 to 8 throws on
                // the array access.
                if (_cache[n] == null)
                {
                    FetchColorPreferences();
                }

                return _cache[n].Value;
            }

            public static void Set(int n, Color color)
            {
                var json = PlayerPrefs.GetString("Colors", string.Empty);
                ColorPalette colorPalette;
                // Unreadable stored JSON is replaced by the default palette, which is then parsed
                // again.
                try
                {
                    colorPalette = JsonUtility.FromJson<ColorPalette>(json);
                }
                catch
                {
                    ResetColorPreferences();
                    json = PlayerPrefs.GetString("Colors", string.Empty);
                    colorPalette = JsonUtility.FromJson<ColorPalette>(json);
                }

                // Covers the case where nothing usable was parsed, such as no stored value yet, so
                // the write starts from the defaults.
                if (colorPalette == null)
                {
                    colorPalette = new ColorPalette()
                    {
                        Colors = new string[]
                        {
                            Constants.DEFAULT_COLORS[0],
                            Constants.DEFAULT_COLORS[1],
                            Constants.DEFAULT_COLORS[2],
                            Constants.DEFAULT_COLORS[3],
                            Constants.DEFAULT_COLORS[4],
                            Constants.DEFAULT_COLORS[5],
                            Constants.DEFAULT_COLORS[6],
                            Constants.DEFAULT_COLORS[7],
                            Constants.DEFAULT_COLORS[8],
                        }
                    };
                }

                // Only slot n of the cache changes; other slots keep whatever they held, loaded or
                // null.
                _cache[n] = color;
                // Stored as a hash followed by six hex digits, the form TryParseHtmlString reads
                // back in FetchColorPreferences.
                colorPalette.Colors[n] = "#" + ColorUtility.ToHtmlStringRGB(color);

                var serialized = JsonUtility.ToJson(colorPalette);
                PlayerPrefs.SetString("Colors", serialized);
            }

            public static void FetchColorPreferences()
            {
                var json = PlayerPrefs.GetString("Colors", string.Empty);
                ColorPalette colorPalette;
                // On a parse failure, ResetColorPreferences writes the defaults and refills the
                // cache itself. This loop then fills the cache again from the re-read defaults.
                try
                {
                    colorPalette = JsonUtility.FromJson<ColorPalette>(json);
                }
                catch
                {
                    ResetColorPreferences();
                    json = PlayerPrefs.GetString("Colors", string.Empty);
                    colorPalette = JsonUtility.FromJson<ColorPalette>(json);
                }

                for (int i = 0; i < _cache.Length; i++)
                {
                    Color color;
                    // Each slot falls back in turn: the stored colour, then the default string for
                    // that index, then gray if neither parses.
                    if (colorPalette != null && ColorUtility.TryParseHtmlString(colorPalette.Colors[i], out color))
                    {
                        _cache[i] = color;
                    }
                    else if (ColorUtility.TryParseHtmlString(Constants.DEFAULT_COLORS[i], out color))
                    {
                        _cache[i] = color;
                    }
                    else
                    {
                        _cache[i] = Color.gray;
                    }
                }

            }

            public static void ResetColorPreferences()
            {
                Logger.Log("RESETTING TO DEFAULT COLOR SCHEME");
                var colorPalette = new ColorPalette()
                {
                    Colors = new string[]
                    {
                        Constants.DEFAULT_COLORS[0],
                        Constants.DEFAULT_COLORS[1],
                        Constants.DEFAULT_COLORS[2],
                        Constants.DEFAULT_COLORS[3],
                        Constants.DEFAULT_COLORS[4],
                        Constants.DEFAULT_COLORS[5],
                        Constants.DEFAULT_COLORS[6],
                        Constants.DEFAULT_COLORS[7],
                        Constants.DEFAULT_COLORS[8],
                    }
                };
                var serialized = JsonUtility.ToJson(colorPalette);
                PlayerPrefs.SetString("Colors", serialized);
                // Reloads the cache so Get reflects the defaults without a further fetch.
                FetchColorPreferences();
            }
        }

        public static class Puzzle
        {
            public static string Get(string key)
            {
                // An absent key reads as an empty string.
                return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : string.Empty;
            }

            public static void Set(string key, string json)
            {
                // An empty string deletes an existing key. If the key is absent, the else branch
                // stores an empty string instead, so Get yields empty either way.
                if (json == string.Empty && PlayerPrefs.HasKey(key))
                {
                    PlayerPrefs.DeleteKey(key);
                }
                else
                {
                    PlayerPrefs.SetString(key, json);
                }
            }
        }

        /// <summary>
        /// GetString without a default returns an empty string when no service has been chosen yet;
        /// DailyPuzzle below reads the same way.
        /// </summary>
        public static string PreferedSocialService
        {
            get
            {
                return PlayerPrefs.GetString("CurrentSocialService");
            }
            set
            {
                PlayerPrefs.SetString("CurrentSocialService", value);
            }
        }
        public static string DailyPuzzle
        {
            get
            {
                return PlayerPrefs.GetString("DailyPuzzle");
            }
            set
            {
                PlayerPrefs.SetString("DailyPuzzle", value);
            }
        }
        /// <summary>
        /// Booleans are stored as ints, and only 1 reads as true, so any other stored number counts
        /// as off. Shape mode defaults to off, while the toggles below default to on.
        /// </summary>
        public static bool ShapeModeEnabled
        {
            get
            {
                return PlayerPrefs.GetInt("ShapeMode", 0) == 1;
            }
            set
            {
                PlayerPrefs.SetInt("ShapeMode", value ? 1 : 0);
            }
        }
        public static bool ValueInputModeEnabled
        {
            get
            {
                return PlayerPrefs.GetInt("ValueInputMode", 1) == 1;
            }
            set
            {
                PlayerPrefs.SetInt("ValueInputMode", value ? 1 : 0);
            }
        }
        public static int HelpCredits
        {
            get
            {
                // The clamp applies only on read: storing 20 still reads back 15, and −3 reads
                // back 0. With no key stored, the player has 15.
                return Mathf.Clamp(PlayerPrefs.GetInt("HelpCredits", 15), 0, 15);
            }
            set
            {
                PlayerPrefs.SetInt("HelpCredits", value);
            }
        }

        public static int CurrentLevel
        {
            get
            {
                // Authenticated users read the online counter and others the offline one; both
                // default to 0.
                return Social.localUser.authenticated ? CurrentOnlineLevel : CurrentOfflineLevel;
            }
            set
            {
                if (Social.localUser.authenticated)
                {
                    CurrentOnlineLevel = value;
                }
                else
                {
                    CurrentOfflineLevel = value;
                }
            }
        }
        public static int MaxLevel
        {
            get
            {
                // Same routing as CurrentLevel, over the MaxOnlineLevel and MaxOfflineLevel keys.
                return Social.localUser.authenticated ? MaxOnlineLevel : MaxOfflineLevel;
            }
            set
            {
                if (Social.localUser.authenticated)
                {
                    MaxOnlineLevel = value;
                }
                else
                {
                    MaxOfflineLevel = value;
                }
            }
        }

        public static int CurrentOfflineLevel
        {
            get
            {
                return PlayerPrefs.GetInt("CurrentOfflineLevel", 0);
            }
            set
            {
                PlayerPrefs.SetInt("CurrentOfflineLevel", value);
            }
        }
        public static int MaxOfflineLevel
        {
            get
            {
                return PlayerPrefs.GetInt("MaxOfflineLevel", 0);
            }
            set
            {
                PlayerPrefs.SetInt("MaxOfflineLevel", value);
            }
        }
        public static int CurrentOnlineLevel
        {
            get
            {
                return PlayerPrefs.GetInt("CurrentOnlineLevel", 0);
            }
            set
            {
                PlayerPrefs.SetInt("CurrentOnlineLevel", value);
            }
        }
        public static int MaxOnlineLevel
        {
            get
            {
                return PlayerPrefs.GetInt("MaxOnlineLevel", 0);
            }
            set
            {
                PlayerPrefs.SetInt("MaxOnlineLevel", value);
            }
        }
        public static bool SoundEffectsEnabled
        {
            get
            {
                return PlayerPrefs.GetInt("SoundFX", 1) == 1;
            }
            set
            {
                PlayerPrefs.SetInt("SoundFX", value ? 1 : 0);
            }
        }
        public static bool MusicEnabled
        {
            get
            {
                return PlayerPrefs.GetInt("Music", 1) == 1;
            }
            set
            {
                PlayerPrefs.SetInt("Music", value ? 1 : 0);
            }
        }
        public static bool ScreenRotationLockEnabled
        {
            get
            {
                return PlayerPrefs.GetInt("ScreenLock", 1) == 1;
            }
            set
            {
                PlayerPrefs.SetInt("ScreenLock", value ? 1 : 0);
            }
        }
        public static bool HighlightCellsEnabled
        {
            get
            {
                return PlayerPrefs.GetInt("HighlightCells", 1) == 1;
            }
            set
            {
                PlayerPrefs.SetInt("HighlightCells", value ? 1 : 0);
            }
        }

        public static string Language
        {
            get
            {
                // GetDefaultLanguage runs on every read, even when a value is stored, because it
                // is evaluated as the argument.
                return PlayerPrefs.GetString("Language", GetDefaultLanguage());
            }
            set
            {
                PlayerPrefs.SetString("Language", value);
            }
        }

        public static string GetDefaultLanguage()
        {
            // Maps the device language to a Locale.Language name. Plain Chinese is treated like
            // ChineseTraditional, and any unlisted language falls back to UK.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Spanish:
                    return Locale.Language.ES.ToString();
                case SystemLanguage.French:
                    return Locale.Language.FR.ToString();
                case SystemLanguage.Dutch:
                    return Locale.Language.NL.ToString();
                case SystemLanguage.Polish:
                    return Locale.Language.PL.ToString();
                case SystemLanguage.German:
                    return Locale.Language.DE.ToString();
                case SystemLanguage.Russian:
                    return Locale.Language.RU.ToString();
                case SystemLanguage.Portuguese:
                    return Locale.Language.PT.ToString();
                case SystemLanguage.Korean:
                    return Locale.Language.KO.ToString();
                case SystemLanguage.ChineseSimplified:
                    return Locale.Language.ZH_CN.ToString();
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseTraditional:
                    return Locale.Language.ZH_TW.ToString();
                default:
                    return Locale.Language.UK.ToString();
            }
        }
    }
}
