/*
 * Lays out a back sprite, a medal, its description and an "x" count in a row centred on x = 0. It
 * then drives its own alpha each frame: after the delay it fades in, holds, fades out and removes
 * itself. width and height report the laid-out size.
 */
using UnityEngine;

/// <summary>
/// A strip telling of a medal just collected: the medal, its description and how often it was
/// collected. It fades in after its delay, stays two seconds, fades out and removes itself.
/// </summary>
public class MedalBar : FContainer
{
	private const float FadeTime = 0.25f;
	private const float StayTime = 2.0f;

	private float _width;
	private float _height;
	private float _delay;
	private float _time;

	public MedalBar(int medalId, int amount, Color backColor, Color textColor, float delay)
	{
		_delay = delay;

		FSprite back = new FSprite("Blank");
		back.color = backColor;
		AddChild(back);

		Medal medal = new Medal(medalId, Mathf.Max(0, Stats.instance.DetermineMedalValue(amount)), amount, 0.6f);
		AddChild(medal);

		NMLabel description = new NMLabel(Defines.font, TextManager.GetInstance().GetText(Medal.descriptions[medalId]), Defines.textFontSizeSmall);
		description.color = textColor;
		AddChild(description);

		NMLabel count = new NMLabel(Defines.font, "x" + amount, Defines.textFontSizeSmall);
		count.color = textColor;
		AddChild(count);

		float spacing = Defines.GUI_SPACING * 2.0f;
		// One spacing sits before the medal, one between each pair and one after the count, so
		// widths 40, 100 and 20 with spacing 10 give 200.
		_width = medal.width + description.width + count.width + spacing * 4.0f;
		_height = Mathf.Max(medal.height, description.height) + spacing;

		float left = -_width * 0.5f + spacing;
		medal.x = left + medal.width * 0.5f;
		description.x = medal.x + medal.width * 0.5f + spacing + description.width * 0.5f;
		count.x = description.x + description.width * 0.5f + spacing + count.width * 0.5f;

		back.width = _width;
		back.height = _height;

		alpha = 0.0f;
		ListenForUpdate(HandleUpdate);
	}

	private void HandleUpdate()
	{
		_time += Core.time;
		float t = _time - _delay;

		if (t > FadeTime * 2.0f + StayTime)
		{
			RemoveListenForUpdate();
			RemoveFromContainer();
			return;
		}

		// Alpha is the distance to the nearer fade edge divided by FadeTime, then clamped. So t =
		// 0.1 gives 0.4, t = 1 gives 1, and a negative t during the delay gives 0.
		alpha = Mathf.Clamp01(Mathf.Min(t, FadeTime * 2.0f + StayTime - t) / FadeTime);
	}

	public float width
	{
		get { return _width; }
	}

	public float height
	{
		get { return _height; }
	}
}
