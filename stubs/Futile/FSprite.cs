// Stand-in for the Futile 2D library: sprites, slice sprites, atlas elements read from a plain list
// of names and sizes, and shaders. Nothing is drawn; sizes and colours are kept.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FShader
{
	public string name;

	public static FShader Basic = new FShader { name = "Basic" };
	public static FShader Additive = new FShader { name = "Additive" };
	public static FShader AdditiveColor = new FShader { name = "AdditiveColor" };
}

public enum FFacetType { Quad, Triangle }

public class FAtlasElement
{
	public string name;
	public Rect sourceRect;
}

/// <summary>
/// Elements and fonts come from a text file under Resources: "element NAME WIDTH HEIGHT" and
/// "font NAME LINEHEIGHT" lines.
/// </summary>
public class FAtlasManager
{
	private Dictionary<string, FAtlasElement> _elements = new Dictionary<string, FAtlasElement>();
	private Dictionary<string, FFont> _fonts = new Dictionary<string, FFont>();

	public void LoadAtlas(string atlasPath)
	{
		TextAsset asset = Resources.Load<TextAsset>(atlasPath);
		if (asset == null)
			throw new Exception("Futile: couldn't find the atlas " + atlasPath);
		foreach (string line in asset.text.Split('\n'))
		{
			string[] parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 4 && parts[0] == "element")
				AddElement(parts[1], float.Parse(parts[2]), float.Parse(parts[3]));
			else if (parts.Length == 3 && parts[0] == "font")
				_fonts[parts[1]] = new FFont(parts[1], AddElement(parts[1], 0, float.Parse(parts[2])), float.Parse(parts[2]));
		}
	}

	private FAtlasElement AddElement(string name, float width, float height)
	{
		FAtlasElement element = new FAtlasElement { name = name, sourceRect = new Rect(0, 0, width, height) };
		_elements[name] = element;
		return element;
	}

	public void LoadAtlasFromTexture(string name, Texture texture)
	{
		AddElement(name, texture.width, texture.height);
	}

	public FAtlasElement GetElementWithName(string elementName)
	{
		FAtlasElement element;
		if (!_elements.TryGetValue(elementName, out element))
			throw new Exception("Futile: couldn't find the element named " + elementName);
		return element;
	}

	public FFont GetFontWithName(string fontName)
	{
		FFont font;
		if (!_fonts.TryGetValue(fontName, out font))
			throw new Exception("Futile: couldn't find the font named " + fontName);
		return font;
	}
}

public class FSprite : FNode
{
	protected FAtlasElement _element;
	protected Color _color = Color.white;
	protected float _anchorX = 0.5f;
	protected float _anchorY = 0.5f;
	public FShader shader = FShader.Basic;

	protected FSprite()
	{
	}

	public FSprite(string elementName) : this(Futile.atlasManager.GetElementWithName(elementName))
	{
	}

	public FSprite(FAtlasElement element)
	{
		_element = element;
	}

	public FAtlasElement element
	{
		get { return _element; }
		set { _element = value; }
	}

	public void SetElementByName(string elementName)
	{
		element = Futile.atlasManager.GetElementWithName(elementName);
	}

	public virtual Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public float anchorY { get { return _anchorY; } set { _anchorY = value; } }

	protected virtual float baseWidth { get { return _element.sourceRect.width; } }
	protected virtual float baseHeight { get { return _element.sourceRect.height; } }

	public virtual float width
	{
		get { return _scaleX * baseWidth; }
		set { _scaleX = value / baseWidth; }
	}

	public virtual float height
	{
		get { return _scaleY * baseHeight; }
		set { _scaleY = value / baseHeight; }
	}

	/// <summary>
	/// The sprite's rect in its own space, before scaling.
	/// </summary>
	public Rect textureRect
	{
		get { return new Rect(-_anchorX * baseWidth, -_anchorY * baseHeight, baseWidth, baseHeight); }
	}
}

/// <summary>
/// A sprite stretched to a size of its own; width and height set that size, not the scale.
/// </summary>
public class FSliceSprite : FSprite
{
	private float _width;
	private float _height;

	public FSliceSprite(string elementName, float width, float height, float insetTop, float insetRight, float insetBottom, float insetLeft)
		: this(Futile.atlasManager.GetElementWithName(elementName), width, height, insetTop, insetRight, insetBottom, insetLeft)
	{
	}

	public FSliceSprite(FAtlasElement element, float width, float height, float insetTop, float insetRight, float insetBottom, float insetLeft)
		: base(element)
	{
		// The four insets are ignored and the sprite is one stretched rect, where Futile keeps
		// them and draws nine slices.
		_width = width;
		_height = height;
	}

	protected override float baseWidth { get { return _width; } }
	protected override float baseHeight { get { return _height; } }

	public override float width
	{
		get { return _width; }
		set { _width = value; }
	}

	public override float height
	{
		get { return _height; }
		set { _height = value; }
	}
}
