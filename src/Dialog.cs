/*
 * Sets up a dialog and runs its slide animation. A subclass builds the dialog in order:
 * StartContent, then AddHeader and its own rows, then EndContent, AddDialogBackground and
 * FitToScreen. Show puts a darkener and the dialog on the menu stage. It then drives one
 * pre-update handler through Showing to Idle, and Hide drives it through Hiding to Hidden. Only
 * when the hide finishes are both nodes removed and SignalHidden raised.
 */
using System;
using UnityEngine;

public enum DialogModes { FixedSize, Scrolling }

public enum DialogAnimations { SlideRight, SlideUp, SlideDown }

public enum DialogStates { Hidden, Showing, Idle, Hiding }

/// <summary>
/// A dialog over a darkened screen: a header and content laid out in a column on a background.
/// Show slides it in from the left; Hide slides it out and then tells the opener through
/// SignalHidden, with the data of the button that closed it.
/// </summary>
public class Dialog : FContainer
{
	/// <summary>
	/// Raised once per completed hide, after the dialog and its darkener have left the stage.
	/// </summary>
	public event Action<Dialog> SignalHidden;

	public string dialogId;
	public float animationSpeed = 2.0f;

	/// <summary>
	/// When true, the darkener is a full-screen button, so touches behind the dialog land on it
	/// rather than on what lies underneath.
	/// </summary>
	protected bool _darkenConsumesClicks = true;
	protected FSpacer _content;
	protected FSpacer _headerSpacer;
	protected NMLabel _header;
	protected FSliceSprite _headerBackground;
	protected FSprite _dialogBackground;
	protected FNode _darkener;
	protected DialogStates _state = DialogStates.Hidden;
	protected object _lastPressedButtonData;

	private DialogAnimations _animation;
	private float _progress;

	public Dialog(string dialogId)
	{
		this.dialogId = dialogId;
	}

	/// <summary>
	/// Call this before the other layout methods, because they all use _content.
	/// </summary>
	protected void StartContent(float spacing, float marginTop, float marginBottom, float marginLeft, float marginRight)
	{
		_content = new FSpacer(FSpacerType.Vertical, false);
		_content.spacing = spacing;
		_content.marginTop = marginTop;
		_content.marginBottom = marginBottom;
		_content.marginLeft = marginLeft;
		_content.marginRight = marginRight;
		AddChild(_content);
	}

	/// <summary>
	/// A header wider than maxWidth is scaled down to it.
	/// </summary>
	protected void AddHeader(Font font, int fontSize, string text, Color color, float maxWidth)
	{
		_headerSpacer = new FSpacer(FSpacerType.Horizontal, false);
		_header = new NMLabel(font, text, fontSize);
		_header.color = color;
		if (_header.width > maxWidth)
		{
			// For example, a header 400 wide with a maxWidth of 300 gets a scale of 0.75.
			_header.scale = maxWidth / _header.width;
		}
		_headerSpacer.AddChild(_header);
		_headerSpacer.UpdatePositions();
		_content.AddChild(_headerSpacer);
	}

	protected void EndContent()
	{
		// The spacer is created without auto-update, so positions and size exist only after this
		// call. AddDialogBackground reads that size, so EndContent must come first.
		_content.UpdatePositions();
	}

	protected void AddDialogBackground(string elementName)
	{
		_dialogBackground = new FSprite(elementName);
		_dialogBackground.width = _content.width;
		_dialogBackground.height = _content.height;
		AddChild(_dialogBackground);
		_dialogBackground.MoveBehindOtherNode(_content);
	}

	/// <summary>
	/// A dialog taller than the screen, less a margin, is scaled down to fit.
	/// </summary>
	protected void FitToScreen(float height)
	{
		// For example, with 900 available and a dialog 1200 tall, the scale becomes 0.75.
		float available = Core.guiHeight - Core.safeAreaTop - Core.safeAreaBottom - Defines.GUI_SPACING * 4;
		if (height > available)
		{
			scale = available / height;
		}
	}

	public void Show()
	{
		if (_darkenConsumesClicks)
		{
			FButton button = new FButton("Blank");
			// The hit rect is twice the screen's size, centred on the origin, so every touch
			// anywhere lands on it.
			button.hitRect = new Rect(-Futile.screen.width, -Futile.screen.height, Futile.screen.width * 2, Futile.screen.height * 2);
			button.sprite.width = Futile.screen.width * 2;
			button.sprite.height = Futile.screen.height * 2;
			_darkener = button;
		}
		else
		{
			FSprite sprite = new FSprite("Blank");
			sprite.width = Futile.screen.width * 2;
			sprite.height = Futile.screen.height * 2;
			_darkener = sprite;
		}
		_darkener.alpha = 0.0f;
		DropTheBallMain.stageMenu.AddChild(_darkener);
		// Adding the darkener first keeps the dialog drawn above it.
		DropTheBallMain.stageMenu.AddChild(this);

		_state = DialogStates.Showing;
		_progress = 0.0f;
		// The dialog starts one screen width to the left and slides to x = 0.
		x = -Futile.screen.width;
		ListenForPreUpdate(HandleAnimation);
	}

	public void Hide(DialogAnimations animation)
	{
		// A repeated Hide is ignored, so SignalHidden cannot fire twice. A Hide while still
		// showing restarts progress and slides from the centre position.
		if (_state == DialogStates.Hidden || _state == DialogStates.Hiding)
		{
			return;
		}
		_animation = animation;
		_state = DialogStates.Hiding;
		_progress = 0.0f;
	}

	private void HandleAnimation()
	{
		// At the default speed of 2, each phase lasts half a second.
		_progress = Mathf.Min(1.0f, _progress + Core.time * animationSpeed);
		float p = EaseMethods.easeMethodInOutSine(_progress);
		if (_state == DialogStates.Showing)
		{
			x = NMMath.Lerp(-Futile.screen.width, 0.0f, p);
			_darkener.alpha = 0.5f * p;
			if (_progress >= 1.0f)
			{
				_state = DialogStates.Idle;
			}
		}
		else if (_state == DialogStates.Hiding)
		{
			if (_animation == DialogAnimations.SlideRight)
			{
				x = NMMath.Lerp(0.0f, Futile.screen.width, p);
			}
			else
			{
				// SlideUp leaves by the top of the screen and SlideDown by the bottom.
				y = NMMath.Lerp(0.0f, _animation == DialogAnimations.SlideUp ? Futile.screen.height : -Futile.screen.height, p);
			}
			_darkener.alpha = 0.5f * (1.0f - p);
			if (_progress >= 1.0f)
			{
				_state = DialogStates.Hidden;
				_darkener.RemoveFromContainer();
				RemoveFromContainer();
				if (SignalHidden != null)
				{
					SignalHidden(this);
				}
			}
		}
	}

	public DialogStates state
	{
		get { return _state; }
	}

	public object lastPressedButtonData
	{
		get { return _lastPressedButtonData; }
	}
}
