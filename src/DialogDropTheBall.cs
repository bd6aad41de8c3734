/*
 * Base for the game's dialogs, offering builders for labels, buttons, lines and check boxes, plus
 * a background with border, a corner close button, a header background and an optional vertical
 * scroller. Calls must follow an order: StartContent, add children, then EndContent, which creates
 * the background and border; AddCornerCloseButton and AddScroller come after, since they read the
 * background size, and AddScroller also reads _buttonClose. When a scroller exists, being added to
 * the stage enables single touch and runs UpdateScroller every frame. That method moves the whole
 * dialog and pins the close button and header bar. Theme colors are reapplied on each add to the
 * stage.
 */
using UnityEngine;

/// <summary>
/// Base dialog of the game: header, corner close button, theme colors and optional scrolling.
/// </summary>
public class DialogDropTheBall : Dialog, FSingleTouchableInterface, FCapturedTouchableInterface
{
	protected RXScroller _scroller = null;
	protected float _scrollSpeed = 0.0f;
	protected float _scrollStartX = 0.0f;
	protected float _scrollStartY = 0.0f;
	protected float _scrollPreviousY = 0.0f;
	protected float _boundsMin;
	protected float _boundsMax;
	protected FSprite _headerBar = null;
	protected NMButton _buttonClose = null;
	/// <summary>
	/// The close button's laid-out y; UpdateScroller never lets the button rise above it.
	/// </summary>
	protected float _maxButtonCloseY = 0;
	/// <summary>
	/// Large, so the clamp in AddScroller starts the scroller at boundsMax.
	/// </summary>
	protected static float _lastScrollPosition = 100000;	
	protected Border _border = null;
	
	public DialogDropTheBall(string dialogId) : base(dialogId)
	{
		animationSpeed = 3.5f;
	}
	
	protected void StartContent()
	{
		StartContent(Defines.GUI_SPACING * 3, Defines.GUI_SPACING * 4, Defines.GUI_SPACING * 4, Defines.GUI_SPACING * 2, Defines.GUI_SPACING * 2);
	}
	
	protected void AddHeader(string text)
	{
		AddHeader(Defines.font, Defines.headerFontSize, text, ThemeManager.instance.headerColor, float.MaxValue);
	}
	
	protected void AddHeaderbackground()
	{
		// Wider than the scaled header spacer by 6 spacings and taller than the header by 4
		// spacings.
		_headerBackground = new FSliceSprite("Empty", 
			_headerSpacer.width * _headerSpacer.scale + Defines.GUI_SPACING * 6,
			_header.height + Defines.GUI_SPACING * 4, 0, 20, 0, 20);
		_headerBackground.x = _headerSpacer.x;
		_headerBackground.y = _headerSpacer.y;
		_content.AddStaticChild(_headerBackground);
		_headerBackground.MoveBehindOtherNode(_headerSpacer);
	}
	
	protected void AddDialogBackground()
	{
		AddDialogBackground("Blank");
		
		// Slightly larger than the background, by 4 in width and 2 in height, so the border frames
		// it.
		_border = new Border(_dialogBackground.width + 4, _dialogBackground.height + 2);
		_border.animate = false;
		AddChild(_border);
	}
	
	protected NMLabel CreateLabel(string text)
	{
		NMLabel l = new NMLabel(Defines.font, text, Defines.textFontSize, -1, -1);
		l.color = Defines.textColor;
		
		return l;
	}
	
	protected NMLabel CreateSmallLabel(string text)
	{
		NMLabel l = new NMLabel(Defines.font, text, Defines.textFontSizeSmall, -1, -1);
		l.color = Defines.textColor;
		
		return l;
	}
	
	protected FSprite CreateDummy(float height)
	{
		FSprite s = new FSprite("Blank");
		s.height = height;
		s.alpha = 0;
		
		return s;
	}
	
	protected FSprite AddLine(float length)
	{
		return AddLine(length, _content);
	}
	
	protected FSprite AddLine(float length, FSpacer spacer)
	{
		FSprite s = new FSprite("Blank");
		s.height = 4;
		s.width = length;
		s.color = ThemeManager.instance.borderColor;
		spacer.AddChild(s);
		
		return s;
	}
	
	protected NMButton CreateButton(string text)
	{
		NMButton b = NMButton.CreateWithLabel("Button", Defines.font, Defines.buttonFontSize, 
			ThemeManager.instance.buttonTextColor, text, Defines.buttonTextOffset, true, 10);
		
		return b;
	}
	
	protected NMButton CreateButtonWithBadge(string text, string badgeElementName)
	{
		NMButton b = NMButton.CreateWithLabelAndBadge("Button", Defines.font, Defines.buttonFontSize, 
			ThemeManager.instance.buttonTextColor, text, badgeElementName, Defines.buttonTextOffset, new Vector2(0, 2), Defines.GUI_SPACING * 2);
		
		return b;
	}
	
	protected void AddCornerCloseButton()
	{
		_buttonClose = NMButton.Create("Button_Close");
		_buttonClose.SetColors(Defines.headerTextColor, ThemeManager.instance.gameOverHightLightColor);
		// Enlarges the touch area by 3 beyond the sprite.
		_buttonClose.hitRect = _buttonClose.hitRect.CloneWithExpansion(3);
		_buttonClose.data = "Close";
		// Places the button one sprite width in from the right edge and one sprite height in from
		// the top edge.
		_buttonClose.x = _dialogBackground.width * 0.5f - _buttonClose.sprite.width * 1;
		_buttonClose.y = _dialogBackground.height * 0.5f - _buttonClose.sprite.height * 1;
		_content.AddStaticChild(_buttonClose);
	}
	
	protected NMButton CreateCheckBox(string text)
	{
		FSpacer spacer = new FSpacer(FSpacerType.Horizontal, false);
		spacer.spacing = Defines.GUI_SPACING * 2;
		
		NMLabel l = CreateLabel(text);
		l.color = ThemeManager.instance.textColor;
		spacer.AddChild(l);
		NMButton b = NMButton.Create("Checkbox_On");
		spacer.AddChild(b);
		spacer.UpdatePositions();
		
		_content.AddChild(spacer);
		
		return b;
	}
	
	/// <summary>
	/// Must run before AddCornerCloseButton, AddScroller and UpdateDialogColor, which use
	/// _dialogBackground or _border. Only FixedSize fits the content to the screen; Scrolling keeps
	/// the full size.
	/// </summary>
	protected void EndContent(DialogModes mode)
	{
		base.EndContent();
		AddDialogBackground();
		
		switch (mode) {
		case DialogModes.FixedSize:
			FitToScreen(_content.height);
			break;
		case DialogModes.Scrolling:
			break;
		}
	}
	
	/// <summary>
	/// Runs only for content taller than the screen, or when forced. With guiHalfHeight 240,
	/// background height 800 and spacing 4: boundsMax = 240 − 400 − 60 = −220, which stays at or
	/// below −25, and boundsMin = −240 + 400 + 6 = 166, which stays at or above 25.
	/// </summary>
	protected void AddScroller(bool force = false) {
		if (_dialogBackground.height > Core.guiHeight || force) {	
			float boundsMax = Core.guiHalfHeight - _dialogBackground.height * 0.5f - Defines.GUI_SPACING * 15;
			float boundsMin = -Core.guiHalfHeight + _dialogBackground.height * 0.5f + Defines.GUI_SPACING * 1.5f;
		
			boundsMax = Mathf.Min(-25, boundsMax);
			boundsMin = Mathf.Max(25, boundsMin);

			_scroller = new RXScroller(0.0f, boundsMax, boundsMin);
		
			float pos = _lastScrollPosition;
			pos = Mathf.Min(pos, _scroller.boundsMax);
			_scroller.SetPos(pos);
		
			_headerBar = new FSprite("Blank");
			_headerBar.color = ThemeManager.instance.dialogColor;
			_headerBar.alpha = 0.5f;
			_headerBar.width = Core.guiWidth * 1.2f;
			_headerBar.height = _header.height + Defines.GUI_SPACING * 4;
			_headerBar.y = _headerSpacer.y;
			_content.AddStaticChild(_headerBar);
		
			_headerSpacer.MoveToFront();
		
			// Taken after the close button is placed, so it is the upper limit used in
			// UpdateScroller.
			_maxButtonCloseY = _buttonClose.y;
		}
	}
	
	public override void HandleAddedToStage()
	{
		// Only scrolling dialogs take touches and per-frame updates; the removal handler undoes
		// both under the same check.
		if (_scroller != null) {
			EnableSingleTouch();
			ListenForUpdate(UpdateScroller);
		}
		
		UpdateDialogColor();

		base.HandleAddedToStage();
	}
	
	public override void HandleRemovedFromStage()
	{
		if (_scroller != null) {
			DisableSingleTouch();
			RemoveListenForUpdate();
		}
			
		base.HandleRemovedFromStage();
	}
	
	protected void UpdateDialogColor() {
		if (_darkener != null) {
			// The darkener gets the dialog color halfway to black, whether it is a sprite or a
			// button.
			Color darkenColor = Color.Lerp(ThemeManager.instance.dialogColor, Color.black, 0.5f);
			
			if (_darkener is FSprite) {
				FSprite darkenSprite = (FSprite)_darkener;
				darkenSprite.color = darkenColor;
			}
			
			if (_darkener is FButton) {
				FButton darkenButton = (FButton)_darkener;
				darkenButton.sprite.color = darkenColor;
			}
			
		}
		_dialogBackground.color = ThemeManager.instance.dialogColor;
		_border.SetColor(ThemeManager.instance.dialogBorderColor);
		
		if (_header != null) {
			_header.color = ThemeManager.instance.headerColor;
		}
		
		if (_headerBar != null) {
			_headerBar.color = ThemeManager.instance.dialogColor;
		}
		
		if (_buttonClose != null) {
			_buttonClose.SetColors(ThemeManager.instance.headerColor, ThemeManager.instance.gameOverHightLightColor);
			_buttonClose.SetTextColor(ThemeManager.instance.headerColor);
		}
	}
	
	/// <summary>
	/// Moves the dialog so that y = −pos − 25, and resets x only when idle so show and hide
	/// animations are not disturbed. The close button's local y cancels the dialog offset, keeping
	/// it below the header and safe area on screen, but never above its laid-out y. Once it is 50
	/// units below that point the header is fully faded in; at 25 units the factor is 0.5, the
	/// header spacer sits 9 below the button, and the bar alpha is 0.375.
	/// </summary>
	public void UpdateScroller()
	{
		_scroller.Update();
		if (_state == DialogStates.Idle) {
			x = 0;
		}
		y = -_scroller.GetPos() - 25;
		
		_buttonClose.y = -y + Core.guiHalfHeight - _header.height - Core.safeAreaTop;
		_buttonClose.y = Mathf.Min(_buttonClose.y, _maxButtonCloseY);
		
		float fadeFactor = Mathf.Clamp01((_maxButtonCloseY - _buttonClose.y) / 50);
		_headerSpacer.y = NMMath.Lerp(_buttonClose.y - 18, _buttonClose.y, fadeFactor);
		_headerBar.y = _buttonClose.y;
		_headerBar.alpha = NMMath.Lerp(0, 0.75f, fadeFactor);
	}
	
	public bool HandleSingleTouchBegan(FTouch touch)
	{
		// The start y kept here is what DialogChallenges compares against to tell a tap from a
		// drag; returning true claims the touch.
		_scroller.BeginDrag(touch.position.y);
		_scrollStartY = touch.position.y;
		
		return true;
	}
	
	public void HandleSingleTouchMoved(FTouch touch)
	{
		_scroller.UpdateDrag(touch.position.y);
	}
	
	public void HandleSingleTouchEnded(FTouch touch)
	{
		_scroller.EndDrag(touch.position.y);
	}
	
	public void HandleSingleTouchCanceled(FTouch touch)
	{
		// A cancelled touch ends the drag just like a release.
		HandleSingleTouchEnded(touch);
	}
}
