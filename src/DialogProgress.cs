/*
 * Builds a fixed-size dialog that lists six medals, each as a MedalView row of a fixed line width.
 * Each MedalView reads the medal's reported and collected counts from Stats and shows the medal at
 * its value tier next to its description. A progress line beneath gives the gain since the last
 * report and how many more collections reach the next tier. The close button hides the dialog by
 * sliding it up.
 */
using UnityEngine;

/// <summary>
/// Dialog showing the progress on each medal.
/// </summary>
public class DialogProgress : DialogDropTheBall
{
	public DialogProgress() : base("DialogProgress")
	{
		StartContent();
		_content.spacing = 0;

		AddHeader(TextManager.GetInstance().GetText("MEDALS"));
		
		FSpacer spacer = new FSpacer(FSpacerType.Vertical, false);
		spacer.marginTop = Defines.GUI_SPACING;
		spacer.spacing = Defines.GUI_SPACING * 1;
		_content.AddChild(spacer);
		
		// Capped at 250. With guiWidth 320 and spacing 4, 320 − 32 = 288 is reduced to 250.
		float width = Core.guiWidth - Defines.GUI_SPACING * 8;
		width = Mathf.Min(250, width);
		AddMedalToSpacer(spacer, width, Medals.Score_50);
		AddMedalToSpacer(spacer, width, Medals.Score_100);
		AddMedalToSpacer(spacer, width, Medals.Score_200);
		AddMedalToSpacer(spacer, width, Medals.Clear);
		AddMedalToSpacer(spacer, width, Medals.Remove_7);
		AddMedalToSpacer(spacer, width, Medals.Remove_x7);
		
		spacer.UpdatePositions();

		EndContent(DialogModes.FixedSize);
		
		AddCornerCloseButton();
		
		// Leaves room for 2.75 close-button widths. With a background width of 250 and a sprite
		// width of 40, the limit is 140, and only the header's horizontal scale shrinks.
		float limit = _dialogBackground.width - (_buttonClose.sprite.width * 2) - _buttonClose.sprite.width * 0.75f;

		if (_header.width > limit) {
			_header.scaleX = limit / _header.width;
		}
	}
	
	private void AddMedalToSpacer(FSpacer spacer, float lineWidth, int medalId) {
		MedalView mv = new MedalView(medalId, lineWidth);
		spacer.AddChild(mv);
	}

	public override void HandleAddedToStage()
	{
		_buttonClose.SignalRelease += HandleButtonRelease;
		
		base.HandleAddedToStage();
	}
	
	public override void HandleRemovedFromStage()
	{
		_buttonClose.SignalRelease -= HandleButtonRelease;
		
		base.HandleRemovedFromStage();
	}
	
	private void HandleButtonRelease(FButton button)
	{
		if (button == _buttonClose) {
			Hide(DialogAnimations.SlideUp);
			_lastPressedButtonData = button.data;
			
			if (_buttonClose != null) {
				_buttonClose.SignalRelease -= HandleButtonRelease;
			}
		}
	}
}

/// <summary>
/// One medal row: the medal on the left and its texts on the right, forced to the given width with
/// a shadow behind.
/// </summary>
public class MedalView : FSpacer {
	private Medal _medal = null;
	private NMLabel _text = null;
	private NMLabel _labelCollect = null;
	
	public MedalView(int medalId, float maxWidth) : base(FSpacerType.Horizontal, false) {
		marginTop = Defines.GUI_SPACING * 1.5f;
		marginBottom = Defines.GUI_SPACING * 1.5f;
		marginLeft = Defines.GUI_SPACING * 1;
		marginRight = Defines.GUI_SPACING * 1;
		spacing = Defines.GUI_SPACING;
		
		int medalProgression = Stats.instance.medalsReported[medalId];
		int medalCollectTimes = Stats.instance.medalsCollected[medalId];

		// A negative value still draws the medal with value 0, but without the sparkle.
		int value = Stats.instance.DetermineMedalValue(medalCollectTimes);

		_medal = new Medal(medalId, System.Math.Max (0, value), medalCollectTimes, 0.7f);
        if (value >= 0) {
            _medal.Sparkle();
        }

		AddChild(_medal);
		
		FSpacer textSpacer = new FSpacer(FSpacerType.Vertical, false);
		textSpacer.spacing = Defines.GUI_SPACING * 2;
		AddChild(textSpacer);
		
		string descriptionKey = Medal.descriptions[medalId];
		_text = new NMLabel(Defines.font, TextManager.GetInstance().GetText(descriptionKey), Defines.textFontSizeSmall, -1, -1);
		Effects.WrapToFitWidth(_text, maxWidth - _medal.width - Defines.GUI_SPACING * 3);
		_text.textAlignment = TextAlignment.Left;
		textSpacer.AddChild(_text);
		
		// Collected minus reported; with 12 collected and 9 reported, the line shows 3 for the
		// last game.
		int thisGame = medalCollectTimes - medalProgression;
		
		string gameMessage = (thisGame > 0) ? string.Format(TextManager.GetInstance().GetText("LAST_GAME"), thisGame) : string.Empty;
		
		// Threshold bands: from threshold 0 up to 1 shows how many remain for silver, from 1 up to
		// 2 how many remain for gold, and from 2 on the total. Below threshold 0 nothing is added.
		// With thresholds 1, 5 and 10 and 3 collected, 2 remain for silver.
		if (medalCollectTimes >= Medal.valueThresholds[0] && medalCollectTimes < Medal.valueThresholds[1]) {
			// Adds a comma only when the last-game text is already present.
			gameMessage += gameMessage.Equals(string.Empty) ? string.Empty : ", ";
			gameMessage += string.Format(TextManager.GetInstance().GetText("COLLECT_X_FOR_SILVER"), (Medal.valueThresholds[1] - medalCollectTimes));
		} else if (medalCollectTimes >= Medal.valueThresholds[1] && medalCollectTimes < Medal.valueThresholds[2]) {
			gameMessage += gameMessage.Equals(string.Empty) ? string.Empty : ", ";
			gameMessage += string.Format(TextManager.GetInstance().GetText("COLLECT_X_FOR_GOLD"), (Medal.valueThresholds[2] - medalCollectTimes));
		} else if (medalCollectTimes >= Medal.valueThresholds[2]) {
			gameMessage += gameMessage.Equals(string.Empty) ? string.Empty : ", ";
			gameMessage += string.Format(TextManager.GetInstance().GetText("COLLECTED_X_TIMES"), medalCollectTimes);
		}
		
		_labelCollect = new NMLabel(Defines.font, gameMessage, Defines.textFontSizeTiny, -1, -1);
		_labelCollect.textAlignment = TextAlignment.Left;
		Effects.WrapToFitWidth(_labelCollect, maxWidth - _medal.width - Defines.GUI_SPACING * 3);
		textSpacer.AddChild(_labelCollect);
		
		textSpacer.UpdatePositions();
		
		UpdatePositions();
		
		// After the spacer layout the width is forced to maxWidth, so the medal and texts are
		// placed by hand: the medal one spacing from the left edge, the text block just after it,
		// and both labels left-aligned inside it.
		this.width = maxWidth;
		
		_medal.x = -this.width * 0.5f + _medal.width * 0.5f + Defines.GUI_SPACING;
		textSpacer.x = _medal.x + _medal.width * 0.5f + textSpacer.width * 0.5f + Defines.GUI_SPACING;
		_labelCollect.x = -textSpacer.width * 0.5f + _labelCollect.width * 0.5f;
		_text.x = -textSpacer.width * 0.5f + _text.width * 0.5f;
		
		// Created after the width and height are final, so the shadow covers the whole row.
		FSliceSprite shadow = new FSliceSprite("Shadow", maxWidth, this.height, 10, 10, 10, 10);
		shadow.color = ThemeManager.instance.GetPreviewColor(0);
		this.AddStaticChild(shadow);
		shadow.MoveToBack();
		
		// When the medal is taller, the text block is centred on it and then raised by one
		// spacing.
		if (_medal.height > textSpacer.height) {
			textSpacer.y = (_medal.height - textSpacer.height) * 0.5f - Defines.GUI_SPACING;
		}
	}
	
	public override void HandleAddedToStage()
	{
		// Theme colors are reapplied each time the row is added to the stage.
		UpdateColors();
		
		base.HandleAddedToStage();
	}
	
	public override void HandleRemovedFromStage()
	{
	  	base.HandleRemovedFromStage();
	}
	
	private void UpdateColors() {
		_text.color = ThemeManager.instance.dialogTextColor;
		_labelCollect.color = ThemeManager.instance.progressColor;
	}
}
