using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dropped ball. Once launched it falls under gravity in short sub-steps, bounces off walls and
/// pegs, hits or removes the pegs it touches and collects power-ups and coins.
/// </summary>
public class Ball : MonoBehaviour
{
	private const float Radius = 7.5f;
	private const float Gravity = 700.0f;
	private const float MaxStep = 4.0f;
	private const float PegRadius = 18.75f;
	private const float PickupRadius = 16.0f;

	/// <summary>
	/// How far the ball must get from an object before touching it again counts as a new contact.
	/// </summary>
	private const float ContactMargin = 1.0f;

	private World _world;
	private FSprite _sprite;
	private bool _launched;
	private bool _bombBlasted;
	private float _restTime;
	private List<MonoBehaviour> _contacts = new List<MonoBehaviour>();
	private List<MonoBehaviour> _lastContacts = new List<MonoBehaviour>();

	public FContainer holder;
	public float velocityX;
	public float velocityY;
	public bool obsolete;
	public BallTypes ballType;
	public int comboCount;
	public int hitsByBall;

	public static Ball Create(World world)
	{
		Ball ball = new GameObject("Ball").AddComponent<Ball>();
		ball._world = world;
		ball.holder = new FContainer();
		ball._sprite = new FSprite("Ball");
		ball.holder.AddChild(ball._sprite);
		world.ballHolder.AddChild(ball.holder);
		return ball;
	}

	public void Init(float x, float y)
	{
		velocityX = 0.0f;
		velocityY = 0.0f;
		_launched = false;
		_bombBlasted = false;
		comboCount = 0;
		hitsByBall = 0;
		obsolete = false;
		_contacts.Clear();
		SetBallType(BallTypes.Normal);
		SetPosition(x, y);
	}

	public void SetBallType(BallTypes type)
	{
		ballType = type;
		_sprite.SetElementByName(type == BallTypes.Bomb ? "Bomb" : "Ball");
		_sprite.width = Radius * 2.0f;
		_sprite.height = Radius * 2.0f;
		_sprite.color = type == BallTypes.Fever ? ThemeManager.instance.effectColor : ThemeManager.instance.ballColor;
	}

	public void SetPosition(float x, float y)
	{
		transform.position = new Vector3(x, y, 0.0f);
		holder.x = x;
		holder.y = y;
	}

	public void Launch(float vx, float vy)
	{
		velocityX = vx;
		velocityY = vy;
		_launched = true;
	}

	public void Destroy()
	{
		obsolete = true;
		holder.RemoveFromContainer();
		_world.balls.Remove(this);
		Object.Destroy(gameObject);
	}

	private void Update()
	{
		if (_launched && !obsolete)
		{
			float time = Core.time;
			velocityY -= Gravity * time;
			float distance = Mathf.Sqrt(velocityX * velocityX + velocityY * velocityY) * time;
			int steps = Mathf.Max(1, Mathf.CeilToInt(distance / MaxStep));
			float stepTime = time / steps;
			for (int i = 0; i < steps && !obsolete; i++)
			{
				SetPosition(x + velocityX * stepTime, y + velocityY * stepTime);
				Collide();
				if (y < Core.gameBottomY - 50.0f)
				{
					obsolete = true;
				}
			}
		}
		holder.x = x;
		holder.y = y;

		// A ball that has come to rest on pegs hits them again each second until it falls free.
		_restTime = _launched && Mathf.Abs(velocityX) + Mathf.Abs(velocityY) < 30.0f ? _restTime + Core.time : 0.0f;
		if (_restTime > 1.0f)
		{
			_restTime = 0.0f;
			_contacts.Clear();
		}
	}

	private void Collide()
	{
		List<MonoBehaviour> swap = _lastContacts;
		_lastContacts = _contacts;
		_contacts = swap;
		_contacts.Clear();
		Vector2 normal;

		for (int i = 0; i < _world.walls.Count; i++)
		{
			Wall wall = _world.walls[i];
			float gap = BoxGap(wall.x, wall.y, wall.width * 0.5f, wall.height * 0.5f, 0.0f, out normal);
			bool newContact = Touch(wall, gap);
			if (gap < 0.0f)
			{
				Bounce(normal, -gap, 0.8f);
			}
			if (newContact)
			{
				_world.game.WallHit(wall);
			}
		}

		for (int i = 0; i < _world.pegs.Count; i++)
		{
			Peg peg = _world.pegs[i];
			if (!peg.enabled || peg.obsolete || peg.removing)
			{
				continue;
			}
			float gap;
			if (peg.pegType == PegTypes.Square)
			{
				gap = BoxGap(peg.x, peg.y, PegRadius, PegRadius, peg.rotation, out normal);
			}
			else
			{
				gap = CircleGap(peg.x, peg.y, PegRadius, out normal);
			}
			bool newContact = Touch(peg, gap);
			if (newContact)
			{
				hitsByBall++;
			}
			if (ballType == BallTypes.Fever)
			{
				if (newContact)
				{
					peg.Remove(this);
				}
				continue;
			}
			if (gap < 0.0f)
			{
				Bounce(normal, -gap, 0.6f);
			}
			if (newContact)
			{
				if (ballType == BallTypes.Normal)
				{
					peg.Hit(this);
				}
				else if (!_bombBlasted)
				{
					_bombBlasted = true;
					_world.game.AddBombBlast(new Vector2(x, y));
				}
			}
		}

		for (int i = 0; i < _world.powerUps.Count; i++)
		{
			PowerUp powerUp = _world.powerUps[i];
			if (!powerUp.removing && CircleGap(powerUp.x, powerUp.y, PickupRadius, out normal) < 0.0f)
			{
				_world.game.PowerUpHit(powerUp);
				powerUp.Remove();
			}
		}

		for (int i = 0; i < _world.coins.Count; i++)
		{
			Coin coin = _world.coins[i];
			if (!coin.removing && CircleGap(coin.x, coin.y, PickupRadius, out normal) < 0.0f)
			{
				_world.game.CoinHit(coin);
				coin.Remove();
			}
		}
	}

	/// <summary>
	/// Keeps the object in the contact list while it overlaps or, once in contact, stays within the
	/// margin; true only when an overlap starts a new contact.
	/// </summary>
	private bool Touch(MonoBehaviour obj, float gap)
	{
		bool wasTouching = _lastContacts.Contains(obj);
		if (gap < 0.0f || (wasTouching && gap < ContactMargin))
		{
			_contacts.Add(obj);
		}
		return gap < 0.0f && !wasTouching;
	}

	/// <summary>
	/// Pushes the ball out along the normal and, if it moves into the surface, reflects its velocity
	/// with the given restitution.
	/// </summary>
	private void Bounce(Vector2 normal, float depth, float restitution)
	{
		SetPosition(x + normal.x * depth, y + normal.y * depth);
		float along = velocityX * normal.x + velocityY * normal.y;
		if (along < 0.0f)
		{
			velocityX -= (1.0f + restitution) * along * normal.x;
			velocityY -= (1.0f + restitution) * along * normal.y;
		}
	}

	/// <summary>
	/// Distance from the ball's edge to a circle, negative when they overlap, with the normal from the
	/// circle toward the ball.
	/// </summary>
	private float CircleGap(float cx, float cy, float radius, out Vector2 normal)
	{
		float dx = x - cx;
		float dy = y - cy;
		float distance = Mathf.Sqrt(dx * dx + dy * dy);
		normal = distance > 0.0001f ? new Vector2(dx / distance, dy / distance) : new Vector2(0.0f, 1.0f);
		return distance - radius - Radius;
	}

	/// <summary>
	/// Distance from the ball's edge to a box turned clockwise by rotation degrees, negative when they
	/// overlap, with the normal from the box toward the ball.
	/// </summary>
	private float BoxGap(float bx, float by, float halfWidth, float halfHeight, float rotation, out Vector2 normal)
	{
		float angle = rotation * Mathf.PI / 180.0f;
		float cos = Mathf.Cos(angle);
		float sin = Mathf.Sin(angle);
		float dx = x - bx;
		float dy = y - by;
		float lx = dx * cos - dy * sin;
		float ly = dx * sin + dy * cos;
		float cx = Mathf.Clamp(lx, -halfWidth, halfWidth);
		float cy = Mathf.Clamp(ly, -halfHeight, halfHeight);
		float nx;
		float ny;
		float gap;
		if (cx != lx || cy != ly)
		{
			float distance = Mathf.Sqrt((lx - cx) * (lx - cx) + (ly - cy) * (ly - cy));
			nx = (lx - cx) / distance;
			ny = (ly - cy) / distance;
			gap = distance - Radius;
		}
		else if (halfWidth - Mathf.Abs(lx) < halfHeight - Mathf.Abs(ly))
		{
			nx = lx < 0.0f ? -1.0f : 1.0f;
			ny = 0.0f;
			gap = Mathf.Abs(lx) - halfWidth - Radius;
		}
		else
		{
			nx = 0.0f;
			ny = ly < 0.0f ? -1.0f : 1.0f;
			gap = Mathf.Abs(ly) - halfHeight - Radius;
		}
		normal = new Vector2(nx * cos + ny * sin, ny * cos - nx * sin);
		return gap;
	}

	public float x
	{
		get { return transform.position.x; }
	}

	public float y
	{
		get { return transform.position.y; }
	}
}
