/*
 * Holds one theme's colors and trail settings as public fields. ThemeManager fills them when
 * parsing theme data and copies them into its own fields on a switch.
 */
using System.Collections.Generic;
using UnityEngine;

public class Theme
{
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
    /// Peg and trail lists start empty, so a Theme built without them still has non-null lists.
    /// </summary>
    public List<Color> pegColors = new List<Color>();
    public Color pegTextColor;

    public float trailSpeed;
    public int trailSteps;
    public TrailTypes trailType;
    public List<Color> trailColors = new List<Color>();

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

    public Theme()
    {
    }

    /// <summary>
    /// Returns Color.red when the list is null or p is past its end, so p of 4 on a four-entry list
    /// yields red instead of throwing.
    /// </summary>
    public Color GetPreviewColor(int p)
    {
        if (previewColors == null || p >= previewColors.Count)
        {
            return Color.red;
        }
        return previewColors[p];
    }
}
