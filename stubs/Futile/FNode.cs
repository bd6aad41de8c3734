// Stand-in for the Futile 2D library: the scene graph (nodes and containers) with its transforms,
// stage membership and update listeners. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FNode
{
	private static List<FNode> _listeners = new List<FNode>();

	protected float _x;
	protected float _y;
	protected float _scaleX = 1;
	protected float _scaleY = 1;
	protected float _rotation;
	protected float _alpha = 1;
	protected bool _isVisible = true;
	protected FContainer _container;
	protected FStage _stage;
	protected bool _isOnStage;

	private Action _updateHandler;
	private Action _preUpdateHandler;

	public virtual float x { get { return _x; } set { _x = value; } }
	public virtual float y { get { return _y; } set { _y = value; } }
	public virtual float scaleX { get { return _scaleX; } set { _scaleX = value; } }
	public virtual float scaleY { get { return _scaleY; } set { _scaleY = value; } }
	public virtual float scale { get { return _scaleX; } set { scaleX = value; scaleY = value; } }
	public virtual float rotation { get { return _rotation; } set { _rotation = value; } }
	/// <summary>
	/// Alpha is stored as given, even outside 0 to 1, where Futile clamps it into that range.
	/// </summary>
	public virtual float alpha { get { return _alpha; } set { _alpha = value; } }
	public bool isVisible { get { return _isVisible; } set { _isVisible = value; } }
	public FContainer container { get { return _container; } }
	public FStage stage { get { return _stage; } }

	public Vector2 GetPosition()
	{
		return new Vector2(_x, _y);
	}

	internal void SetContainer(FContainer container)
	{
		_container = container;
	}

	public virtual void HandleAddedToStage()
	{
		_isOnStage = true;
		_stage = this as FStage ?? _container.stage;
	}

	public virtual void HandleRemovedFromStage()
	{
		_isOnStage = false;
		_stage = null;
	}

	public void RemoveFromContainer()
	{
		if (_container != null)
			_container.RemoveChild(this);
	}

	public void MoveToBack()
	{
		if (_container != null)
			_container.MoveChild(this, 0);
	}

	public void MoveToFront()
	{
		if (_container != null)
			_container.MoveChild(this, _container.GetChildCount() - 1);
	}

	public void MoveInFrontOfOtherNode(FNode otherNode)
	{
		if (_container != null && otherNode.container == _container)
		{
			_container.MoveChild(this, 0);
			_container.MoveChild(this, _container.GetChildIndex(otherNode) + 1);
		}
	}

	public void MoveBehindOtherNode(FNode otherNode)
	{
		if (_container != null && otherNode.container == _container)
		{
			_container.MoveChild(this, _container.GetChildCount() - 1);
			_container.MoveChild(this, _container.GetChildIndex(otherNode));
		}
	}

	//---- transforms: rotation is in degrees, clockwise

	private Vector2 ToParent(Vector2 p)
	{
		float a = -_rotation * Mathf.PI / 180.0f;
		float px = p.x * _scaleX;
		float py = p.y * _scaleY;
		return new Vector2(_x + px * Mathf.Cos(a) - py * Mathf.Sin(a), _y + px * Mathf.Sin(a) + py * Mathf.Cos(a));
	}

	private Vector2 FromParent(Vector2 p)
	{
		float a = _rotation * Mathf.PI / 180.0f;
		float dx = p.x - _x;
		float dy = p.y - _y;
		return new Vector2((dx * Mathf.Cos(a) - dy * Mathf.Sin(a)) / _scaleX, (dx * Mathf.Sin(a) + dy * Mathf.Cos(a)) / _scaleY);
	}

	public Vector2 LocalToGlobal(Vector2 localVector)
	{
		for (FNode node = this; node != null; node = node._container)
			localVector = node.ToParent(localVector);
		return localVector;
	}

	public Vector2 GlobalToLocal(Vector2 globalVector)
	{
		List<FNode> chain = new List<FNode>();
		for (FNode node = this; node != null; node = node._container)
			chain.Insert(0, node);
		foreach (FNode node in chain)
			globalVector = node.FromParent(globalVector);
		return globalVector;
	}

	public Vector2 LocalToOther(Vector2 localVector, FNode otherNode)
	{
		return otherNode.GlobalToLocal(LocalToGlobal(localVector));
	}

	//---- updates: a listener fires each frame only while its node is on a stage

	public void ListenForUpdate(Action handleUpdateCallback)
	{
		_updateHandler = handleUpdateCallback;
		if (!_listeners.Contains(this))
			_listeners.Add(this);
	}

	public void ListenForPreUpdate(Action handlePreUpdateCallback)
	{
		_preUpdateHandler = handlePreUpdateCallback;
		if (!_listeners.Contains(this))
			_listeners.Add(this);
	}

	public void RemoveListenForUpdate()
	{
		_updateHandler = null;
		if (_preUpdateHandler == null)
			_listeners.Remove(this);
	}

	internal static void UpdateListeners()
	{
		FNode[] listeners = _listeners.ToArray();
		foreach (FNode node in listeners)
		{
			if (node._isOnStage && node._preUpdateHandler != null)
				node._preUpdateHandler();
		}
		foreach (FNode node in listeners)
		{
			if (node._isOnStage && node._updateHandler != null)
				node._updateHandler();
		}
	}

	internal static void ClearListeners()
	{
		_listeners.Clear();
	}

	//---- touches

	public void EnableSingleTouch()
	{
		Futile.touchManager.AddSingleTouchTarget((FSingleTouchableInterface)this);
	}

	public void DisableSingleTouch()
	{
		Futile.touchManager.RemoveSingleTouchTarget((FSingleTouchableInterface)this);
	}
}

public class FContainer : FNode
{
	protected List<FNode> _childNodes = new List<FNode>();

	public virtual void AddChild(FNode node)
	{
		if (node.container != null)
			node.RemoveFromContainer();
		_childNodes.Add(node);
		node.SetContainer(this);
		if (_isOnStage)
			node.HandleAddedToStage();
	}

	public virtual void RemoveChild(FNode node)
	{
		if (!_childNodes.Remove(node))
			return;
		if (node.stage != null)
			node.HandleRemovedFromStage();
		node.SetContainer(null);
	}

	public void RemoveAllChildren()
	{
		foreach (FNode node in _childNodes.ToArray())
			RemoveChild(node);
	}

	public int GetChildCount()
	{
		return _childNodes.Count;
	}

	public FNode GetChildAt(int index)
	{
		return _childNodes[index];
	}

	internal int GetChildIndex(FNode node)
	{
		return _childNodes.IndexOf(node);
	}

	internal void MoveChild(FNode node, int index)
	{
		_childNodes.Remove(node);
		_childNodes.Insert(Math.Max(0, Math.Min(index, _childNodes.Count)), node);
	}

	public override void HandleAddedToStage()
	{
		base.HandleAddedToStage();
		foreach (FNode node in _childNodes.ToArray())
			node.HandleAddedToStage();
	}

	public override void HandleRemovedFromStage()
	{
		base.HandleRemovedFromStage();
		foreach (FNode node in _childNodes.ToArray())
			node.HandleRemovedFromStage();
	}
}
