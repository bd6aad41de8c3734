using Managers;
using UnityEngine;

/// <summary>
/// The behaviour the scene starts the game with: it sets up Futile and its stages, loads the saved
/// data, the language, the font, the themes and the sound, and then runs the pages every frame.
/// </summary>
public class DropTheBallMain : MonoBehaviour
{
	public static DropTheBallMain instance;

	public static FStage stageBackground;
	public static FStage stageBackgroundFixed;
	public static FStage stageGame;
	public static FStage stageFixed;
	public static FStage stageForeground;
	public static FStage stageMenu;
	public static FStage stageMessageBar;

	public BallGame game;

	void Start()
	{
		instance = this;

		gameObject.AddComponent<Futile>().Init(640, 1136, 2);
		Futile.atlasManager.LoadAtlas("Atlases/Game");
		Core.guiWidth = Futile.screen.width;
		Core.guiHeight = Futile.screen.height;
		Core.guiHalfHeight = Futile.screen.halfHeight;

		Futile.AddStage(stageBackground = new FStage("Background"));
		Futile.AddStage(stageBackgroundFixed = new FStage("BackgroundFixed"));
		Futile.AddStage(stageGame = new FStage("Game"));
		Futile.AddStage(stageFixed = new FStage("Fixed"));
		Futile.AddStage(stageForeground = new FStage("Foreground"));
		// The menu, its dialogs and the editor are drawn over the game's layers.
		Futile.AddStage(stageMenu = new FStage("Menu"));
		Futile.AddStage(stageMessageBar = new FStage("MessageBar"));

		JalneRen.Settings.instance.Load();
		Stats.instance.Load();
		string language = JalneRen.Settings.instance.language;
		TextManager.GetInstance().LoadLanguage(language.Length > 0 ? language : TextManager.languages[0]);
		Defines.font = Resources.Load<Font>("Main");

		// The themes are read once per run; a restarted main keeps them.
		if (ThemeManager.instance.nrOfThemes == 0)
		{
			ThemeManager.instance.Init();
		}
		SoundPlayer.instance.Init();

		game = new BallGame();
		game.HideGui();
		game.background = new Background();
		Futile.stage.AddChild(game.background);
		PageManager.instance.ShowPage(new Menu());
	}

	/// <summary>
	/// The game runs while it is on the game page.
	/// </summary>
	void Update()
	{
		Core.time = Time.deltaTime;
		PageManager.instance.Update(Core.time);
		MessageBar.instance.Update(Core.time);
		if (game.stage != null)
		{
			game.Update(Core.time);
		}
	}

	public void StartMopubTest()
	{
		AdNetwork.EnableSandbox();
	}
}
