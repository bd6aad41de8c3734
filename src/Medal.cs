using UnityEngine;

/// <summary>
/// A medal's badge: its icon in bronze, silver or gold, with how often it was collected.
/// </summary>
public class Medal : FContainer
{
	/// <summary>
	/// The text keys of the medals' descriptions, by medal id.
	/// </summary>
	public static string[] descriptions = { "MEDAL_SCORE_50", "MEDAL_SCORE_100", "MEDAL_SCORE_200", "MEDAL_CLEAR", "MEDAL_REMOVE_7", "MEDAL_REMOVE_X7" };

	/// <summary>
	/// How often a medal must be collected for bronze, silver and gold.
	/// </summary>
	public static int[] valueThresholds = { 1, 10, 50 };

	private static Color[] _valueColors = { NMMath.GetColorFromHex(0xCD7F32), NMMath.GetColorFromHex(0xC0C0C0), NMMath.GetColorFromHex(0xFFD700) };

	public int medalId;
	public int value;
	public int collectTimes;

	public FLabel label;

	private FSprite _sprite;
	private FSprite _sparkle;

	public Medal(int medalId, int value, int collectTimes, float scale)
	{
		this.medalId = medalId;
		this.value = value;
		this.collectTimes = collectTimes;

		_sprite = new FSprite("Medal_" + medalId);
		_sprite.color = _valueColors[value];
		_sprite.scale = scale;
		AddChild(_sprite);

		label = new FLabel("Font_Score", "" + collectTimes);
		label.scale = scale;
		label.y = -_sprite.height * 0.5f;
		AddChild(label);
	}

	public float width
	{
		get { return _sprite.width; }
	}

	public float height
	{
		get { return _sprite.height; }
	}

	/// <summary>
	/// A glint that turns over the medal.
	/// </summary>
	public void Sparkle()
	{
		if (_sparkle == null)
		{
			_sparkle = new FSprite("Particles/Sparkle");
			_sparkle.scale = _sprite.scale;
			AddChild(_sparkle);
			ListenForUpdate(HandleUpdate);
		}
	}

	private void HandleUpdate()
	{
		_sparkle.rotation += 90.0f * Core.time;
	}
}
