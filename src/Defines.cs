/*
 * Collects game-wide constants and static settings: A/B test names, font sizes and colors for
 * headers, body text, buttons and messages, audio volumes and spacing.
 */
using UnityEngine;

public class Defines
{
	public const int DELETE_BEFORE_BUILD_NR = 15;

	public static Font font;

	//A/B tests
	public const string AB_TEST_SLOW_CONTROLS = "Slow controls";
	public const string AB_TEST_BOMBS = "Bombs";
	public const string AB_TEST_FEVER_MODE = "Fever mode";
	public const string AB_TEST_ENCOURAGEMENT = "Encouragement";

	/// <summary>
	/// Fields without const are static and can be reassigned at runtime, so a change is seen by
	/// every later reader.
	/// </summary>
	public static int headerFontSize = 350;
	/// <summary>
	/// Colors are built once in the static initializer from hex values through NMMath, while the
	/// two message colors use RXColor.
	/// </summary>
	public static Color headerTextColor = NMMath.GetColorFromHex(0x3AABF2);

	public static int textFontSize = 250;
	public static int textFontSizeSmall = 200;
	public static int textFontSizeTiny = 100;
	public static Color textColor = NMMath.GetColorFromHex(0xFFFFFF);

	public static int buttonFontSize = 250;
	public static int buttonFontSizeSmall = 200;
	public static Color buttonTextColor = NMMath.GetColorFromHex(0xFFFFFF);
	public static Vector2 buttonTextOffset = new Vector2(0, 0);

	public static int ballFontSize = 200;
	public static int statsFontSize = 175;
	public static int scoreMarkerFontSize = 100;
	public static Color messageHeaderColor = RXColor.GetColorFromHex(0xF27F00);
	public static Color messageColor = RXColor.GetColorFromHex(0xFFFD3D);

	public static float lineSpacing = 0.8f;
	/// <summary>
	/// Volumes are const, so unlike the font sizes they are fixed at compile time.
	/// </summary>
	public const float SOUND_VOLUME = 1.0f;
	public const float MUSIC_VOLUME = 1.0f;
	public static float GUI_SPACING = 5;

	public static int DIALOG_DEFAULT_WIDTH = 160;
}
