using UnityEngine;
using System.Collections.Generic;

// non static font version
public class FDFontLabel : FLabel
{
	protected FontStyle dynamicFontStyle;

	public FDFontLabel(string fontName, string text, int fontSize):this(fontName,text,fontSize,new FTextParams())
	{

	}
	
	/// <summary>
	/// The size is truncated, so 20.9 becomes 20.
	/// </summary>
	public FDFontLabel(string fontName, string text, float fontSize):this(fontName,text,(int)fontSize,new FTextParams())
	{
		
	}
	
	public FDFontLabel(string fontName, string text, float fontSize, FTextParams textParams):this(fontName,text,(int)fontSize,textParams)
	{
		
	}

	protected int dynamicFontSize = 32;

	public FDFontLabel(string fontName, string text, int fontSize, FTextParams textParams)
	{
		dynamicFontSize = fontSize;

		_fontName = fontName; 
		_text = text;
		_textParams = textParams;
		// Throws if FDynamicFont.LoadDynamicFont has not been called for this name.
		_font = FDynamicFont.dynamicFonts[fontName];

		FDynamicFont font = _font as FDynamicFont; // FUTILE USES _font

		
		//***INITIAL REQUEST FOR TEXTURE, if this isn't done characters will be missing
		font.dynamicFont.RequestCharactersInTexture(text,dynamicFontSize,dynamicFontStyle);

		//***LET THIS MATERIAL USE OUR NEW SHADER
		this.shader = FShader.AdditiveColor;
		
		//***INITIALIZE THIS FACET
		Init(FFacetType.Quad, _font.element, 0);
		
		//***INITIALIZE OTHER LABEL STUFF
		CreateTextQuads();

		// Registered so that a rebuild of the font texture reaches this label through
		// OnFontRebuilt.
		font.labels.Add(this);
	}

	~FDFontLabel()
	{
		var font = _font as FDynamicFont; // FUTILE USES _font
		font.labels.Remove(this);
	}

	//***OVERRIDE STAGE ADD PLEASE
	override public void HandleAddedToStage()
	{
		base.HandleAddedToStage();
		CreateTextQuads();
	}
	
	//***OVERRIDE STAGE REMOVE PLEASE
	override public void HandleRemovedFromStage()
	{
		base.HandleRemovedFromStage();		
		// Flags set so the text and mesh are rebuilt when the label is added again.
		// HandleAddedToStage calls CreateTextQuads.
		this._doesTextNeedUpdate = true;
		this._isMeshDirty = true; 
	}

	public void MarkHasChanged()
	{
		this._doesTextNeedUpdate = true;
		this._isMeshDirty = true; 

		var font = _font as FDynamicFont; // FUTILE USES _font
		// Glyphs are requested again before the quads are rebuilt, because after a texture rebuild
		// their old UVs may no longer hold.
		font.dynamicFont.RequestCharactersInTexture(_text, dynamicFontSize, dynamicFontStyle);

		//***RECREATE MESH
		CreateTextQuads();
	}
	
	override public string text 
	{
		get { return _text; }
		// Setting the same text skips the glyph request and the rebuild.
		set { if(_text!=value) 
			{ 
				_text =  value;
				
				var font = _font as FDynamicFont; // FUTILE USES _font
				font.dynamicFont.RequestCharactersInTexture(_text, dynamicFontSize, dynamicFontStyle);
				
				_doesTextNeedUpdate = true;
				CreateTextQuads();
			}					 
		}
	}

	public FontStyle Style
	{
		get{return dynamicFontStyle;}
		set{
			dynamicFontStyle = value;
			MarkHasChanged();
		}
	}

	override public void CreateTextQuads ()
	{		
		_doesTextNeedUpdate = false;
		int originalLetterPivotCount = _numberOfFacetsNeeded;
		var font = _font as FDynamicFont; // FUTILE USES _font
		_letterQuadLines = font.GetQuadInfoForText(_text, dynamicFontSize, dynamicFontStyle, _textParams);

		_numberOfFacetsNeeded = 0;
		for(int l = 0, lMax = _letterQuadLines.Length; l < lMax; l++)
		{
			_numberOfFacetsNeeded += _letterQuadLines[l].quads.Length;
		}
		
		if (_isOnStage == true) // otherwise, the stage will update us when we get added
		{
			// The stage is told only when the number of quads changes.
			int deltaLetterQuads = _numberOfFacetsNeeded - originalLetterPivotCount;
			if (deltaLetterQuads != 0)
			{
				_stage.HandleFacetsChanged();
			}
		}

		UpdateLocalPosition();
	}

	public int FontSize
	{
		get { return dynamicFontSize; }
	}
}
