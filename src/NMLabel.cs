using UnityEngine;

/// <summary>
/// A label in a dynamic font. Sizes are given in tenths of a point, so 250 lays the text out at
/// 25 points.
/// </summary>
public class NMLabel : FDFontLabel
{
	public TextAlignment textAlignment = TextAlignment.Center;
	public bool shouldDestroyOnRemoveFromStage = true;
	private float _lineSpacing = 1.0f;

	/// <summary>
	/// A maxWidth above zero wraps the text to it; -1 leaves the label unbounded.
	/// </summary>
	public NMLabel(Font font, string text, int fontSize, int maxWidth = -1, int maxHeight = -1)
		: base(LoadFont(font), text, fontSize * 0.1f)
	{
		if (maxWidth > 0)
		{
			Effects.WrapToFitWidth(this, maxWidth);
		}
	}

	private static string LoadFont(Font font)
	{
		FDynamicFont.LoadDynamicFont(font.name);
		return font.name;
	}

	/// <summary>
	/// The distance between lines as a share of the font size.
	/// </summary>
	public float lineSpacing
	{
		get { return _lineSpacing; }
		set
		{
			_lineSpacing = value;
			_textParams.scaledLineHeightOffset = (value - 1.0f) * FontSize * 0.5f;
			MarkHasChanged();
		}
	}

	public float width
	{
		get { return textRect.width * scaleX; }
	}

	public float height
	{
		get { return textRect.height * scaleY; }
	}

	/// <summary>
	/// A label that is destroyed on leaving the stage no longer follows its font's rebuilds; it has
	/// left the font's list here, so its finalizer has nothing left to do.
	/// </summary>
	public override void HandleRemovedFromStage()
	{
		base.HandleRemovedFromStage();
		if (shouldDestroyOnRemoveFromStage)
		{
			((FDynamicFont)_font).labels.Remove(this);
			System.GC.SuppressFinalize(this);
		}
	}
}
