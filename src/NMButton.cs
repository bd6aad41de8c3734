/*
 * Extends the scaling button with factories that give it an NMLabel and, optionally, a badge
 * sprite, and then shift them by given offsets. It also has a setter for the label colour.
 */
using UnityEngine;

/// <summary>
/// The game's button: a scaling button, optionally with a dynamic-font label and a badge.
/// </summary>
public class NMButton : FButtonScale
{
	public NMButton(string elementName, float innerPaddingWhenScaled = 10f) : base(elementName, innerPaddingWhenScaled)
	{
	}

	public static NMButton Create(string elementName)
	{
		return new NMButton(elementName);
	}

	/// <summary>
	/// The label widens the button when it needs more room than the sprite gives.
	/// </summary>
	public static NMButton CreateWithLabel(string elementName, Font font, int fontSize, Color textColor, string text, Vector2 textOffset, bool scaleOnPress, float innerPaddingWhenScaled)
	{
		NMButton button = new NMButton(elementName, innerPaddingWhenScaled);
		button.scaleOnPress = scaleOnPress;
		button._label = new NMLabel(font, text, fontSize);
		button.AddLabel(font.name, text, textColor);
		// The offsets are added to the label's current position, so they shift it rather than
		// place it.
		button._label.x += textOffset.x;
		button._label.y += textOffset.y;
		return button;
	}

	public static NMButton CreateWithLabelAndBadge(string elementName, Font font, int fontSize, Color textColor, string text, string badgeElementName, Vector2 textOffset, Vector2 badgeOffset, float innerPaddingWhenScaled)
	{
		NMButton button = new NMButton(elementName, innerPaddingWhenScaled);
		button._label = new NMLabel(font, text, fontSize);
		button.AddLabelAndBadge(font.name, text, badgeElementName, textColor);
		// The badge is found by scanning the children for a sprite whose element name matches.
		// Every matching sprite gets the offset.
		for (int i = 0; i < button.GetChildCount(); i++)
		{
			FSprite badge = button.GetChildAt(i) as FSprite;
			if (badge != null && badge.element.name == badgeElementName)
			{
				badge.x += badgeOffset.x;
				badge.y += badgeOffset.y;
			}
		}
		button._label.x += textOffset.x;
		button._label.y += textOffset.y;
		return button;
	}

	public void SetTextColor(Color color)
	{
		// On a button with no label, the call does nothing.
		if (_label != null)
		{
			_label.color = color;
		}
	}
}
