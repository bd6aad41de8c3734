using System.Collections.Generic;
using UnityEngine;

public enum FSpacerType { Horizontal, Vertical }

/// <summary>
/// Lays its children out in a centred row or column, in the order they were added, with spacing
/// between them and margins around. Static children are kept but not laid out.
/// </summary>
public class FSpacer : FContainer
{
	private FSpacerType _type;
	private List<FNode> _laidOut = new List<FNode>();
	private float _width;
	private float _height;

	public bool autoUpdate;
	public float spacing;
	public float marginTop;
	public float marginBottom;
	public float marginLeft;
	public float marginRight;

	public FSpacer(FSpacerType type, bool autoUpdate)
	{
		_type = type;
		this.autoUpdate = autoUpdate;
	}

	public override void AddChild(FNode node)
	{
		base.AddChild(node);
		_laidOut.Remove(node);
		_laidOut.Add(node);
		if (autoUpdate)
		{
			UpdatePositions();
		}
	}

	public void AddStaticChild(FNode node)
	{
		base.AddChild(node);
		_laidOut.Remove(node);
	}

	public override void RemoveChild(FNode node)
	{
		base.RemoveChild(node);
		_laidOut.Remove(node);
	}

	public void UpdatePositions()
	{
		float along = 0;
		float across = 0;
		foreach (FNode node in _laidOut)
		{
			Vector2 size = SizeOf(node);
			along += _type == FSpacerType.Vertical ? size.y : size.x;
			across = Mathf.Max(across, _type == FSpacerType.Vertical ? size.x : size.y);
		}
		along += spacing * Mathf.Max(0, _laidOut.Count - 1);

		if (_type == FSpacerType.Vertical)
		{
			_width = across + marginLeft + marginRight;
			_height = along + marginTop + marginBottom;
			float cursor = _height * 0.5f - marginTop;
			foreach (FNode node in _laidOut)
			{
				float h = SizeOf(node).y;
				node.x = (marginLeft - marginRight) * 0.5f;
				node.y = cursor - h * 0.5f;
				cursor -= h + spacing;
			}
		}
		else
		{
			_width = along + marginLeft + marginRight;
			_height = across + marginTop + marginBottom;
			float cursor = -_width * 0.5f + marginLeft;
			foreach (FNode node in _laidOut)
			{
				float w = SizeOf(node).x;
				node.x = cursor + w * 0.5f;
				node.y = (marginBottom - marginTop) * 0.5f;
				cursor += w + spacing;
			}
		}
	}

	/// <summary>
	/// A child's size in the spacer: spacers and slice sprites give their own size times their
	/// scale, labels their text rect times their scale; other nodes give their width and height.
	/// </summary>
	public static Vector2 SizeOf(FNode node)
	{
		if (node is FSpacer || node is FSliceSprite)
		{
			return new Vector2(((dynamic)node).width * node.scaleX, ((dynamic)node).height * node.scaleY);
		}
		if (node is FLabel)
		{
			Rect r = ((FLabel)node).textRect;
			return new Vector2(r.width * node.scaleX, r.height * node.scaleY);
		}
		if (node is FButton)
		{
			Rect r = ((FButton)node).hitRect;
			return new Vector2(r.width * node.scaleX, r.height * node.scaleY);
		}
		return new Vector2(((dynamic)node).width, ((dynamic)node).height);
	}

	public float width
	{
		get { return _width; }
		set { _width = value; }
	}

	public float height
	{
		get { return _height; }
	}
}
