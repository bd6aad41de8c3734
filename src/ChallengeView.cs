/*
 * Builds a challenge's cell once: a themed background, a label that SetText fills in later, and a
 * badge that is added only if the challenge was already cleared when the cell was made. Animate
 * lets that badge grow in with a short, springy pop; cells without a badge ignore it.
 */
using UnityEngine;

/// <summary>
/// A challenge's cell in the challenges dialog: its number, and a badge once it is cleared.
/// </summary>
public class ChallengeView : FContainer
{
	private ChallengeInfo _challengeInfo;
	private FSprite _background;
	private FSprite _badge;
	private NMLabel _label;
	private float _animation;

	public ChallengeView(ChallengeInfo challengeInfo)
	{
		_challengeInfo = challengeInfo;

		_background = new FSprite("Challenge");
		_background.color = ThemeManager.instance.buttonColor;
		AddChild(_background);

		_label = new NMLabel(Defines.font, " ", Defines.textFontSize);
		_label.color = ThemeManager.instance.buttonTextColor;
		AddChild(_label);

		if (ChallengeData.instance.IsChallengeCleared(challengeInfo.id))
		{
			_badge = new FSprite("Challenge_Cleared");
			_badge.color = ThemeManager.instance.selectionColor;
			// Each offset is half the background's size less half the badge's. For example, a
			// background 100 wide and a badge 20 wide give x = 50 - 10 = 40.
			_badge.x = _background.width * 0.5f - _badge.width * 0.5f;
			_badge.y = _background.height * 0.5f - _badge.height * 0.5f;
			AddChild(_badge);
		}
	}

	public void SetText(string text)
	{
		_label.text = text;
	}

	/// <summary>
	/// The cleared badge pops in.
	/// </summary>
	public void Animate()
	{
		if (_badge != null)
		{
			// The badge is hidden at scale 0 until the first update grows it.
			_animation = 0.0f;
			_badge.scale = 0.0f;
			ListenForUpdate(HandleUpdate);
		}
	}

	private void HandleUpdate()
	{
		// Progress rises at twice the frame time, so the pop takes half a second. With frames of
		// 1/60 s it ends after 30 frames, and the OutBack ease overshoots before it settles.
		_animation = Mathf.Min(1.0f, _animation + Core.time * 2.0f);
		_badge.scale = NMMath.Lerp_ease(0.0f, 1.0f, _animation, EaseMethods.easeMethodOutBack);
		if (_animation >= 1.0f)
		{
			RemoveListenForUpdate();
		}
	}

	public ChallengeInfo challengeInfo
	{
		get { return _challengeInfo; }
	}

	public float width
	{
		get { return _background.width; }
	}

	public float height
	{
		get { return _background.height; }
	}
}
