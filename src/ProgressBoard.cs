/// <summary>
/// The menu's medal board: how many medals are bronze, silver and gold, read from the counters.
/// </summary>
public class ProgressBoard : FSpacer
{
	public static ProgressBoard instance;

	public ProgressBoard() : base(FSpacerType.Horizontal, false)
	{
		instance = this;
		spacing = Defines.GUI_SPACING * 4;
		UpdateProgress();
	}

	public void UpdateProgress()
	{
		int[] counts = new int[Medal.valueThresholds.Length];
		foreach (int collected in Stats.instance.medalsCollected)
		{
			for (int value = 0; value <= Stats.instance.DetermineMedalValue(collected); value++)
			{
				counts[value]++;
			}
		}
		RemoveAllChildren();
		for (int value = 0; value < counts.Length; value++)
		{
			Medal medal = new Medal(0, value, counts[value], 0.6f);
			medal.label.color = ThemeManager.instance.borderColor;
			AddChild(medal);
		}
		UpdatePositions();
	}
}
