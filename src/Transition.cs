/*
 * Moves from one page to another over time. The base class fades its own alpha along a curve as
 * progress grows. The slide subclasses also move the old page off screen and the new page into
 * place. The owner calls Update with elapsed time and reads done; at progress 1, a slide calls
 * Begin on the new page and destroys and detaches the old one.
 */
using Managers;
using UnityEngine;

/// <summary>
/// Handle transition from one page to another
/// </summary>
public class Transition : FContainer
{
    /// <summary>
    /// Advanced by the elapsed time in Update, so it reaches 1 after one second in total, for
    /// example sixty updates of 1/60.
    /// </summary>
    protected float _progress;
    protected bool _done;
    protected Page _fromPage;
    protected Page _toPage;
    protected FStage _addToStage;

    public Transition(Page fromPage, Page toPage)
    {
        _fromPage = fromPage;
        _toPage = toPage;
        _addToStage = Futile.stage;
    }

    public float progress
    {
        get { return _progress; }
        set { _progress = value; }
    }

    public Page pageFrom
    {
        get { return _fromPage; }
    }

    public FStage addToStage
    {
        get { return _addToStage; }
        set { _addToStage = value; }
    }

    public virtual void Update(float time)
    {
        _progress += 1.0f * time;
        // Mathf.Lerp clamps its factor to 0..1, so alpha stays in range once progress passes 1.
        this.alpha = Mathf.Lerp(0.0f, 1.0f, NMMath.C_curve(_progress));
    }

    public bool done
    {
        get
        {
            return _done;
        }
    }
}

public class TransitionSlide : Transition
{
    protected float _fromPageStartY;
    protected float _fromPageEndY;
    protected float _toPageStartY;
    protected float _toPageEndY;

    protected TransitionSlide(Page fromPage, Page toPage)
        : base(fromPage, toPage)
    {
    }

    public override void Update(float time)
    {
        base.Update(time);
        if (_progress < 1)
        {
            if (_fromPage != null)
            {
                _fromPage.y = NMMath.Lerp_clamp_ease(_fromPageStartY, _fromPageEndY, _progress, EaseMethods.easeMethodInOutSine);
            }
            _toPage.y = NMMath.Lerp_clamp_ease(_toPageStartY, _toPageEndY, _progress, EaseMethods.easeMethodInOutSine);
        }
        else
        {
            _toPage.y = _toPageEndY;
            _toPage.Begin();
            _done = true;
        }

        // Clearing _fromPage after cleanup keeps later Update calls from destroying it again.
        if (_done && _fromPage != null)
        {
            _fromPage.Destroy();
            _fromPage.RemoveFromContainer();
            _fromPage = null;
        }
    }
}

public class TransitionSlideUp : TransitionSlide
{
    public TransitionSlideUp(Page fromPage, Page toPage, bool moveNewPageToBottom = false)
        : base(fromPage, toPage)
    {
        _addToStage.AddChild(_toPage);
        _addToStage.HandleFacetsChanged();
        if (moveNewPageToBottom)
        {
            _toPage.MoveToBack();
        }
        _toPage.Start();

        // fromPage is read here, so both slide constructors need a non-null fromPage, even though
        // Update allows null.
        _fromPageStartY = fromPage.y;
        // With screen height 1000, old page bottomY -500 and new page topY 500, this is 1000 + 0 +
        // 0 = 1000; an old page reaching down to -700 adds 200. The new page starts at the negated
        // offset.
        _fromPageEndY = Futile.screen.height + (-Futile.screen.halfHeight - _fromPage.bottomY) + (_toPage.topY - Futile.screen.halfHeight);
        _toPageStartY = -_fromPageEndY;

        _toPageEndY = toPage.y;
        _toPage.y = _toPageStartY;
    }
}

public class TransitionSlideDown : TransitionSlide
{
    public TransitionSlideDown(Page fromPage, Page toPage, bool moveNewPageToBottom = false)
        : base(fromPage, toPage)
    {
        _addToStage.AddChild(_toPage);
        _addToStage.HandleFacetsChanged();
        if (moveNewPageToBottom)
        {
            _toPage.MoveToBack();
        }
        _toPage.Start();

        _fromPageStartY = fromPage.y;
        // Mirror of the slide-up offset: with the same numbers this is -1000, so the old page
        // moves down and the new page starts at +1000.
        _fromPageEndY = -Futile.screen.height - (-Futile.screen.halfHeight - _toPage.bottomY) - (_fromPage.topY - Futile.screen.halfHeight);
        _toPageStartY = -_fromPageEndY;

        _toPageEndY = toPage.y;
        _toPage.y = _toPageStartY;
    }
}
