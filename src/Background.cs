/// <summary>
/// The screen's background in the theme's background colour.
/// </summary>
public class Background : FContainer
{
	private FSprite _sprite;

	public Background()
	{
		_sprite = new FSprite("Blank");
		_sprite.width = Futile.screen.width;
		_sprite.height = Futile.screen.height;
		_sprite.color = ThemeManager.instance.backgroundColor;
		AddChild(_sprite);
		ThemeManager.instance.ThemeSwitched += delegate()
		{
			_sprite.color = ThemeManager.instance.backgroundColor;
		};
	}
}
