/*
 * Pickup moves back and forth along its row between the free slots the world reports around its
 * own slot. Once removed, it shrinks to nothing over RemoveTime and then marks itself obsolete.
 * PowerUp adds a factory that hangs its holder under the world's power-up holder, a type that
 * picks its sprite, and removal from the world's list on Destroy.
 */
using UnityEngine;

/// <summary>
/// Something the ball collects in a row of pegs: it patrols the free slots around its own and
/// shrinks away when removed. PowerUp and Coin build on it.
/// </summary>
public class Pickup : MonoBehaviour
{
	private const float PatrolSpeed = 40.0f;
	private const float RemoveTime = 0.25f;

	protected World _world;
	private int _left;
	private int _right;
	private float _direction = 1.0f;
	private float _removeProgress;

	public BallGame game;
	public FContainer holder;
	public int pegNr;
	public int rowNr;
	public bool removing;
	public bool obsolete;

	protected void Init(float x, float y, int pegNr, int rowNr, string elementName)
	{
		transform.position = new Vector3(x, y, 0.0f);
		this.pegNr = pegNr;
		this.rowNr = rowNr;
		// Until UpdatePath runs, both ends are the pickup's own slot, so it heads to that slot's x
		// and stays there.
		_left = pegNr;
		_right = pegNr;
		holder.AddChild(new FSprite(elementName));
		holder.x = x;
		holder.y = y;
	}

	public void UpdatePath()
	{
		_left = _world.FindLeftMostFreeSpace(pegNr, rowNr);
		_right = _world.FindRightMostFreeSpace(pegNr, rowNr);
	}

	public void Remove()
	{
		removing = true;
	}

	public virtual void Destroy()
	{
		holder.RemoveFromContainer();
		Object.Destroy(gameObject);
	}

	private void Update()
	{
		if (removing)
		{
			// Progress rises by frame time over 0.25 s and is capped at 1. After 0.1 s the scale
			// is 0.6, and obsolete turns true once progress reaches 1.
			_removeProgress = Mathf.Min(1.0f, _removeProgress + Core.time / RemoveTime);
			holder.scale = 1.0f - _removeProgress;
			obsolete = _removeProgress >= 1.0f;
		}
		else
		{
			float target = Core.CalcX(_direction > 0.0f ? _right : _left, rowNr);
			float step = PatrolSpeed * Core.time;
			// Within one step of the end, it snaps onto the target and turns round, so it never
			// overshoots. At 40 units/s and a 0.02 s frame, the step is 0.8.
			if (Mathf.Abs(target - x) <= step)
			{
				x = target;
				_direction = -_direction;
			}
			else
			{
				x += target > x ? step : -step;
			}
		}
		holder.x = x;
		holder.y = y;
	}

	public float x
	{
		get { return transform.position.x; }
		set { transform.position = new Vector3(value, transform.position.y, 0.0f); }
	}

	public float y
	{
		get { return transform.position.y; }
	}
}

/// <summary>
/// A bomb, reverse or split power-up; BallGame.PowerUpHit applies it.
/// </summary>
public class PowerUp : Pickup
{
	public PowerUpTypes powerUpType;

	public static PowerUp Create(World world)
	{
		PowerUp powerUp = new GameObject("PowerUp").AddComponent<PowerUp>();
		powerUp._world = world;
		powerUp.holder = new FContainer();
		world.powerUpHolder.AddChild(powerUp.holder);
		return powerUp;
	}

	public void Init(float x, float y, int pegNr, int rowNr, PowerUpTypes powerUpType)
	{
		this.powerUpType = powerUpType;
		// The element name is the prefix followed by the enum value's name, so each PowerUpTypes
		// value needs a sprite element of that name.
		Init(x, y, pegNr, rowNr, "PowerUp_" + powerUpType);
	}

	public override void Destroy()
	{
		base.Destroy();
		_world.powerUps.Remove(this);
	}
}
