// Stand-in for the Futile 2D library: a button of a sprite and an optional label that raises
// SignalRelease when a touch begins and ends inside its hit rect.
using System;
using UnityEngine;

public class FButton : FContainer, FSingleTouchableInterface
{
	protected FSprite _sprite;
	protected FLabel _label;
	protected bool _isTouchDown;
	protected Color _upColor = Color.white;
	protected Color _downColor = Color.white;

	public object data;
	public bool isEnabled = true;
	public Rect hitRect;

	public event Action<FButton> SignalRelease;

	public FButton(string upElementName)
	{
		_sprite = new FSprite(upElementName);
		AddChild(_sprite);
		hitRect = _sprite.textureRect;
	}

	public FSprite sprite { get { return _sprite; } }
	public FLabel label { get { return _label; } }

	/// <summary>
	/// A label the button has already takes the text and colour; otherwise one of the font is made.
	/// </summary>
	public virtual FLabel AddLabel(string fontName, string text, Color color)
	{
		if (_label == null)
			_label = new FLabel(fontName, text);
		_label.text = text;
		_label.color = color;
		AddChild(_label);
		return _label;
	}

	public virtual void SetColors(Color upColor, Color downColor)
	{
		_upColor = upColor;
		_downColor = downColor;
		_sprite.color = _isTouchDown ? _downColor : _upColor;
	}

	public override void HandleAddedToStage()
	{
		base.HandleAddedToStage();
		EnableSingleTouch();
	}

	public override void HandleRemovedFromStage()
	{
		base.HandleRemovedFromStage();
		DisableSingleTouch();
		_isTouchDown = false;
	}

	public bool HandleSingleTouchBegan(FTouch touch)
	{
		if (!isEnabled || !hitRect.Contains(GlobalToLocal(touch.position)))
			return false;
		_isTouchDown = true;
		_sprite.color = _downColor;
		return true;
	}

	public void HandleSingleTouchMoved(FTouch touch)
	{
	}

	public void HandleSingleTouchEnded(FTouch touch)
	{
		_isTouchDown = false;
		_sprite.color = _upColor;
		if (hitRect.Contains(GlobalToLocal(touch.position)) && SignalRelease != null)
			SignalRelease(this);
	}

	public void HandleSingleTouchCanceled(FTouch touch)
	{
		_isTouchDown = false;
		_sprite.color = _upColor;
	}
}
