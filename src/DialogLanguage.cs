/*
 * Shows a fixed-size dialog with one button per language, in rows of two, all widened to the
 * widest button. Releasing a language button other than the current one saves the setting, reloads
 * the texts and refreshes the header. The close button hides the dialog. Release handlers are
 * attached when the dialog is added to the stage and detached when it is removed.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dialog for choosing the language of the game.
/// </summary>
public class DialogLanguage : DialogDropTheBall
{
	private List<NMButton> _buttons = new List<NMButton>();
	private float _maxWidth;
	private FSpacer _buttonSpacer;

	public DialogLanguage() : base("DialogLanguage")
	{
		StartContent();

		AddHeader(TextManager.GetInstance().GetText("LANGUAGE"));
		
		_buttonSpacer = new FSpacer(FSpacerType.Vertical, false);
		_buttonSpacer.spacing = Defines.GUI_SPACING;
		_content.AddChild(_buttonSpacer);
		
		CreateLanguageButtons();

		_buttonSpacer.UpdatePositions();
		
		EndContent(DialogModes.FixedSize);
		
		AddCornerCloseButton();
		
		UpdateColors();
	}
	
	private void UpdateColors() {
		foreach (NMButton b in _buttons) {
			b.SetColors(ThemeManager.instance.buttonColor, ThemeManager.instance.buttonColor);
			b.SetTextColor(ThemeManager.instance.buttonTextColor);
		}
	}
		
	public override void HandleAddedToStage()
	{
		_buttonClose.SignalRelease += HandleButtonRelease;
		
		foreach (NMButton b in _buttons) {
			b.SignalRelease += HandleButtonRelease;
		}
		
		base.HandleAddedToStage();
	}

	public override void HandleRemovedFromStage()
	{
		_buttonClose.SignalRelease -= HandleButtonRelease;
		
		foreach (NMButton b in _buttons) {
			b.SignalRelease -= HandleButtonRelease;
		}

		base.HandleRemovedFromStage();
	}

	/// <summary>
	/// A new row starts after every second button unless it was the last one. Five languages give
	/// rows of 2, 2 and 1, and four give 2 and 2 with no empty row. Widths are unified only after
	/// all buttons exist, and then each row is laid out again.
	/// </summary>
	private void CreateLanguageButtons()
	{
		_maxWidth = 0;
		
		List<FSpacer> spacers = new List<FSpacer>();
		int count = 0;
		
		FSpacer rowSpacer = new FSpacer(FSpacerType.Horizontal, false);
		rowSpacer.spacing = Defines.GUI_SPACING * 2;
		
		spacers.Add(rowSpacer);
		_buttonSpacer.AddChild(rowSpacer);
		
		for (int i = 0; i < TextManager.languages.Length; i++)
		{
			NMButton b = NMButton.CreateWithLabel("Button", Defines.font, 170, 
				Defines.buttonTextColor, TextManager.languageNames[i], Defines.buttonTextOffset, true, 4);
			// The data holds the language code that the release handler compares against the
			// current language.
			b.data = TextManager.languages[i];
			_maxWidth = Mathf.Max(_maxWidth, b.sprite.width);
			rowSpacer.AddChild(b);
			_buttons.Add(b);
			
			count++;
			
			if (count >= 2 && i < TextManager.languages.Length - 1) {
				count = 0;
				rowSpacer = new FSpacer(FSpacerType.Horizontal, false);
				rowSpacer.spacing = Defines.GUI_SPACING * 2;
				
				spacers.Add(rowSpacer);
				_buttonSpacer.AddChild(rowSpacer);
			}
		}
		
		_buttonSpacer.UpdatePositions();
		
		foreach (NMButton b in _buttons) {
			b.UpdateWidth(_maxWidth);
		}
		
		foreach (FSpacer s in spacers) {
			s.UpdatePositions();
		}
	}
	
	/// <summary>
	/// Updates only the header text, its layout and the close button's x; the button labels are
	/// left as they are.
	/// </summary>
	private void RefreshLanguage()
	{
		_header.text = TextManager.GetInstance().GetText("LANGUAGE");
		_headerSpacer.UpdatePositions();
		_buttonClose.x = _dialogBackground.width * 0.5f - _buttonClose.sprite.width * 1;
	}
	
	private void HandleButtonRelease(FButton button)
	{
		if (button == _buttonClose) {
			Hide(DialogAnimations.SlideUp);
			_lastPressedButtonData = button.data;
			
			if (_buttonClose != null) {
				_buttonClose.SignalRelease -= HandleButtonRelease;
			}
		} else {
			// Every button other than the close button carries a string language code set in
			// CreateLanguageButtons.
			string language = (string) button.data;
			
			if (!TextManager.GetInstance().language.Equals(language)) {
				
				// Saved before loading, so LoadLanguage reads the value just stored.
				JalneRen.Settings.instance.language = language;
				JalneRen.Settings.instance.Save();
				
				TextManager.GetInstance().LoadLanguage(JalneRen.Settings.instance.language);
				
				RefreshLanguage();
			}
		}
	}
}
