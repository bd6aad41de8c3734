/*
 * Loads every theme from a JSON text resource into a static dictionary keyed by theme id plus a
 * static list of the ids, and keeps the active theme's values in its own public fields for other
 * code to read. Init must run once before any switch, since it fills both collections and ends by
 * applying the active theme. SwitchToTheme saves the id, copies the Light theme and then the
 * chosen one into the fields, and raises ThemeSwitched so listeners redraw. The instance property
 * creates the component on first read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ThemeManager : MonoBehaviour
{
    public delegate void ThemeManagerEventHandler();
    /// <summary>
    /// Raised after a switch, by RefreshTheme and by inspector edits; it is null while nobody
    /// subscribes, so every raise checks for null first.
    /// </summary>
    public event ThemeManagerEventHandler ThemeSwitched;

    private static ThemeManager _instance;

    //
    // THEME CONFIG
    //
    [Header("GAME")]
    public Color backgroundColor;
    public Color scoreColor;
    public Color borderColor;
    public Color ballColor;
    public Color throwLineColor;
    public Color throwLineBallColor;
    public Color effectColor;
    public Color floaterColor1;
    public Color floaterColor2;
    public Color crossColor;
    /// <summary>
    /// Capacity 7 only presizes the list. After copying a theme with a non-null peg list, this
    /// holds all of that theme's colors if it has 7 or more, otherwise exactly 7 red entries.
    /// </summary>
    public List<Color> pegColors = new List<Color>(7);
    public Color pegTextColor;

    public float trailSpeed;
    public int trailSteps;
    public TrailTypes trailType;
    /// <summary>
    /// For Smooth themes with more than one step, this holds the already expanded gradient, so the
    /// trail getters index it directly without blending.
    /// </summary>
    public List<Color> trailColors = new List<Color>();

    [Header("GUI")]
    public Color textColor;
    public Color headerColor;
    public Color progressColor;
    public Color logoColor;
    public Color buttonColor;
    public Color buttonTextColor;
    public Color buttonSecondChanceProgressColor;
    public Color tapToStartColor;
    public Color gameOverHightLightColor;
    public Color menuColor;
    public Color dialogColor;
    public Color dialogBorderColor;
    public Color dialogTextColor;
    public Color tutorialHighlightColor;
    public Color tutorialBackgroundColor;
    public Color selectionColor;
    public Color progressBackColor;
    public Color progressFillColor;
    public Color unlockEffectColor;

    public List<Color> previewColors = new List<Color>();

    /// <summary>
    /// Private, so other code cannot construct it with new; Unity still builds it through
    /// AddComponent in instance.
    /// </summary>
    private ThemeManager()
    {
    }

    /// <summary>
    /// Builds a Theme from explicit values and registers it the same way Init does, storing the
    /// lists by reference. A duplicate id makes Dictionary.Add throw after the id was already
    /// appended to _themeIds.
    /// </summary>
    private void AddTheme(string themeId, Color backgroundColor, Color scoreColor, Color borderColor, Color ballColor, Color throwLineColor, Color throwLineBallColor, Color effectColor, Color floaterColor1, Color floaterColor2, Color crossColor, List<Color> pegColors, Color pegTextColor, List<Color> trailColors, float trailSpeed, int trailSteps, TrailTypes trailType, Color textColor, Color headerColor, Color progressColor, Color logoColor, Color buttonColor, Color buttonTextColor, Color buttonSecondChanceProgressColor, Color tapToStartColor, Color gameOverHightLightColor, Color menuColor, Color dialogColor, Color dialogBorderColor, Color dialogTextColor, Color tutorialHighlightColor, Color tutorialBackgroundColor, Color selectionColor, Color progressBackColor, Color progressFillColor, Color unlockEffectColor, List<Color> previewColors)
    {
        var newTheme = new Theme();

        newTheme.backgroundColor = backgroundColor;
        newTheme.scoreColor = scoreColor;
        newTheme.borderColor = borderColor;
        newTheme.ballColor = ballColor;
        newTheme.throwLineColor = throwLineColor;
        newTheme.throwLineBallColor = throwLineBallColor;
        newTheme.effectColor = effectColor;
        newTheme.floaterColor1 = floaterColor1;
        newTheme.floaterColor2 = floaterColor2;
        newTheme.crossColor = crossColor;
        newTheme.pegColors = pegColors;
        newTheme.pegTextColor = pegTextColor;
        newTheme.trailColors = trailColors;
        newTheme.trailSpeed = trailSpeed;
        newTheme.trailSteps = trailSteps;
        newTheme.trailType = trailType;
        newTheme.textColor = textColor;
        newTheme.headerColor = headerColor;
        newTheme.progressColor = progressColor;
        newTheme.logoColor = logoColor;
        newTheme.buttonColor = buttonColor;
        newTheme.buttonTextColor = buttonTextColor;
        newTheme.buttonSecondChanceProgressColor = buttonSecondChanceProgressColor;
        newTheme.tapToStartColor = tapToStartColor;
        newTheme.gameOverHightLightColor = gameOverHightLightColor;
        newTheme.menuColor = menuColor;
        newTheme.dialogColor = dialogColor;
        newTheme.dialogBorderColor = dialogBorderColor;
        newTheme.dialogTextColor = dialogTextColor;
        newTheme.tutorialHighlightColor = tutorialHighlightColor;
        newTheme.tutorialBackgroundColor = tutorialBackgroundColor;
        newTheme.selectionColor = selectionColor;
        newTheme.progressBackColor = progressBackColor;
        newTheme.progressFillColor = progressFillColor;
        newTheme.unlockEffectColor = unlockEffectColor;
        newTheme.previewColors = previewColors;

        _themeIds.Add(themeId);
        _themes.Add(themeId, newTheme);
    }

    public void Init()
    {
        // If the resource is missing, jsonFile is null and reading its text throws before any
        // theme is added.
        var jsonFile = (TextAsset)Resources.Load("Data/ThemeColors", typeof(TextAsset));

        Dictionary<string, object> data = MiniJsonExtensions.dictionaryFromJson(jsonFile.text);
        // The data needs a top-level Themes object mapping each theme id to an object of settings;
        // without that key, the Dictionary indexer throws KeyNotFoundException.
        Dictionary<string, object> themesDict = (Dictionary<string, object>)data["Themes"];
        foreach (KeyValuePair<string, object> themePair in themesDict)
        {
            string themeId = themePair.Key;
            // The non-generic IDictionary indexer of a Dictionary returns null for a missing key
            // rather than throwing, and the helpers rely on that null to fall back to defaults.
            // Each value must be a JSON string, such as "trailSteps": "3", because the helpers
            // cast to string.
            IDictionary itemDict = (IDictionary)themePair.Value;

            // Each missing color key falls back to the hex default beside it, so a theme only
            // lists the colors it changes.
            Color backgroundColor = GetColorFromDict(itemDict, "backgroundColor", "#fafafa");
            Color scoreColor = GetColorFromDict(itemDict, "scoreColor", "#ededed");
            Color borderColor = GetColorFromDict(itemDict, "borderColor", "#202020");
            Color ballColor = GetColorFromDict(itemDict, "ballColor", "#202020");
            Color throwLineColor = GetColorFromDict(itemDict, "throwLineColor", "#202020");
            Color throwLineBallColor = GetColorFromDict(itemDict, "throwLineBallColor", "#00000040");
            Color effectColor = GetColorFromDict(itemDict, "effectColor", "#202020");
            Color floaterColor1 = GetColorFromDict(itemDict, "floaterColor1", "#d92e3b");
            Color floaterColor2 = GetColorFromDict(itemDict, "floaterColor2", "#ff7a03");
            Color crossColor = GetColorFromDict(itemDict, "crossColor", "#ff4242");
            // Peg, trail and preview lists have no default; a missing key gives an empty list.
            List<Color> pegColors = GetColorListFromDict(itemDict, "pegColors");
            Color pegTextColor = GetColorFromDict(itemDict, "pegTextColor", "000000A6");

            //
            // trail
            //
            List<Color> trailColors = GetColorListFromDict(itemDict, "trailColors");
            float trailSpeed = GetFloatFromDict(itemDict, "trailSpeed", 1.0f);
            int trailSteps = GetIntFromDict(itemDict, "trailSteps", 1);
            TrailTypes trailType = GetTrailTypeFromDict(itemDict, "trailType", TrailTypes.Smooth);

            Color textColor = GetColorFromDict(itemDict, "textColor", "#ffffff");
            Color headerColor = GetColorFromDict(itemDict, "headerColor", "#3aabf2");
            Color progressColor = GetColorFromDict(itemDict, "progressColor", "#999999");
            Color logoColor = GetColorFromDict(itemDict, "logoColor", "#ffffff");
            Color buttonColor = GetColorFromDict(itemDict, "buttonColor", "#3aabf2");
            Color buttonTextColor = GetColorFromDict(itemDict, "buttonTextColor", "#ffffff");
            Color buttonSecondChanceProgressColor = GetColorFromDict(itemDict, "buttonSecondChanceProgressColor", "#ffffff80");
            Color tapToStartColor = GetColorFromDict(itemDict, "tapToStartColor", "#202020");
            Color gameOverHightLightColor = GetColorFromDict(itemDict, "gameOverHightLightColor", "#e4464c");
            Color menuColor = GetColorFromDict(itemDict, "menuColor", "#00000080");
            Color dialogColor = GetColorFromDict(itemDict, "dialogColor", "#333333");
            Color dialogBorderColor = GetColorFromDict(itemDict, "dialogBorderColor", "#ffffff");
            Color dialogTextColor = GetColorFromDict(itemDict, "dialogTextColor", "#ffffff");
            Color tutorialHighlightColor = GetColorFromDict(itemDict, "tutorialHighlightColor", "#febf28");
            Color tutorialBackgroundColor = GetColorFromDict(itemDict, "tutorialBackgroundColor", "#000000A6");
            Color selectionColor = GetColorFromDict(itemDict, "selectionColor", "#febf28");
            Color progressBackColor = GetColorFromDict(itemDict, "progressBackColor", "#00000019");
            Color progressFillColor = GetColorFromDict(itemDict, "progressFillColor", "#3aabf2");
            Color unlockEffectColor = GetColorFromDict(itemDict, "unlockEffectColor", "#ffffff");

            List<Color> previewColors = GetColorListFromDict(itemDict, "previewColors");

            // For each color in trailColors add linear mix between 2 colors in list
            if (trailSteps > 1 && trailType == TrailTypes.Smooth)
            {
                var newTrailColors = new List<Color>();
                // Worked case: keys A and B with trailSteps 3 give step 1/3. A to B yields A, 1/3,
                // 2/3; B wraps to A, yielding B, 1/3, 2/3; six colors in all. j stays below
                // trailSteps, so each key appears once and the last blend leads back to the first
                // key. An empty key list stays empty.
                var step = 1.0f / trailSteps;
                for (int i = 0; i < trailColors.Count; ++i)
                {
                    var fromColor = trailColors[i];
                    var toColor = trailColors[(i + 1) % trailColors.Count];
                    for (int j = 0; j < trailSteps; ++j)
                    {
                        var newColor = Color.Lerp(fromColor, toColor, j * step);
                        newTrailColors.Add(newColor);
                    }
                }
                trailColors = newTrailColors;
            }

            // The parsed list is never null, so this runs whenever the count isn't exactly four.
            // For example, three listed colors are all dropped and replaced by a fixed hex and the
            // dialog, button and dialog text colors.
            if (previewColors == null || (previewColors.Count != 4))
            {
                previewColors.Clear();
                previewColors.Add(NMMath.HexToColor("#00000020"));
                previewColors.Add(dialogColor);
                previewColors.Add(buttonColor);
                previewColors.Add(dialogTextColor);
            }

            // The Theme takes the parsed lists by reference; CopyThemeColors later copies
            // elements, so ThemeManager's own lists never alias a stored theme's.
            var theme = new Theme();

            theme.backgroundColor = backgroundColor;
            theme.scoreColor = scoreColor;
            theme.borderColor = borderColor;
            theme.ballColor = ballColor;
            theme.throwLineColor = throwLineColor;
            theme.throwLineBallColor = throwLineBallColor;
            theme.effectColor = effectColor;
            theme.floaterColor1 = floaterColor1;
            theme.floaterColor2 = floaterColor2;
            theme.crossColor = crossColor;
            theme.pegColors = pegColors;
            theme.pegTextColor = pegTextColor;
            theme.trailColors = trailColors;
            theme.trailSpeed = trailSpeed;
            theme.trailSteps = trailSteps;
            theme.trailType = trailType;
            theme.textColor = textColor;
            theme.headerColor = headerColor;
            theme.progressColor = progressColor;
            theme.logoColor = logoColor;
            theme.buttonColor = buttonColor;
            theme.buttonTextColor = buttonTextColor;
            theme.buttonSecondChanceProgressColor = buttonSecondChanceProgressColor;
            theme.tapToStartColor = tapToStartColor;
            theme.gameOverHightLightColor = gameOverHightLightColor;
            theme.menuColor = menuColor;
            theme.dialogColor = dialogColor;
            theme.dialogBorderColor = dialogBorderColor;
            theme.dialogTextColor = dialogTextColor;
            theme.tutorialHighlightColor = tutorialHighlightColor;
            theme.tutorialBackgroundColor = tutorialBackgroundColor;
            theme.selectionColor = selectionColor;
            theme.progressBackColor = progressBackColor;
            theme.progressFillColor = progressFillColor;
            theme.unlockEffectColor = unlockEffectColor;
            theme.previewColors = previewColors;

            // Both collections are static, so a second Init re-adds the same ids and
            // Dictionary.Add throws; Init runs once per process.
            _themeIds.Add(themeId);
            _themes.Add(themeId, theme);
        }

        // All needed values now sit in Theme objects, so the text asset is released.
        Resources.UnloadAsset(jsonFile);

        // force is true because Settings may already name this theme, and without it SwitchToTheme
        // would return before copying any colors at startup.
        _instance.SwitchToTheme(ThemeData.instance.GetActiveTheme(), true);
    }

    /// <summary>
    /// A value present but not an integer string makes int.Parse throw FormatException rather than
    /// use the default.
    /// </summary>
    int GetIntFromDict(IDictionary itemDict, string key, int defaultValue = 0)
    {
        string valueStr = (string)itemDict[key];
        if (valueStr != null)
        {
            return int.Parse(valueStr);
        }
        return defaultValue;
    }

    float GetFloatFromDict(IDictionary itemDict, string key, float defaultValue = 4.0f)
    {
        string valueStr = (string)itemDict[key];
        if (valueStr != null)
        {
            // The data writes decimals with a dot, whatever the device locale.
            return float.Parse(valueStr, System.Globalization.CultureInfo.InvariantCulture);
        }
        return defaultValue;
    }

    /// <summary>
    /// A missing key converts the default instead; for example, no borderColor key yields the
    /// #202020 Init passes in.
    /// </summary>
    Color GetColorFromDict(IDictionary itemDict, string key, string defaultValue = "#000000")
    {
        string colorStr = (string)itemDict[key];
        if (colorStr != null)
        {
            return NMMath.HexToColor(colorStr);
        }
        return NMMath.HexToColor(defaultValue);
    }

    /// <summary>
    /// Splits on commas and trims each part, so "#ff0000, #00ff00" gives two colors; a missing key
    /// gives an empty list, never null.
    /// </summary>
    List<Color> GetColorListFromDict(IDictionary itemDict, string key)
    {
        string colorListStr = (string)itemDict[key];
        List<Color> colors = new List<Color>();
        if (colorListStr != null)
        {
            var colorHexes = colorListStr.Split(',');
            foreach (var colorHex in colorHexes)
            {
                colors.Add(NMMath.HexToColor(colorHex.Trim()));
            }
        }
        return colors;
    }

    /// <summary>
    /// Stored as an integer string: "0" maps to Smooth and any other integer, such as "1" or "2",
    /// to Cycle; a non-number throws.
    /// </summary>
    TrailTypes GetTrailTypeFromDict(IDictionary itemDict, string key, TrailTypes defaultValue)
    {
        string trailTypeStr = (string)itemDict[key];
        if (trailTypeStr != null)
        {
            if (int.Parse(trailTypeStr) == 0)
                return TrailTypes.Smooth;
            else
                return TrailTypes.Cycle;
        }
        return defaultValue;
    }

    /// <summary>
    /// Raises the event without changing any field, so listeners redraw with current values.
    /// </summary>
    public void RefreshTheme()
    {
        if (ThemeSwitched != null)
        {
            ThemeSwitched();
        }
    }

    /// <summary>
    /// Copies list elements rather than references, so later changes to these lists never reach the
    /// stored Theme. A null peg or trail list leaves the current list as it was.
    /// </summary>
    public void CopyThemeColors(Theme theme)
    {
        backgroundColor = theme.backgroundColor;
        scoreColor = theme.scoreColor;
        borderColor = theme.borderColor;
        ballColor = theme.ballColor;
        throwLineColor = theme.throwLineColor;
        throwLineBallColor = theme.throwLineBallColor;
        effectColor = theme.effectColor;
        floaterColor1 = theme.floaterColor1;
        floaterColor2 = theme.floaterColor2;
        crossColor = theme.crossColor;
        if (theme.pegColors != null)
        {
            pegColors.Clear();
            // A theme with fewer than seven peg colors, say five, gets seven red placeholders and
            // the five are dropped; seven or more are copied as they are.
            if (theme.pegColors.Count > 6)
            {
                foreach (var pegColor in theme.pegColors)
                {
                    pegColors.Add(pegColor);
                }
            }
            else
            {
                for(int i = 0; i < 7; ++i)
                {
                    pegColors.Add(Color.red);
                }
            }
        }
        pegTextColor = theme.pegTextColor;
        if (theme.trailColors != null)
        {
            trailColors.Clear();
            // An empty trail list becomes one red entry, so GetTrailColorCycle's modulo never sees
            // a count of zero after a switch.
            if (theme.trailColors.Count > 0)
            {
                foreach (var trailColor in theme.trailColors)
                {
                    trailColors.Add(trailColor);
                }
            }
            else
            {
                trailColors.Add(Color.red);
            }
        }
        trailSpeed = theme.trailSpeed;
        trailType = theme.trailType;
        textColor = theme.textColor;
        headerColor = theme.headerColor;
        progressColor = theme.progressColor;
        logoColor = theme.logoColor;
        buttonColor = theme.buttonColor;
        buttonTextColor = theme.buttonTextColor;
        buttonSecondChanceProgressColor = theme.buttonSecondChanceProgressColor;
        tapToStartColor = theme.tapToStartColor;
        gameOverHightLightColor = theme.gameOverHightLightColor;
        menuColor = theme.menuColor;
        dialogColor = theme.dialogColor;
        dialogBorderColor = theme.dialogBorderColor;
        dialogTextColor = theme.dialogTextColor;
        tutorialHighlightColor = theme.tutorialHighlightColor;
        tutorialBackgroundColor = theme.tutorialBackgroundColor;
        selectionColor = theme.selectionColor;
        progressBackColor = theme.progressBackColor;
        progressFillColor = theme.progressFillColor;
        unlockEffectColor = theme.unlockEffectColor;

        previewColors.Clear();
        // Themes from Init always carry exactly four preview colors, so this copy yields four.
        foreach (var previewColor in theme.previewColors)
        {
            previewColors.Add(previewColor);
        }
    }

    public void SwitchToTheme(string themeId, bool force = false)
    {
        if (themeId.Equals(JalneRen.Settings.instance.activeTheme) && !force)
        {
            return;
        }

        // The setting is saved before the lookup, so an unknown id is stored as active while no
        // colors change and no event fires.
        JalneRen.Settings.instance.activeTheme = themeId;
        JalneRen.Settings.instance.Save();

        if (!_themes.ContainsKey(themeId))
        {
            return;
        }

        // Light is applied first as a base and the chosen theme over it; only fields the chosen
        // theme skips, such as a null peg or trail list, keep Light's values.
        if (_themes.ContainsKey("Light"))
        {
            this.CopyThemeColors(_themes["Light"]);
        }

        var newTheme = _themes[themeId];

        if (newTheme != null)
        {
            this.CopyThemeColors(newTheme);
        }

        if (ThemeSwitched != null)
        {
            ThemeSwitched();
        }
    }

    /// <summary>
    /// Unity calls this in the editor when an inspector value changes, so inspector edits show
    /// live; the _instance check skips it before the singleton exists.
    /// </summary>
    void OnValidate()
    {
        if (_instance != null && ThemeSwitched != null)
            ThemeSwitched();
    }

    /// <summary>
    /// Red on an empty list. Otherwise p is wrapped with RXMath.Mod by 1, scaled by the count and
    /// truncated; a wrapped 0.5 with six colors picks index 3.
    /// </summary>
    public Color GetTrailColorSmooth(float p)
    {
        if (trailColors.Count <= 0)
        {
            return Color.red;
        }
        int index = (int)(RXMath.Mod(p, 1.0f) * trailColors.Count);
        return trailColors[index];
    }

    /// <summary>
    /// Steps through colors by index, so p of 7 with six colors gives index 1.
    /// </summary>
    public Color GetTrailColorCycle(int p)
    {
        return trailColors[p % trailColors.Count];
    }

    public Color GetPreviewColor(int p)
    {
        if (previewColors == null || p >= previewColors.Count)
        {
            return Color.red;
        }
        return previewColors[p];
    }

    //
    // STATIC
    //
    static List<string> _themeIds = new List<string>();
    /// <summary>
    /// Ids in the order Init registered them; it is the same static list each time, so callers see
    /// later additions.
    /// </summary>
    public static List<string> themeIds
    {
        get { return _themeIds; }
    }
    public int nrOfThemes
    {
        get { return _themes.Keys.Count; }
    }

    public Theme GetTheme(string themeId)
    {
        if (_themes.ContainsKey(themeId)) return _themes[themeId];
        return null;
    }

    static Dictionary<string, Theme> _themes = new Dictionary<string, Theme>();
    public static ThemeManager instance
    {
        // A destroyed component compares equal to null in Unity, so after destruction the next
        // read builds a fresh GameObject and component.
        get
        {
            if (_instance == null)
            {
                var go = new GameObject();
                go.name = "ThemeManager";
                _instance = go.AddComponent<ThemeManager>();
            }
            return _instance;
        }
    }
}
