/*
 * Draws an immediate-mode GUI panel of developer toggles and a scrollable list of editable theme
 * colors. The constructor takes a snapshot of the current ThemeManager colors as hex strings,
 * reading the fields by name through reflection. Each frame, OnGUI draws the buttons. Each handler
 * flips a Core flag, or resets or unlocks stored data, then queues a MessageBar notice and
 * refreshes whatever shows that data. Closing destroys the component, and OnDestroy detaches the
 * helper.
 */
using UnityEngine;
using System;

public class SecretPopUp : MonoBehaviour
{
    public string[] colors;
    public string[] pegColors;

    private ColorInputHelper _helper;
    private static FDebugFrameRateGraph _fpsGraph;

    /// <summary>
    /// Each name is looked up as an exact public field name on ThemeManager, so renaming a field
    /// there leaves that slot of colors null.
    /// </summary>
    public string[] colorNames = {
        "backgroundColor",
        "scoreColor",
        "borderColor",
        "ballColor",
        "throwLineColor",
        "throwLineBallColor",
        "effectColor",
        "floaterColor1",
        "floaterColor2",
        "crossColor",
        "textColor",
        "headerColor",
        "progressColor",
        "logoColor",
        "buttonColor",
        "buttonTextColor",
        "buttonSecondChanceProgressColor",
        "tapToStartColor",
        "gameOverHightLightColor",
        "menuColor",
        "dialogColor",
        "dialogBorderColor",
        "dialogTextColor",
        "tutorialHighlightColor",
        "selectionColor",
        "progressBackColor",
        "progressFillColor",
        "unlockEffectColor"
    };

    public Rect windowRect = new Rect(1, 1, 1, 1);
    public string backgroundColor = "ffffff";
    public string scoreColor = "ffffff";
    private Vector2 scrollPosition = Vector2.zero;

    /// <summary>
    /// Field initializers run before this body, so colorNames is already filled when colors is
    /// sized from it. GetValue returns the field boxed as object, and it is unboxed to Color before
    /// the hex conversion.
    /// </summary>
    public SecretPopUp()
    {
        _helper = new ColorInputHelper(this);
        colors = new string[colorNames.Length];
        for (int i = 0; i < colorNames.Length; i++)
        {
            var fieldInfo = typeof(ThemeManager).GetField(colorNames[i]);
            if (fieldInfo != null)
            {
                var color = (Color)fieldInfo.GetValue(ThemeManager.instance);
                colors[i] = NMMath.ColorToHex(color, "");
            }
        }

        // Peg colors live in a list rather than in named fields, so they are copied by index; the
        // array length is fixed at the count seen here.
        pegColors = new string[ThemeManager.instance.pegColors.Count];
        for (int i = 0; i < pegColors.Length; i++)
        {
            var color = ThemeManager.instance.pegColors[i];
            pegColors[i] = NMMath.ColorToHex(color, "");
        }

        backgroundColor = NMMath.ColorToHex(ThemeManager.instance.backgroundColor, "");
        scoreColor = NMMath.ColorToHex(ThemeManager.instance.scoreColor, "");
    }

    void OnDestroy()
    {
        _helper.RemoveFromContainer();
    }

    /// <summary>
    /// Flipping means two presses restore the original state; the notice text is chosen from the
    /// new value.
    /// </summary>
    void ScreenshotModePressed()
    {
        Core.screenshotMode = !Core.screenshotMode;
        MessageBar.instance.RemoveMessage();

        if (Core.screenshotMode)
        {
            MessageBar.instance.AddMessageToQueue("Screenshot mode", "Enabled", "Achievement", 0.6f, 1);
        }
        else
        {
            MessageBar.instance.AddMessageToQueue("Screenshot mode", "Disabled", "Achievement", 0.6f, 1);
        }
    }

    /// <summary>
    /// Each medal count is set to 100 together with the stat written next to it, and the stats are
    /// saved before ProgressBoard recomputes from them.
    /// </summary>
    void UnlockAllMedalsPressed()
    {
        Stats.instance.medalsCollected[Medals.Score_50] = 100;
        Stats.instance.medalsCollected[Medals.Score_100] = 100;
        Stats.instance.medalsCollected[Medals.Score_200] = 100;
        Stats.instance.medalsCollected[Medals.Clear] = 100;
        Stats.instance.screenClearsTotal = 100;
        Stats.instance.medalsCollected[Medals.Remove_7] = 100;
        Stats.instance.pegsRemoved[6] = 100;
        Stats.instance.medalsCollected[Medals.Remove_x7] = 100;
        Stats.instance.sevenPlusPegsRemovedWithOneBall = 100;
        Stats.instance.Save();
        MessageBar.instance.AddMessageToQueue("Unlocked!", "All medals unlocked", "Achievement", 0.6f, 1);
        ProgressBoard.instance.UpdateProgress();
    }

    void UnlockAllThemesPressed()
    {
        ThemeData.instance.UnlockAllThemes();
        MessageBar.instance.AddMessageToQueue("Unlocked!", "All skins unlocked", "Achievement", 0.6f, 1);
    }

    /// <summary>
    /// Each store is reset and then saved, so the cleared values persist; the menu and boards are
    /// refreshed afterwards so they read the cleared data. The theme switch passes force true
    /// because SwitchToTheme returns early when the id equals Settings.activeTheme, which would
    /// skip reapplying colors whenever the reset leaves the same id.
    /// </summary>
    void ResetPressed()
    {
        Stats.instance.Reset();
        Stats.instance.Save();
        JalneRen.Settings.instance.Reset();
        JalneRen.Settings.instance.Save();
        ThemeData.instance.Reset();
        ThemeData.instance.Save();
        Menu.instance.ShowPurchaseButtons();
        Menu.instance.UpdateLabels();
        ChallengeData.instance.Reset();
        ChallengeData.instance.Reset();
        ProgressBoard.instance.UpdateProgress();
        ButtonsBoard.instance.UpdateProgress();
        ThemeManager.instance.SwitchToTheme(ThemeData.instance.GetActiveTheme(), true);
    }

    void OnGUI()
    {
        // Scales all later GUI drawing by Futile.displayScale, so fixed sizes below, such as the
        // 30 spacing and the scroll rectangle, grow with the display.
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(Futile.displayScale, Futile.displayScale, 1));
        GUILayout.Space(30);

        GUILayout.Label("Drop the Ball - Version: " + JalneRen.Version.versionNr + " (" + JalneRen.Version.buildNr + ")");

        if (GUILayout.Button("Close"))
        {
            // Removes only this component; Unity then runs OnDestroy, which detaches _helper.
            Destroy(this);
        }

        GUILayout.Space(10);

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Enble Mopub Sandbox"))
        {
            DropTheBallMain.instance.StartMopubTest();
        }
        if (GUILayout.Button("Disable ads"))
        {
            Core.adsDisabledFromSecretPopup = true;
            MessageBar.instance.AddMessageToQueue("Ads", "Disabled", "Achievement", 0.6f, 1);
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Bombs"))
        {
            Core.bombsEnabled = true;
            MessageBar.instance.AddMessageToQueue("Bombs", "Enabled", "Achievement", 0.6f, 1);
        }

        if (GUILayout.Button("Encouragement"))
        {
            Core.encouragementEnabled = true;
            MessageBar.instance.AddMessageToQueue("Encouragement", "Enabled", "Achievement", 0.6f, 1);
        }

        if (GUILayout.Button("Fever"))
        {
            Core.feverModeEnabled = true;
            MessageBar.instance.AddMessageToQueue("Fever mode", "Enabled", "Achievement", 0.6f, 1);
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Unlock All Medals"))
        {
            UnlockAllMedalsPressed();
        }

        if (GUILayout.Button("Unlock All Skins"))
        {
            UnlockAllThemesPressed();
        }
        GUILayout.EndHorizontal();

        if (GUILayout.Button("Reset Progress"))
        {
            ResetPressed();
        }

        GUILayout.Label("Colors");
        // The visible area is 170 by 250 at (20, 220) while the content is 1800 tall, so the list
        // scrolls inside that window; storing scrollPosition back each frame keeps the scroll from
        // resetting.
        scrollPosition = GUI.BeginScrollView(new Rect(20, 220, 170, 250), scrollPosition, new Rect(0, 220, 150, 1800));
        for (int i = 0; i < colorNames.Length; ++i)
        {
            GUILayout.Label(colorNames[i]);
            // The text field returns the edited string each frame, so assigning it back is what
            // keeps typed changes; input is capped at 8 characters here and 6 for pegs.
            colors[i] = GUILayout.TextField(colors[i], 8, GUILayout.MaxWidth(120));
        }

        var pegColorCount = ThemeManager.instance.pegColors.Count;
        for (int j = 0; j < pegColorCount; ++j)
        {
            GUILayout.Label("pegColor" + (j + 1));
            pegColors[j] = GUILayout.TextField(pegColors[j], 6, GUILayout.MaxWidth(120));
        }

        GUI.EndScrollView();
    }
}
