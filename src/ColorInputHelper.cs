using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Made by the debug panel with itself: each frame it applies the hex colours edited in the panel
/// to ThemeManager's fields of the same names and to the peg colours, and refreshes the theme when
/// one changed. Text that is not yet a whole colour is left alone.
/// </summary>
public class ColorInputHelper : FNode
{
	private static Regex _hex = new Regex("^#?([0-9a-fA-F]{6}|[0-9a-fA-F]{8})$");

	private SecretPopUp _popUp;

	public ColorInputHelper(SecretPopUp popUp)
	{
		_popUp = popUp;
		Futile.stage.AddChild(this);
		ListenForUpdate(HandleUpdate);
	}

	private void HandleUpdate()
	{
		ThemeManager theme = ThemeManager.instance;
		bool changed = false;
		for (int i = 0; i < _popUp.colorNames.Length; i++)
		{
			FieldInfo field = typeof(ThemeManager).GetField(_popUp.colorNames[i]);
			if (field != null && _popUp.colors[i] != null && _hex.IsMatch(_popUp.colors[i]))
			{
				Color color = NMMath.HexToColor(_popUp.colors[i]);
				if ((Color)field.GetValue(theme) != color)
				{
					field.SetValue(theme, color);
					changed = true;
				}
			}
		}
		for (int i = 0; i < _popUp.pegColors.Length && i < theme.pegColors.Count; i++)
		{
			if (_hex.IsMatch(_popUp.pegColors[i]))
			{
				Color color = NMMath.HexToColor(_popUp.pegColors[i]);
				if (theme.pegColors[i] != color)
				{
					theme.pegColors[i] = color;
					changed = true;
				}
			}
		}
		if (changed)
		{
			theme.RefreshTheme();
		}
	}
}
