/*
 * Makes a button that shrinks slightly while pressed and springs back when released, as touch
 * feedback. The constructor registers HandleUpdateScale for per-frame updates. That handler eases
 * whichever background is active toward the pressed or released scale, makes the label and
 * optional content follow it, counts how long the press lasts and plays a sound once per press.
 * When a label is wider than the button art, AddLabel, AddLabelAndBadge or UpdateWidth put a
 * stretched slice sprite behind it. That slice sprite then takes over the scaling, the colouring
 * and the hit area.
 */
using UnityEngine;

//a button that scales a little bit to be able to work on mobile phones
public class FButtonScale : FButton
{
	/// <summary>
	/// Set on the first pressed frame and cleared on release, so the "Button" sound plays once per
	/// press rather than every frame.
	/// </summary>
	private bool _soundPlayed = false;
	/// <summary>
	/// Stays null until a label or width needs more room than the button art, and it replaces
	/// _sprite for scaling and colouring from then on.
	/// </summary>
	private FSliceSprite _sliceSprite;
	private float _innerPaddingWhenScaled;
	public FSpacer content;
	/// <summary>
	/// Seconds the button has been held in its current press; it is reset to 0 on every frame the
	/// button is not down.
	/// </summary>
	public float downTime;
	public bool scaleOnPress = true;

	public FButtonScale(string upElementName, float innerPaddingWhenScaled = 10f) : base(upElementName)
	{
		_innerPaddingWhenScaled = innerPaddingWhenScaled;
		ListenForUpdate (HandleUpdateScale);
	}

	public override FLabel AddLabel (string fontName, string text, UnityEngine.Color color)
	{
		base.AddLabel (fontName, text, color);

		// The label needs its width plus the padding on both sides; for example, a 180-wide label
		// with 10 padding needs 200, so a 150-wide sprite gets a 200-wide slice.
		if (_label.textRect.width + _innerPaddingWhenScaled*2f > _sprite.width)
		{
			_sliceSprite = new FSliceSprite (_sprite.element, _label.textRect.width + _innerPaddingWhenScaled*2f, _sprite.height, 0f, 20f, 20f, 20f);
			AddChild (_sliceSprite);
			// The slice is sent back first and then _sprite, so the hidden _sprite ends up behind
			// the slice and the label stays in front.
			_sliceSprite.MoveToBack ();
			_sprite.MoveToBack ();
			_sprite.alpha = 0f;
			_sprite.width = _sliceSprite.width;
			_sprite.height = 0.9f;
			// The touch area is switched to the slice so the whole widened button responds to
			// touches.
			hitRect = _sliceSprite.textureRect;
		}
		return _label;
	}

	public FLabel AddLabelAndBadge(string fontName, string text, string badgeElement, UnityEngine.Color color)
	{
		base.AddLabel (fontName, text, color);
		var badge = new FSprite (badgeElement);

		AddChild(badge);

		// Moves the label right by half the badge width. With a 20-wide badge and a 100-wide label
		// at x 0, the label goes to x 10 and spans -40 to 60. The badge goes to x -50 and spans
		// -60 to -40.
		_label.x += badge.width *0.5f;
		badge.x = _label.x - _label.textRect.width*0.5f- badge.width*0.5f;

		if (_label.textRect.width + badge.width +_innerPaddingWhenScaled*2f > _sprite.width)
		{
			_sliceSprite = new FSliceSprite (_sprite.element, _label.textRect.width + badge.width + _innerPaddingWhenScaled*2f, _sprite.height, 0f, 0f, 20f, 0f);
			AddChild (_sliceSprite);
			_sliceSprite.MoveToBack ();
			_sprite.MoveToBack ();
			_sprite.alpha = 0f;
			_sprite.width = _sliceSprite.width;
			hitRect = _sliceSprite.textureRect;
		}
		return _label;
	}

	public void UpdateWidth(float newWidth)
	{
		// Only grows the button; a newWidth that still fits inside the current sprite leaves
		// everything unchanged.
		if (newWidth + _innerPaddingWhenScaled*2f > _sprite.width)
		{
			if (_sliceSprite != null)
			{
				// Any earlier slice is detached before a new one is made, so repeated calls keep a
				// single slice child.
				_sliceSprite.RemoveFromContainer();
				_sliceSprite = null;
			}
			_sliceSprite = new FSliceSprite (_sprite.element, newWidth + _innerPaddingWhenScaled*2f, _sprite.textureRect.height, 0f, 20f, 20f, 20f);
			AddChild (_sliceSprite);
			_sliceSprite.MoveToBack ();
			_sprite.MoveToBack ();
			_sprite.alpha = 0f;
			_sprite.width = _sliceSprite.width;
			_sprite.height *= 0.9f;
			hitRect = _sliceSprite.textureRect;
		}
	}

	public override void SetColors (Color upColor, Color downColor)
	{
		base.SetColors (upColor,downColor);
		if (_sliceSprite != null)
		{
			// The slice is not known to the base class, so it is recoloured here to match the
			// current press state.
			if (_isTouchDown)
			{
				_sliceSprite.color = _downColor;
			}
			else
			{
				_sliceSprite.color = _upColor;
			}
		}
	}

	protected virtual void HandleUpdateScale ()
	{
		if (!scaleOnPress)
			return;
		
		if (_isTouchDown)
		{
			downTime += Time.deltaTime;
			if (_sliceSprite != null)
			{
				// While held, the slice's current scale, the 0.9 target and a rate of 5 times
				// Time.fixedDeltaTime go to NMMath.Merge on every frame.
				_sliceSprite.scale = NMMath.Merge(_sliceSprite.scale,0.9f,5f*Time.fixedDeltaTime);
			}
			else
			{
				sprite.scale = NMMath.Merge(sprite.scale,0.9f,5f*Time.fixedDeltaTime);
			}
			if (label != null)
			{
				// The label copies whichever background is active, so text and button art always
				// show the same scale.
				label.scale = _sliceSprite != null ? _sliceSprite.scale : _sprite.scale;
			}
			if (content!= null)
			{
				content.scale = _sliceSprite != null ? _sliceSprite.scale : _sprite.scale;    
			} 
			if (!_soundPlayed)
			{
				SoundPlayer.instance.PlaySound("Button");
				_soundPlayed = true;
			}
		}
		else
		{
			// On release the press timer restarts and the background is eased back toward full
			// size 1 by the same rate.
			downTime = 0f;
			if (_sliceSprite != null)
			{
				_sliceSprite.scale = NMMath.Merge(_sliceSprite.scale,1f,5f*Time.fixedDeltaTime);
			}
			else
			{
				sprite.scale = NMMath.Merge(sprite.scale,1f,5f*Time.fixedDeltaTime);
			}
			if (label != null)
			{
				label.scale = _sliceSprite != null ? _sliceSprite.scale : _sprite.scale;
			}
			if (content!= null)
			{
				content.scale = _sliceSprite != null ? _sliceSprite.scale : _sprite.scale;    
			} 
			_soundPlayed = false;
		}
	}
}
