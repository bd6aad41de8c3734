using UnityEngine;

/// <summary>
/// Moves a challenge's peg or wall along its route: from its start slot through the route's points
/// in turn and round again, carrying its GameObject along.
/// </summary>
public class ControlPath : FNode
{
	private const float SlotWidth = 47.5f;
	private const float RowHeight = 37.5f;

	private PathInfo _pathInfo;
	private float _startX;
	private float _startY;
	private int _pointIndex;

	public GameObject child;

	public ControlPath()
	{
		ListenForUpdate(HandleUpdate);
	}

	public void Init(PathInfo pathInfo)
	{
		_pathInfo = pathInfo;
		_startX = Core.CalcX(pathInfo.startX, pathInfo.row);
		_startY = -Core.gameHalfHeight - RowHeight * pathInfo.row;
		_pointIndex = 0;
		x = _startX;
		y = _startY;
	}

	private void HandleUpdate()
	{
		if (obsolete)
		{
			return;
		}
		float[][] route = _pathInfo.route;
		float step = _pathInfo.speed * Core.time;
		for (int i = 0; i < route.Length; i++)
		{
			float targetX = _startX + route[_pointIndex][0] * SlotWidth;
			float targetY = _startY - route[_pointIndex][1] * RowHeight;
			float dx = targetX - x;
			float dy = targetY - y;
			float distance = Mathf.Sqrt(dx * dx + dy * dy);
			if (distance > step)
			{
				x += dx / distance * step;
				y += dy / distance * step;
				break;
			}
			x = targetX;
			y = targetY;
			step -= distance;
			_pointIndex = (_pointIndex + 1) % route.Length;
		}
		child.transform.position = new Vector3(x, y, 0.0f);
	}

	/// <summary>
	/// True once the carried object is gone.
	/// </summary>
	public bool obsolete
	{
		get { return child == null || child.GetComponent<MonoBehaviour>() == null; }
	}
}
