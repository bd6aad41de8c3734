/*
 * Reset starts a float of the given duration. Each Update then lifts the label up to 30 units on
 * an eased curve, blends its colour between the theme's two floater colours and fades it out. At
 * the end it marks itself Done and tells the game once.
 */
using UnityEngine;

/// <summary>
/// A score text that rises and fades from where a peg went.
/// </summary>
public class Floater : FContainer
{
	private FLabel _label;
	private float _duration;
	private float _progress;

	public BallGame game;
	public FloaterStates state;

	public Floater()
	{
		_label = new FLabel("Font_Score", " ");
		AddChild(_label);
	}

	public void Reset(float duration)
	{
		_duration = duration;
		_progress = 0.0f;
		state = FloaterStates.Floating;
	}

	public string text
	{
		get { return _label.text; }
		set { _label.text = value; }
	}

	public void Update(float time)
	{
		if (state == FloaterStates.Done)
		{
			return;
		}
		// A duration of 0 makes the step infinite, and the clamp to 1 ends the float on the first
		// Update.
		_progress = Mathf.Min(1.0f, _progress + time / _duration);
		_label.y = NMMath.Lerp_ease(0.0f, 30.0f, _progress, EaseMethods.easeMethodOutCubic);
		_label.color = Color.Lerp(ThemeManager.instance.floaterColor1, ThemeManager.instance.floaterColor2, _progress);
		// Fading by the square of progress keeps the text clear early on: at half progress the
		// alpha is still 0.75.
		_label.alpha = 1.0f - _progress * _progress;
		if (_progress >= 1.0f)
		{
			state = FloaterStates.Done;
			game.FloaterCollected();
		}
	}
}
