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
}
