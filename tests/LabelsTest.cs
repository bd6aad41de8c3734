/*
 * Checks the text and layout pieces of the interface: how the dynamic font splits text into quad
 * lines, wrapping to a width, buttons that stretch a slice sprite behind a wide label, the press
 * and release of a menu button, menu buttons after a language change, and FSpacer stacking. The
 * constructor calls Fresh.Start before every test, so each one begins on the start menu, where the
 * Medals button is found.
 */
using UnityEngine;
using Xunit;

public class LabelsTest
{
	public LabelsTest()
	{
		Fresh.Start();
	}

	[Fact]
	public void ATwoLineTextGivesTwoQuadLines()
	{
		new NMLabel(Defines.font, "x", Defines.textFontSize);
		// At size 20, "ab\ncde" gives lines of 2 and 3 quads; the second line sits 20 lower and is
		// 30 wide, 10 per character.
		FLetterQuadLine[] lines = FDynamicFont.dynamicFonts["Main"].GetQuadInfoForText("ab\ncde", 20, FontStyle.Normal, new FTextParams());

		Assert.Equal(2, lines.Length);
		Assert.Equal(2, lines[0].quads.Length);
		Assert.Equal(3, lines[1].quads.Length);
		Assert.Equal(lines[0].bounds.y - 20, lines[1].bounds.y);
		Assert.Equal(30, lines[1].bounds.width);
	}

	[Fact]
	public void ALongTextIsWrappedToTheWidth()
	{
		NMLabel label = new NMLabel(Defines.font, "one two three four five six", Defines.textFontSize);
		// Wrapping at 170 breaks after "three", leaving both lines within the width.
		Effects.WrapToFitWidth(label, 170);

		Assert.Equal("one two three\nfour five six", label.text);
		Assert.True(label.width <= 170);
	}

	[Fact]
	public void AWideLabelGivesASliceSpriteAndItsHitRect()
	{
		// The hit rect and the slice come out as the label width plus 20, twice the last argument
		// 10; since that is wider than the Button sprite's source rect, the plain sprite is hidden
		// at alpha 0 and the slice is drawn instead.
		NMButton button = NMButton.CreateWithLabel("Button", Defines.font, Defines.buttonFontSize, Color.white, "A rather long label", Vector2.zero, true, 10);
		float labelWidth = button.label.textRect.width;

		Assert.True(labelWidth + 20 > button.sprite.element.sourceRect.width);
		Assert.Equal(labelWidth + 20, button.hitRect.width);
		Assert.Equal(0, button.sprite.alpha);
		Assert.Equal(labelWidth + 20, FindSlice(button).width);
	}

	[Fact]
	public void AHeldMenuButtonShrinksWithItsLabelPlaysItsSoundAndFiresOnRelease()
	{
		NMButton button = Fresh.Find<NMButton>(b => "Medals".Equals(b.data));
		Vector2 position = button.LocalToGlobal(Vector2.zero);
		int released = 0;
		button.SignalRelease += b => released++;
		AudioController.played.Clear();

		// A touch held on the button's global position shrinks it to about 0.9 and plays "Button"
		// once; only the ending touch fires SignalRelease, after which the scale comes back close
		// to 1.
		Futile.touchManager.AddTouch(FTouchPhase.Began, position);
		Fresh.Frames(40);
		// The label copies the scale of the slice sprite drawn behind it.
		Assert.InRange(button.label.scale, 0.9f, 0.91f);
		Assert.Equal(new[] { "Button" }, AudioController.played);

		Futile.touchManager.AddTouch(FTouchPhase.Ended, position);
		Fresh.Frames(40);
		Assert.Equal(1, released);
		Assert.True(button.label.scale > 0.99f);
	}

	[Fact]
	public void MenuButtonsWidenedForALongerLanguageKeepTheirHeightAndColour()
	{
		// German is loaded before the board refresh and English only after it, so the widened
		// slices stay; their height must still match the sprite's source height and their colour
		// the theme's button colour.
		TextManager.GetInstance().LoadLanguage("de");
		ButtonsBoard.instance.UpdateProgress();
		TextManager.GetInstance().LoadLanguage("en");

		NMButton button = ButtonsBoard.instance.buttons[0];
		FSliceSprite slice = FindSlice(button);
		Assert.Equal(button.sprite.element.sourceRect.height, slice.height);
		Assert.Equal(ThemeManager.instance.buttonColor, slice.color);
	}

	/// <summary>
	/// Returns the first direct child that is an FSliceSprite, or null if there is none;
	/// grandchildren are not searched.
	/// </summary>
	private static FSliceSprite FindSlice(FContainer container)
	{
		for (int i = 0; i < container.GetChildCount(); i++)
		{
			if (container.GetChildAt(i) is FSliceSprite)
				return (FSliceSprite)container.GetChildAt(i);
		}
		return null;
	}

	[Fact]
	public void ASpacerStacksItsChildrenCentredWithMarginsAndSpacing()
	{
		FSpacer spacer = new FSpacer(FSpacerType.Vertical, false);
		spacer.spacing = 10;
		spacer.marginTop = 5;
		FSprite a = new FSprite("Blank");
		FSprite b = new FSprite("Button");
		spacer.AddChild(a);
		spacer.AddChild(b);
		spacer.AddStaticChild(new FSprite("Shadow"));
		spacer.UpdatePositions();

		// Blank is 16 high and Button 40: margin 5, then 16, spacing 10, then 40 gives 71, and the
		// static Shadow adds nothing. So a's centre is 35.5 - 5 - 8 = 22.5 and b's is -35.5 + 20 =
		// -15.5.
		Assert.Equal(120, spacer.width);
		Assert.Equal(5 + 16 + 10 + 40, spacer.height);
		Assert.Equal(spacer.height * 0.5f - 5 - 8, a.y);
		Assert.Equal(-spacer.height * 0.5f + 20, b.y);
	}
}
