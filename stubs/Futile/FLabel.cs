// Stand-in for the Futile 2D library: text labels laid out in letter quads, and bitmap fonts with
// plain metrics (every letter half the line height wide). Nothing is drawn.
using UnityEngine;

public class FTextParams
{
	public float scaledLineHeightOffset;
	public float scaledKerningOffset;
}

public class FCharInfo
{
	public Vector2 uvTopLeft;
	public Vector2 uvTopRight;
	public Vector2 uvBottomRight;
	public Vector2 uvBottomLeft;
}

public class FLetterQuad
{
	public FCharInfo charInfo;
	public Rect rect;
}

public class FLetterQuadLine
{
	public Rect bounds;
	public int letterCount;
	public FLetterQuad[] quads;
}

public class FFont
{
	private string _name;
	private FAtlasElement _element;
	private float _lineHeight;

	public FFont(string name, FAtlasElement element)
	{
		_name = name;
		_element = element;
	}

	public FFont(string name, FAtlasElement element, float lineHeight) : this(name, element)
	{
		_lineHeight = lineHeight;
	}

	public string name { get { return _name; } }
	public FAtlasElement element { get { return _element; } }

	public FLetterQuadLine[] GetQuadInfoForText(string text, FTextParams textParams)
	{
		string[] lines = text.Split('\n');
		FLetterQuadLine[] quadLines = new FLetterQuadLine[lines.Length];
		float lineHeight = _lineHeight + textParams.scaledLineHeightOffset * 2;
		float advance = _lineHeight * 0.5f + textParams.scaledKerningOffset * 2;
		for (int l = 0; l < lines.Length; l++)
		{
			FLetterQuadLine line = new FLetterQuadLine();
			line.letterCount = lines[l].Length;
			line.quads = new FLetterQuad[line.letterCount];
			for (int i = 0; i < line.letterCount; i++)
			{
				// Unlike a Futile font, which uses each glyph's own metrics and UVs, every letter
				// here gets a blank FCharInfo and the same advance, so a line of 4 letters at line
				// height 20 with no kerning spans 4 × 10 = 40.
				line.quads[i] = new FLetterQuad { charInfo = new FCharInfo(), rect = new Rect(i * advance, -(l + 1) * lineHeight, advance, lineHeight) };
			}
			line.bounds = new Rect(0, -(l + 1) * lineHeight, line.letterCount * advance, lineHeight);
			quadLines[l] = line;
		}
		return quadLines;
	}
}

public class FLabel : FNode
{
	protected string _fontName;
	protected string _text;
	protected FTextParams _textParams;
	protected FFont _font;
	protected FLetterQuadLine[] _letterQuadLines;
	protected int _numberOfFacetsNeeded;
	protected bool _doesTextNeedUpdate;
	protected bool _isMeshDirty;
	protected Color _color = Color.white;
	protected Rect _textRect;
	public FShader shader = FShader.Basic;

	protected FLabel()
	{
	}

	public FLabel(string fontName, string text) : this(fontName, text, new FTextParams())
	{
	}

	public FLabel(string fontName, string text, FTextParams textParams)
	{
		_fontName = fontName;
		_text = text;
		_textParams = textParams;
		_font = Futile.atlasManager.GetFontWithName(fontName);
		// Init here ignores the facet type and the atlas element and keeps only the facet count,
		// which CreateTextQuads recounts at once; in Futile they decide the mesh the label is
		// drawn with.
		Init(FFacetType.Quad, _font.element, 0);
		CreateTextQuads();
	}

	protected void Init(FFacetType facetType, FAtlasElement element, int numberOfFacetsNeeded)
	{
		_numberOfFacetsNeeded = numberOfFacetsNeeded;
	}

	public virtual void CreateTextQuads()
	{
		_doesTextNeedUpdate = false;
		_letterQuadLines = _font.GetQuadInfoForText(_text, _textParams);
		_numberOfFacetsNeeded = 0;
		foreach (FLetterQuadLine line in _letterQuadLines)
			_numberOfFacetsNeeded += line.quads.Length;
		UpdateLocalPosition();
	}

	/// <summary>
	/// The text rect spans every line's bounds and is centred on the label.
	/// </summary>
	protected void UpdateLocalPosition()
	{
		float minX = float.MaxValue;
		float maxX = float.MinValue;
		float minY = float.MaxValue;
		float maxY = float.MinValue;
		foreach (FLetterQuadLine line in _letterQuadLines)
		{
			Rect b = line.bounds;
			minX = Mathf.Min(minX, Mathf.Min(b.xMin, b.xMax));
			maxX = Mathf.Max(maxX, Mathf.Max(b.xMin, b.xMax));
			minY = Mathf.Min(minY, Mathf.Min(b.yMin, b.yMax));
			maxY = Mathf.Max(maxY, Mathf.Max(b.yMin, b.yMax));
		}
		float w = maxX - minX;
		float h = maxY - minY;
		_textRect = new Rect(-w * 0.5f, -h * 0.5f, w, h);
		_isMeshDirty = true;
	}

	public virtual string text
	{
		get { return _text; }
		set
		{
			if (_text != value)
			{
				_text = value;
				CreateTextQuads();
			}
		}
	}

	public virtual Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Rect textRect { get { return _textRect; } }
}
