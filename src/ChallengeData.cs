using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// A peg of a challenge: its type (EditorPegTypes), its hits, and for a wall its size in peg units
/// (x wide, y high).
/// </summary>
public class PegInfo
{
	public int pegType;
	public int pegValue;
	public float x;
	public float y;
}

/// <summary>
/// A peg or wall that moves: it starts in slot startX of its row and travels through the route's
/// points, each given in slots across and rows down from the start, at speed units a second.
/// </summary>
public class PathInfo
{
	public int slot;
	public int row;
	public int startX;
	public PegInfo pegInfo;
	public float[][] route = new float[0][];
	public float speed = 50.0f;
}

/// <summary>
/// One challenge: its fixed pegs by slot and row, its moving ones, and how many balls it gives.
/// </summary>
public class ChallengeInfo
{
	public string id;
	public ChallengeTypes challengeType;
	public int nrOfBalls;
	public List<int[]> pegs = new List<int[]>();
	public List<PathInfo> paths = new List<PathInfo>();

	/// <summary>
	/// The peg in slot i of the row, from the pegs list of [slot, row, pegType, pegValue] and for a
	/// wall [.., width, height]; null for an empty slot.
	/// </summary>
	public PegInfo GetPegInfo(int i, int row)
	{
		foreach (int[] p in pegs)
		{
			if (p[0] == i && p[1] == row)
			{
				return new PegInfo { pegType = p[2], pegValue = p[3], x = p.Length > 4 ? p[4] : 0, y = p.Length > 5 ? p[5] : 0 };
			}
		}
		return null;
	}

	/// <summary>
	/// Rows 0 up to the highest row any peg or moving piece starts in.
	/// </summary>
	public int CountRows()
	{
		int rows = 0;
		foreach (int[] p in pegs)
		{
			rows = Mathf.Max(rows, p[1] + 1);
		}
		foreach (PathInfo path in paths)
		{
			rows = Mathf.Max(rows, path.row + 1);
		}
		return rows;
	}

	/// <summary>
	/// The route-th moving piece that starts from slot i of the row, or null when there are no more.
	/// </summary>
	public PathInfo GetPathInfo(int i, int row, int route)
	{
		foreach (PathInfo path in paths)
		{
			if (path.slot == i && path.row == row && route-- == 0)
			{
				return path;
			}
		}
		return null;
	}
}

/// <summary>
/// The challenges from Resources/Data/Challenges, and which are cleared, stored under the key
/// "ChallengeData".
/// </summary>
public class ChallengeData
{
	private static ChallengeData _instance;
	private static string _key = "ChallengeData";

	private ChallengeInfo[] _challenges;

	public List<string> cleared = new List<string>();

	public static ChallengeData instance
	{
		get
		{
			if (_instance == null)
			{
				SavedData saved = SavedData.Load(_key);
				_instance = saved != null ? JsonReader.Deserialize<ChallengeData>(saved.decryptedData) : new ChallengeData();
				_instance._challenges = JsonReader.Deserialize<ChallengeInfo[]>(Resources.Load<TextAsset>("Data/Challenges").text);
			}
			return _instance;
		}
	}

	public int GetChallengeCount()
	{
		return _challenges.Length;
	}

	public ChallengeInfo GetChallengeInfo(int i)
	{
		return _challenges[i];
	}

	public bool IsChallengeCleared(string id)
	{
		return cleared.Contains(id);
	}

	public int GetClearedChallengeCount()
	{
		int count = 0;
		foreach (ChallengeInfo info in _challenges)
		{
			if (IsChallengeCleared(info.id))
			{
				count++;
			}
		}
		return count;
	}

	public void SetChallengeCleared(string id)
	{
		if (!cleared.Contains(id))
		{
			cleared.Add(id);
			Save();
		}
	}

	public void Reset()
	{
		cleared.Clear();
		Save();
	}

	public void Save()
	{
		SavedData.Save(this, _key);
	}
}
