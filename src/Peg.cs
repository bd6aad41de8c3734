using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A peg in the field: it shows its colour and the hits it still needs, and is removed when they
/// run out, when a fever ball touches it or when a bomb's blast reaches it.
/// </summary>
public class Peg : MonoBehaviour
{
	private World _world;
	private FSprite _sprite;
	private FLabel _label;
	private FSprite _cross;
	private Color _color;
	private bool _bombed;
	private float _bombDelay;

	public BallGame game;
	public FContainer holder;
	public PegTypes pegType;
	public int hitsNeeded;
	public int hitsNeededAtStart;
	public int pegNr;
	public int rowNr;
	public float rotation;
	public float rotationSpeed;
	/// <summary>
	/// Whether balls hit the peg. It hides Behaviour.enabled, so a disabled peg still updates.
	/// </summary>
	public new bool enabled;
	public bool shaking;
	public bool removing;
	public bool obsolete;

	public static Peg Create(World world)
	{
		Peg peg = new GameObject("Peg").AddComponent<Peg>();
		peg._world = world;
		peg.holder = new FContainer();
		world.pegHolder.AddChild(peg.holder);
		return peg;
	}

	public void Init(float x, float y, int hitsNeeded, int pegNr, int rowNr, PegTypes pegType)
	{
		this.x = x;
		this.y = y;
		this.hitsNeeded = hitsNeeded;
		hitsNeededAtStart = hitsNeeded;
		this.pegNr = pegNr;
		this.rowNr = rowNr;
		this.pegType = pegType;

		_sprite = new FSprite(pegType == PegTypes.Square ? "Square" : pegType == PegTypes.Heptagon ? "Peg7" : "Peg");
		_sprite.scale = 0.75f;
		holder.AddChild(_sprite);
		_label = new FLabel("Font_Score", "");
		holder.AddChild(_label);

		rotation = 0.0f;
		rotationSpeed = pegType == PegTypes.Square ? (NMRandom.Int(2) == 0 ? -30.0f : 30.0f) : 0.0f;
		SetEnabled(true);
		UpdateLook();
		ThemeManager.instance.ThemeSwitched += UpdateLook;
		Place();
	}

	public void SetEnabled(bool enabled)
	{
		this.enabled = enabled;
		holder.alpha = enabled ? 1.0f : 0.3f;
	}

	public void AddCross()
	{
		if (_cross == null)
		{
			_cross = new FSprite("Cross");
			_cross.scale = 0.75f;
			_cross.color = ThemeManager.instance.crossColor;
			holder.AddChild(_cross);
		}
	}

	public void Hit(Ball ball)
	{
		if (removing)
		{
			return;
		}
		hitsNeeded--;
		SoundPlayer.instance.PlaySound("PegHit");
		if (hitsNeeded > 0)
		{
			UpdateLook();
			game.PegHit(x, y, _color, hitsNeeded);
		}
		else
		{
			Remove(ball);
		}
	}

	public void HitByBomb(float delay)
	{
		if (!_bombed && !removing)
		{
			_bombed = true;
			_bombDelay = delay;
		}
	}

	/// <summary>
	/// Takes the peg out of play at once and credits the ball that caused it, if any. The peg is
	/// obsolete before the game hears of it, so its slot already counts as free.
	/// </summary>
	public void Remove(Ball ball)
	{
		if (removing)
		{
			return;
		}
		removing = true;
		obsolete = true;
		if (ball != null)
		{
			ball.comboCount++;
		}
		game.PegRemoved(x, y, _color, hitsNeeded, ball != null ? ball.hitsByBall : 0, ball != null ? ball.comboCount : 0, hitsNeededAtStart, pegType, rotation, rotationSpeed);
		SoundPlayer.instance.PlaySound("PegRemoved");
	}

	public void Destroy()
	{
		_bombed = false;
		ThemeManager.instance.ThemeSwitched -= UpdateLook;
		holder.RemoveFromContainer();
		_world.pegs.Remove(this);
		Object.Destroy(gameObject);
	}

	private void UpdateLook()
	{
		List<Color> colors = ThemeManager.instance.pegColors;
		_color = colors[Mathf.Clamp(hitsNeeded - 1, 0, colors.Count - 1)];
		_sprite.color = _color;
		_label.text = hitsNeeded.ToString();
		_label.color = ThemeManager.instance.pegTextColor;
		if (_cross != null)
		{
			_cross.color = ThemeManager.instance.crossColor;
		}
	}

	private void Update()
	{
		if (_bombed && !removing)
		{
			_bombDelay -= Core.time;
			if (_bombDelay <= 0.0f)
			{
				Remove(game.ball);
			}
		}
		rotation += rotationSpeed * Core.time;
		Place();
	}

	private void Place()
	{
		_sprite.rotation = rotation;
		holder.x = shaking ? x + NMRandom.Range(-1.5f, 1.5f) : x;
		holder.y = shaking ? y + NMRandom.Range(-1.5f, 1.5f) : y;
	}

	public float x
	{
		get { return transform.position.x; }
		set { transform.position = new Vector3(value, transform.position.y, 0.0f); }
	}

	public float y
	{
		get { return transform.position.y; }
		set { transform.position = new Vector3(transform.position.x, value, 0.0f); }
	}

	public float height
	{
		get { return 37.5f; }
	}
}
