// Stand-in for the Futile 2D library: the Futile behaviour with its screen, stages, atlas manager
// and touch manager. Nothing is drawn; Describe lists every visible sprite and label on screen,
// which is how a person looks at a screen here. Touches come from the host through touchManager.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class FScreen
{
	public float width;
	public float height;
	public float halfWidth { get { return width * 0.5f; } }
	public float halfHeight { get { return height * 0.5f; } }
}

public class FStage : FContainer
{
	public string name;

	public FStage(string name)
	{
		this.name = name;
	}

	public void HandleFacetsChanged()
	{
	}
}

public class FDebugFrameRateGraph : FContainer
{
}

public class Futile : MonoBehaviour
{
	public static Futile instance;
	public static FScreen screen;
	public static FStage stage;
	public static FAtlasManager atlasManager;
	public static FAtlasElement whiteElement;
	public static FTouchManager touchManager;
	public static float displayScale = 1;

	private static List<FStage> _stages = new List<FStage>();

	public Camera camera;

	/// <summary>
	/// The screen is the device's size in pixels, divided by the display scale into points.
	/// </summary>
	public void Init(float pixelWidth, float pixelHeight, float displayScale)
	{
		instance = this;
		Futile.displayScale = displayScale;
		screen = new FScreen { width = pixelWidth / displayScale, height = pixelHeight / displayScale };
		camera = gameObject.AddComponent<Camera>();
		atlasManager = new FAtlasManager();
		atlasManager.LoadAtlasFromTexture("Futile_White", new Texture { width = 16, height = 16 });
		whiteElement = atlasManager.GetElementWithName("Futile_White");
		touchManager = new FTouchManager();
		FNode.ClearListeners();
		foreach (FStage oldStage in _stages)
			oldStage.HandleRemovedFromStage();
		_stages.Clear();
		stage = new FStage("Futile.stage");
		AddStage(stage);
	}

	public static void AddStage(FStage stageToAdd)
	{
		_stages.Add(stageToAdd);
		stageToAdd.HandleAddedToStage();
	}

	public static List<FStage> stages { get { return _stages; } }

	void Update()
	{
		touchManager.Update();
		FNode.UpdateListeners();
	}

	/// <summary>
	/// Every visible sprite and label whose position is on screen, in drawing order, with its
	/// colour and its position in screen points (origin at the centre, y up); a sprite also with
	/// its size as drawn.
	/// </summary>
	public static string Describe()
	{
		StringBuilder sb = new StringBuilder();
		foreach (FStage s in _stages)
			Describe(s, sb);
		return sb.ToString();
	}

	private static void Describe(FNode node, StringBuilder sb)
	{
		if (!node.isVisible || node.alpha <= 0.01f || node.scaleX == 0 || node.scaleY == 0)
			return;
		FContainer container = node as FContainer;
		if (container != null)
		{
			for (int i = 0; i < container.GetChildCount(); i++)
				Describe(container.GetChildAt(i), sb);
			return;
		}
		Vector2 pos = node.LocalToGlobal(Vector2.zero);
		if (Mathf.Abs(pos.x) > screen.halfWidth || Mathf.Abs(pos.y) > screen.halfHeight)
			return;
		string what;
		Color color;
		if (node is FLabel && ((FLabel)node).text.Trim().Length == 0)
			return;
		if (node is FLabel)
		{
			what = "label \"" + ((FLabel)node).text.Replace("\n", "\\n") + "\"";
			color = ((FLabel)node).color;
		}
		else if (node is FSprite)
		{
			float width = ((FSprite)node).textureRect.width;
			float height = ((FSprite)node).textureRect.height;
			for (FNode n = node; n != null; n = n.container)
			{
				width *= n.scaleX;
				height *= n.scaleY;
			}
			what = "sprite " + ((FSprite)node).element.name + " " + Mathf.CeilToInt(Mathf.Abs(width)) + "x" + Mathf.CeilToInt(Mathf.Abs(height));
			color = ((FSprite)node).color;
		}
		else
			return;
		sb.AppendFormat("{0} #{1:x2}{2:x2}{3:x2} at ({4:0}, {5:0})\n", what, (int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255), pos.x, pos.y);
	}
}

public enum FTouchPhase { Began, Moved, Ended, Canceled }

public class FTouch
{
	public Vector2 position;
	public FTouchPhase phase;
}

public interface FSingleTouchableInterface
{
	bool HandleSingleTouchBegan(FTouch touch);
	void HandleSingleTouchMoved(FTouch touch);
	void HandleSingleTouchEnded(FTouch touch);
	void HandleSingleTouchCanceled(FTouch touch);
}

/// <summary>
/// Marks a single-touch target that keeps the touch it took until it ends.
/// </summary>
public interface FCapturedTouchableInterface
{
}

/// <summary>
/// Hands each touch from the host to the frontmost single-touch target that takes it.
/// </summary>
public class FTouchManager
{
	private List<FSingleTouchableInterface> _targets = new List<FSingleTouchableInterface>();
	private List<FTouch> _pending = new List<FTouch>();
	private FSingleTouchableInterface _captured;

	public void AddTouch(FTouchPhase phase, Vector2 position)
	{
		_pending.Add(new FTouch { phase = phase, position = position });
	}

	internal void AddSingleTouchTarget(FSingleTouchableInterface target)
	{
		if (!_targets.Contains(target))
			_targets.Add(target);
	}

	internal void RemoveSingleTouchTarget(FSingleTouchableInterface target)
	{
		_targets.Remove(target);
	}

	internal void Update()
	{
		FTouch[] touches = _pending.ToArray();
		_pending.Clear();
		foreach (FTouch touch in touches)
		{
			if (touch.phase == FTouchPhase.Began)
			{
				_captured = null;
				foreach (FSingleTouchableInterface target in FrontToBack())
				{
					if (target.HandleSingleTouchBegan(touch))
					{
						_captured = target;
						break;
					}
				}
			}
			else if (_captured != null)
			{
				FSingleTouchableInterface target = _captured;
				if (touch.phase == FTouchPhase.Moved)
				{
					target.HandleSingleTouchMoved(touch);
					continue;
				}
				_captured = null;
				if (touch.phase == FTouchPhase.Ended)
					target.HandleSingleTouchEnded(touch);
				else
					target.HandleSingleTouchCanceled(touch);
			}
		}
	}

	private List<FSingleTouchableInterface> FrontToBack()
	{
		List<FSingleTouchableInterface> order = new List<FSingleTouchableInterface>();
		foreach (FStage s in Futile.stages)
			Collect(s, order);
		order.Reverse();
		return order;
	}

	private void Collect(FNode node, List<FSingleTouchableInterface> order)
	{
		FSingleTouchableInterface target = node as FSingleTouchableInterface;
		if (target != null && _targets.Contains(target))
			order.Add(target);
		FContainer container = node as FContainer;
		if (container != null)
		{
			for (int i = 0; i < container.GetChildCount(); i++)
				Collect(container.GetChildAt(i), order);
		}
	}
}
