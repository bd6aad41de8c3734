using System.Collections.Generic;
using Managers;
using UnityEngine;

/// <summary>
/// The first page: the medal board, the buttons to play, to the challenges, medals and languages
/// and to the next unlocked skin, the purchase button, and the version, which opens the debug
/// panel on the fifth tap.
/// </summary>
public class Menu : Page
{
	public const string REMOVE_ADS = "remove_ads";

	public static Menu instance;

	private FSpacer _spacer;
	private ButtonsBoard _buttonsBoard;
	private NMButton _buttonPurchase;
	private NMButton _buttonVersion;
	private int _versionTaps;
	private Dialog _dialog;
	private GameObject _secretPopUpObject;

	public Menu() : base(PageTypes.Menu)
	{
		instance = this;

		_spacer = new FSpacer(FSpacerType.Vertical, false);
		_spacer.spacing = Defines.GUI_SPACING * 4;
		AddChild(_spacer);

		_spacer.AddChild(new FSprite("Logo"));
		_spacer.AddChild(new ProgressBoard());
		_buttonsBoard = new ButtonsBoard();
		_spacer.AddChild(_buttonsBoard);
		foreach (NMButton button in _buttonsBoard.buttons)
		{
			button.SignalRelease += HandleButtonRelease;
		}

		_buttonPurchase = NMButton.CreateWithLabel("Button", Defines.font, Defines.buttonFontSizeSmall, ThemeManager.instance.buttonTextColor, " ", Defines.buttonTextOffset, true, 10);
		_buttonPurchase.SignalRelease += HandlePurchaseRelease;
		_spacer.AddChild(_buttonPurchase);

		string version = JalneRen.Version.versionNr + " (" + JalneRen.Version.buildNr + ")";
		_buttonVersion = NMButton.CreateWithLabel("Empty", Defines.font, Defines.textFontSizeTiny, ThemeManager.instance.borderColor, version, Vector2.zero, false, 4);
		_buttonVersion.y = _bottomY + Defines.GUI_SPACING * 4 + Core.safeAreaBottom;
		_buttonVersion.SignalRelease += HandleVersionRelease;
		AddChild(_buttonVersion);

		UpdateLabels();
		ShowPurchaseButtons();
		ThemeManager.instance.ThemeSwitched += UpdateLabels;
	}

	/// <summary>
	/// A page goes on the stage its transition chose when it was made; the menu moves on to the
	/// stage drawn over the game's layers.
	/// </summary>
	public override void Start()
	{
		DropTheBallMain.stageMenu.AddChild(this);
	}

	public override void Destroy()
	{
		ThemeManager.instance.ThemeSwitched -= UpdateLabels;
	}

	public void UpdateLabels()
	{
		_buttonPurchase.label.text = TextManager.GetInstance().GetText("REMOVE_ADS");
		_buttonPurchase.SetColors(ThemeManager.instance.buttonColor, ThemeManager.instance.buttonColor);
		_buttonPurchase.SetTextColor(ThemeManager.instance.buttonTextColor);
		_buttonVersion.SetTextColor(ThemeManager.instance.borderColor);
		ProgressBoard.instance.UpdateProgress();
		_buttonsBoard.UpdateProgress();
		_spacer.UpdatePositions();
	}

	/// <summary>
	/// The purchase button shows while the product is not owned.
	/// </summary>
	public void ShowPurchaseButtons()
	{
		bool show = !Store.IsOwned(REMOVE_ADS);
		_buttonPurchase.isVisible = show;
		_buttonPurchase.isEnabled = show;
	}

	private void HandleButtonRelease(FButton button)
	{
		if (_dialog != null || PageManager.instance.isTransitioning)
		{
			return;
		}
		switch ((string)button.data)
		{
		case "Play":
			Core.gameMode = GameModes.Normal;
			GamePage page = new GamePage();
			PageManager.instance.GoToPage(page, new TransitionSlideUp(this, page));
			break;
		case "Challenges":
			OpenDialog(new DialogChallenges());
			break;
		case "Medals":
			OpenDialog(new DialogProgress());
			break;
		case "Language":
			OpenDialog(new DialogLanguage());
			break;
		case "Skin":
			SwitchToNextSkin();
			break;
		}
	}

	private void OpenDialog(Dialog dialog)
	{
		_dialog = dialog;
		_dialog.SignalHidden += HandleDialogHidden;
		_dialog.Show();
	}

	/// <summary>
	/// A closed medals dialog has reported the new medals; a closed challenges dialog with a
	/// challenge picked starts it.
	/// </summary>
	private void HandleDialogHidden(Dialog dialog)
	{
		_dialog = null;
		if (dialog is DialogProgress)
		{
			Stats.instance.ResetReportedMedals();
			Stats.instance.Save();
		}
		if (dialog is DialogChallenges && Core.currentChallenge != null)
		{
			Core.gameMode = GameModes.Challenge;
			GamePage page = new GamePage();
			PageManager.instance.GoToPage(page, new TransitionCrossFade(this, page, ThemeManager.instance.backgroundColor));
			return;
		}
		UpdateLabels();
	}

	private void SwitchToNextSkin()
	{
		List<string> themeIds = ThemeManager.themeIds;
		int current = themeIds.IndexOf(ThemeData.instance.GetActiveTheme());
		for (int i = 1; i <= themeIds.Count; i++)
		{
			string themeId = themeIds[(current + i) % themeIds.Count];
			if (ThemeData.instance.IsThemeUnlocked(themeId))
			{
				ThemeManager.instance.SwitchToTheme(themeId);
				return;
			}
		}
	}

	private void HandlePurchaseRelease(FButton button)
	{
		Store.Purchase(REMOVE_ADS, delegate(bool paid)
		{
			if (!paid)
			{
				MessageBar.instance.AddMessageToQueue(TextManager.GetInstance().GetText("REMOVE_ADS"), TextManager.GetInstance().GetText("PURCHASE_FAILED"), "Achievement", 0.6f);
			}
			ShowPurchaseButtons();
		});
	}

	private void HandleVersionRelease(FButton button)
	{
		_versionTaps++;
		if (_versionTaps >= 5)
		{
			_versionTaps = 0;
			if (_secretPopUpObject == null)
			{
				_secretPopUpObject = new GameObject("SecretPopUp");
			}
			if (_secretPopUpObject.GetComponent<SecretPopUp>() == null)
			{
				_secretPopUpObject.AddComponent<SecretPopUp>();
			}
		}
	}
}
