using UnityEngine;

/// <summary>
/// Text wrapping and the set-ups of the game's particle effects.
/// </summary>
public static class Effects
{
	/// <summary>
	/// Breaks the label's text into lines at spaces so that no line is wider than maxWidth; a
	/// single word wider than that keeps a line of its own.
	/// </summary>
	public static void WrapToFitWidth(NMLabel label, float maxWidth)
	{
		string[] words = label.text.Replace('\n', ' ').Split(' ');
		string wrapped = string.Empty;
		string line = string.Empty;
		foreach (string word in words)
		{
			string candidate = line.Length == 0 ? word : line + " " + word;
			label.text = candidate;
			if (label.width > maxWidth && line.Length > 0)
			{
				wrapped += line + "\n";
				line = word;
			}
			else
			{
				line = candidate;
			}
		}
		label.text = wrapped + line;
	}

	/// <summary>
	/// Dust thrown out to about the radius, falling and shrinking.
	/// </summary>
	public static void initEmitter_Blast_Dust(ParticleEmitter emitter, Vector2 position, float radius, Color color)
	{
		emitter.position = position;
		emitter.color = color;
		emitter.life = 0.6f;
		emitter.speed = radius / emitter.life;
		emitter.gravity = 150.0f;
		emitter.startScale = 1.5f;
		emitter.endScale = 0.0f;
		emitter.Emit(16);
	}

	/// <summary>
	/// Turning sparkles flung out past the radius.
	/// </summary>
	public static void InitEmitter_Fever_Sparkle_Blast(ParticleEmitter emitter, Vector2 position, float radius, Color color)
	{
		emitter.position = position;
		emitter.color = color;
		emitter.life = 0.8f;
		emitter.speed = radius * 1.5f / emitter.life;
		emitter.spin = 360.0f;
		emitter.startScale = 1.0f;
		emitter.endScale = 0.2f;
		emitter.Emit(16);
	}
}
