using UnityEngine;

/// <summary>
/// A rectangle the ball bounces off: a side wall outside the field, which shows nothing, or a wall
/// in a challenge, drawn in the border colour.
/// </summary>
public class Wall : MonoBehaviour
{
	private World _world;

	public BallGame game;
	public FContainer holder;
	public WallTypes wallType;
	public float width;
	public float height;

	public static Wall Create(World world)
	{
		Wall wall = new GameObject("Wall").AddComponent<Wall>();
		wall._world = world;
		wall.holder = new FContainer();
		world.wallHolder.AddChild(wall.holder);
		return wall;
	}

	public void Init(float x, float y, float width, float height, WallTypes wallType)
	{
		this.width = width;
		this.height = height;
		this.wallType = wallType;
		transform.position = new Vector3(x, y, 0.0f);
		if (wallType == WallTypes.Wall)
		{
			FSprite sprite = new FSprite("Blank");
			sprite.width = width;
			sprite.height = height;
			sprite.color = ThemeManager.instance.borderColor;
			holder.AddChild(sprite);
		}
		Update();
	}

	public void Destroy()
	{
		holder.RemoveFromContainer();
		_world.walls.Remove(this);
		Object.Destroy(gameObject);
	}

	private void Update()
	{
		holder.x = x;
		holder.y = y;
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
