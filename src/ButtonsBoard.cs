using UnityEngine;

/// <summary>
/// The menu's buttons, one under the other, all as wide as the widest; the challenges button shows
/// how many are cleared and the medals button tells of medals not yet seen.
/// </summary>
public class ButtonsBoard : FSpacer
{
	public static ButtonsBoard instance;

	public static string[] buttonIds = { "Play", "Challenges", "Medals", "Language", "Skin" };

	private NMButton[] _buttons = new NMButton[buttonIds.Length];

	public ButtonsBoard() : base(FSpacerType.Vertical, false)
	{
		instance = this;
		spacing = Defines.GUI_SPACING * 2;
		for (int i = 0; i < buttonIds.Length; i++)
		{
			_buttons[i] = NMButton.CreateWithLabel("Button", Defines.font, Defines.buttonFontSize, ThemeManager.instance.buttonTextColor, " ", Defines.buttonTextOffset, true, 10);
			_buttons[i].data = buttonIds[i];
			AddChild(_buttons[i]);
		}
		UpdateProgress();
	}

	public NMButton[] buttons
	{
		get { return _buttons; }
	}

	public void UpdateProgress()
	{
		TextManager texts = TextManager.GetInstance();
		float maxWidth = 0;
		for (int i = 0; i < buttonIds.Length; i++)
		{
			string text = texts.GetText(buttonIds[i].ToUpperInvariant());
			if (buttonIds[i] == "Challenges")
			{
				text += string.Format(" {0}/{1}", ChallengeData.instance.GetClearedChallengeCount(), ChallengeData.instance.GetChallengeCount());
			}
			else if (buttonIds[i] == "Medals" && Stats.instance.HasNewMedals())
			{
				text += " " + texts.GetText("NEW");
			}
			_buttons[i].label.text = text;
			maxWidth = Mathf.Max(maxWidth, _buttons[i].label.textRect.width);
		}
		foreach (NMButton button in _buttons)
		{
			// Coloured after the width, which may have made a new slice.
			button.UpdateWidth(maxWidth);
			button.SetColors(ThemeManager.instance.buttonColor, ThemeManager.instance.buttonColor);
			button.SetTextColor(ThemeManager.instance.buttonTextColor);
		}
		UpdatePositions();
	}
}
