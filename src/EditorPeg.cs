using UnityEngine;

/// <summary>
/// EditorPegTypes
/// Edit Peg Types
/// </summary>
public class EditorPegTypes
{
    public static int Normal = 0;
    public static int Square = 1;
    public static int Wall = 2;
    public static int nrOfEditorPegTypes = 3;
}

/// <summary>
/// EditorPeg
/// Peg data for editor (position, type, etc)
/// </summary>
public class EditorPeg : FSpacer
{
    FSprite _peg;
    FLabel _countLabel;
    Border _border;

    public int pegType;
    public int pegValue;
    public float wallWidth;
    public float wallHeight;

    /// <summary>
    /// Constructor
    /// </summary>
    public EditorPeg() : base(FSpacerType.Horizontal, false)
    {
        _peg = new FSprite("Peg");
        _peg.color = ThemeManager.instance.pegColors[0];
        AddChild(_peg);
        UpdatePositions();

        _countLabel = new FLabel("Font_Score", "0");
        _countLabel.y = -2;
        _countLabel.color = ThemeManager.instance.pegTextColor;
        _countLabel.isVisible = false;
        AddStaticChild(_countLabel);
    }

    /// <summary>
    /// UpdatePeg
    /// Updates edit peg visually
    /// </summary>
    private void UpdatePeg()
    {
        if (pegType == EditorPegTypes.Wall)
        {
            if (_border == null)
            {
                // Created once on first switch to wall type and reused; later calls only resize
                // it.
                _border = new Border(wallWidth, 50f * 0.75f); // lower height of the wall to 75% of pegs to how wall will render in game 
                AddChild(_border);
            }

            // Wall size is given in units of 37.5, which is 75% of a 50-unit peg, e.g. width 2
            // gives 75.
            _border.SetDimensions(wallWidth * 37.5f, wallHeight * 37.5f); // lower height of the wall to 75% of pegs to how wall will render in game
            _border.isVisible = true;

            _peg.isVisible = false;
            _countLabel.isVisible = false;
        }
        else
        {
            // Values 1 to 7 map to colour slots 0 to 6; out-of-range values clamp to the first or
            // last colour.
            int pegIdx = Mathf.Clamp(pegValue - 1, 0, ThemeManager.instance.pegColors.Count - 1);

            if (pegIdx >= 0 && pegIdx < ThemeManager.instance.pegColors.Count)
            {
                _peg.color = ThemeManager.instance.pegColors[pegIdx];
            }
            else
            {
                _peg.color = Color.red;
            }

            // Value 7 always uses its own sprite, whatever the round or square type.
            if (pegValue == 7)
            {
                _peg.SetElementByName("Peg7");
            }
            else
            {
                if (pegType == EditorPegTypes.Normal)
                {
                    _peg.SetElementByName("Peg");
                }
                else
                {
                    _peg.SetElementByName("Square");
                }
            }

            _peg.isVisible = true;
            _countLabel.text = "" + pegValue;
            _countLabel.isVisible = true;

            if (_border != null)
            {
                _border.isVisible = false;
            }
        }
    }

    /// <summary>
    /// SetPeg
    /// Sets peg and value
    /// </summary>
    /// <param name="pegType"></param>
    /// <param name="pegValue"></param>
    public void SetPeg(int pegType, int pegValue)
    {
        this.pegType = pegType;
        this.pegValue = pegValue;
        UpdatePeg();
    }

    /// <summary>
    /// DecPeg
    /// Decreases the peg represenation and peg value
    /// </summary>
    public void DecPeg()
    {
        // Values wrap within 1 to 7, so decreasing from 1 gives 7.
        pegValue--;
        if (pegValue < 1)
        {
            pegValue = 7;
        }
        UpdatePeg();
    }

    /// <summary>
    /// IncPeg
    /// Increases the peg represenation and peg value
    /// </summary>
    public void IncPeg()
    {
        // Increasing from 7 wraps back to 1.
        pegValue++;
        if (pegValue > 7)
        {
            pegValue = 1;
        }
        UpdatePeg();
    }

    /// <summary>
    /// SetPegType
    /// Sets peg type (square, normal, wall)
    /// </summary>
    /// <param name="pegType"></param>
    public void SetPegType(int pegType)
    {
        this.pegType = pegType;

        // A square peg cannot hold value 7, so that pair falls back to the round type.
        if (pegValue == 7 && pegType == EditorPegTypes.Square)
        {
            this.pegType = EditorPegTypes.Normal;
        }


        // The square check runs only here; IncPeg and DecPeg can still reach 7 on a square peg.
        UpdatePeg();
    }
}
