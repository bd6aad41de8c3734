using UnityEngine;

/// <summary>
/// Base for screen pages. Subclasses override the empty hooks they need.
/// </summary>
public class Page : FContainer
{	
	public PageTypes type;

	protected float _topY;
	protected float _bottomY;

	/// <summary>
	/// The edges are taken from the screen size at construction time and are not updated later. For
	/// example, a 1136-high screen gives 568 and -568.
	/// </summary>
	public Page(PageTypes type)
	{
		// Store the page type
		this.type = type;

		// Pre-calc the top and bottom y values
		_topY = Futile.screen.halfHeight;
		_bottomY = - Futile.screen.halfHeight;

		// Listen for updates
		ListenForUpdate(HandleUpdate);
	}

	//==============================================================================
	// Public Methods
	//==============================================================================
	public virtual void Destroy()
	{
	}

	public virtual void Start()
	{
	}

	public virtual void Begin()
	{
	}
		
	// Called when we should update
	public virtual void HandleUpdate()
	{
	}

	//==============================================================================
	// Getters / Setters
	//==============================================================================
	public float topY
	{
		get{ return _topY; }
	}
	public float bottomY
	{
		get{ return _bottomY; }
	}
}
