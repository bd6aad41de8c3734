/*
 * Loads a Unity dynamic font from Resources and builds an atlas from its texture. It registers the
 * result in the shared dynamicFonts dictionary, where labels look it up by name. Every label that
 * draws with the font is kept in labels. When Unity rebuilds the font texture, the rebuild
 * callback makes each of those labels request its characters and rebuild its quads.
 * GetQuadInfoForText turns a string into one FLetterQuadLine per newline-separated line. Each
 * letter in a line gets UV corners from the font atlas and a positioned rectangle, and each line
 * records its bounds.
 */
using UnityEngine;
using System.Collections.Generic;

//***pulled and modified from futile deprecated library
public class FDynamicFont : FFont
{
  /// <summary>
  /// The Unity font that supplies character metrics and the glyph texture; it is set in
  /// LoadDynamicFont right after construction.
  /// </summary>
  public Font dynamicFont;

  // labels using this font; they are refreshed when the font texture is rebuilt so no characters go missing
  public List<FDFontLabel> labels = new List<FDFontLabel>();

  //***sets all the elements
  public FDynamicFont(string fontname, FAtlasElement element) : base(fontname, element) { }

  //***LOAD FONT
  static public void LoadDynamicFont(string fontName) {
      FDynamicFont font;
      // A name that is already registered is left alone, so calling LoadDynamicFont repeatedly for
      // one font loads it once.
      if(!dynamicFonts.TryGetValue(fontName,out font))
      {
        Debug.Log("Loading font: " + fontName);

        // The font asset is loaded from a Resources path equal to fontName, and the same name is
        // used as the atlas name and the dictionary key.
        Font dynamicFont = Resources.Load<Font>(fontName);

        //***MAKE ATLAS FROM HERE
        Futile.atlasManager.LoadAtlasFromTexture(fontName, dynamicFont.material.mainTexture);

        //***GET ATLAS ELEMENT
        FAtlasElement element = Futile.atlasManager.GetElementWithName(fontName);

        //***INIT FONT
        font = new FDynamicFont(fontName, element);
        //***SET FONT
        font.dynamicFont = dynamicFont;
        // The font is registered before the rebuild callback is hooked up, so labels built later
        // can find it by name in dynamicFonts.
        dynamicFonts.Add(fontName,font);

        dynamicFont.material.mainTexture.filterMode = FilterMode.Point;
        
        //***UPDATE TEXTURE DIMENSION
        font.dynamicFont.textureRebuildCallback += delegate{
          // The callback captures this font, so each rebuild refreshes only the labels listed on
          // it.
          font.OnFontRebuilt();
          
        };
      }
		}

  //***ON FONT REBUILD
  private void OnFontRebuilt()
  {
    foreach(FDFontLabel label in labels)
    {
      // MarkHasChanged re-requests the label's characters and rebuilds its quads against the new
      // texture layout.
      label.MarkHasChanged();
    }
  }

	//***DEPRECATED STUFF ALL UP IN HERE
	public FLetterQuadLine[] GetQuadInfoForText(string text, int dynamicFontSize, FontStyle dynamicFontStyle, FTextParams labelTextParams)
	{
		int lineCount = 0;
		int letterCount = 0;
		char[] chars = text.ToCharArray();
		// Sized for the worst case in which every character is a newline, which gives chars.Length
		// + 1 lines. The array is trimmed to the real count once the first pass is done.
		FLetterQuadLine[] quadLines = new FLetterQuadLine[chars.Length + 1];
		
		//***COUNT LINES AND POSSIBLE LETTER COUNT
		int maxChars = chars.Length;
		for(int i = 0; i < maxChars; i++)
		{
			char c = chars[i];
			//***NEW LINE
			if(c == '\n')
			{
				quadLines[lineCount] = new FLetterQuadLine();
				quadLines[lineCount].letterCount = letterCount;
				quadLines[lineCount].quads = new FLetterQuad[letterCount];
				lineCount++;
				letterCount = 0;
				continue;
			}
			//***NEW LETTER
			letterCount++;
		}
		
		//***FINAL LINE
		quadLines[lineCount] = new FLetterQuadLine();
		quadLines[lineCount].letterCount = letterCount;
		quadLines[lineCount].quads = new FLetterQuad[letterCount];
		
		//***REDUCE ARRAY TO THE ACTUAL LINE COUNT
		FLetterQuadLine[] oldQuadLines = quadLines;
		// Trims the array to lineCount + 1 entries, which is 2 for "ab\nc".
		quadLines = new FLetterQuadLine[lineCount+1];
		for(int reduce = 0; reduce < lineCount+1; reduce++)
		{
			quadLines[reduce] = oldQuadLines[reduce];
		}
		
		//***CLEAR ITERATORS
		lineCount = 0;
		letterCount = 0;
		
		//***LINE BOUNDS BASED ON MIN AND MAX LETTER POS
		float letterPosition = 0f;
		float lineHeightPosition = 0f;
		float boundMinX = float.MaxValue;
		float boundMaxX = float.MinValue;
		float boundMinY = float.MaxValue;
		float boundMaxY = float.MinValue;
		// Each newline moves the next line down by this height, so lines stack downward from y 0.
		float sizeRawLineHeight = dynamicFontSize + labelTextParams.scaledLineHeightOffset + labelTextParams.scaledLineHeightOffset;
		
		for(int i = 0; i < maxChars; i++)
		{
			char c = chars[i];
			//***NEW LINE
			if(c == '\n')
			{
				if(letterCount == 0)
					quadLines[lineCount].bounds = new Rect(0,0,lineHeightPosition,lineHeightPosition-sizeRawLineHeight);
				else
					quadLines[lineCount].bounds = new Rect(boundMinX,boundMinY,boundMaxX-boundMinX, boundMaxY-boundMinY);
				
				boundMinX = float.MaxValue;
				boundMaxX = float.MinValue;
				boundMinY = float.MaxValue;
				boundMaxY = float.MinValue; 
				letterPosition = 0;
				lineHeightPosition -= sizeRawLineHeight;
				lineCount++;
				letterCount = 0;				
				continue;
			}
			FLetterQuad q = new FLetterQuad();
			CharacterInfo charInfo;
			
			// A character the font cannot supply is drawn with the metrics and UVs of a space.
			if(!dynamicFont.GetCharacterInfo(c, out charInfo, dynamicFontSize, dynamicFontStyle))
				dynamicFont.GetCharacterInfo(' ', out charInfo, dynamicFontSize, dynamicFontStyle);

			//***KERNING TO ADJUST SPACE IT OCCUPIES IN THE FLUSH
			float kerningOffset = labelTextParams.scaledKerningOffset + labelTextParams.scaledKerningOffset; //2x kerning, 1x to each side of character
			// Kerning is added before the glyph is placed and the glyph's advance width is added
			// after it, so each letter starts after the previous one's advance plus the kerning.
			letterPosition += kerningOffset;
			
			q.charInfo = new FCharInfo();
			// Flipped glyphs are stored rotated in the texture, so the UV corners are assigned in
			// a different order to draw them upright.
			if(charInfo.flipped)
			{
				q.charInfo.uvBottomRight = new Vector2(charInfo.uv.xMin, charInfo.uv.yMax);
				q.charInfo.uvTopRight = new Vector2(charInfo.uv.xMax, charInfo.uv.yMax);
				q.charInfo.uvTopLeft = new Vector2(charInfo.uv.xMax, charInfo.uv.yMin);
				q.charInfo.uvBottomLeft = new Vector2(charInfo.uv.xMin, charInfo.uv.yMin);
			}
			else
			{
				q.charInfo.uvTopLeft = new Vector2(charInfo.uv.xMin, charInfo.uv.yMax);
				q.charInfo.uvTopRight = new Vector2(charInfo.uv.xMax, charInfo.uv.yMax);
				q.charInfo.uvBottomRight = new Vector2(charInfo.uv.xMax, charInfo.uv.yMin);
				q.charInfo.uvBottomLeft = new Vector2(charInfo.uv.xMin, charInfo.uv.yMin);
			}

			float scalar = 0.8203215f;
			float constant = 1-scalar;
			float yOffset = (int)(scalar*dynamicFontSize)+constant;
			// Widths and heights are taken as absolute values, while the position comes from the
			// glyph's vertex offsets relative to the current pen position and line top.
			Rect charRect = new Rect(letterPosition+charInfo.vert.x,lineHeightPosition+charInfo.vert.yMax-yOffset,Mathf.Abs(charInfo.vert.width), Mathf.Abs(charInfo.vert.height));
			q.rect = charRect;
			quadLines[lineCount].quads[letterCount] = q;
						
			//***LINE BOUNDS
			boundMinX = System.Math.Min(boundMinX, charRect.xMin);
			boundMaxX = System.Math.Max(boundMaxX, charRect.xMax);
			// The vertical bounds depend only on the line, running from its top down one line
			// height, so every letter in a line gives the same Y range.
			boundMinY = System.Math.Min(boundMinY, lineHeightPosition-sizeRawLineHeight);
			boundMaxY = System.Math.Max(boundMaxY, lineHeightPosition);
			letterPosition += charInfo.width;

			//***DONE
			letterCount++;
		}

		//***FINAL BOUND CHECK
		if(letterCount == 0)
			quadLines[lineCount].bounds = new Rect(0,0,lineHeightPosition,lineHeightPosition-sizeRawLineHeight);
		else
			quadLines[lineCount].bounds = new Rect(boundMinX,boundMinY,boundMaxX-boundMinX, boundMaxY-boundMinY);

		return quadLines;
	}

  public static Dictionary<string, FDynamicFont> dynamicFonts = new Dictionary<string, FDynamicFont>();
  
}
