/*
 * Fades a colored overlay, sized past the screen edges, over the page change; at half progress the
 * old page is destroyed and the new one added and started, and at full progress the new page
 * begins.
 */
using UnityEngine;

public class TransitionCrossFade : Transition
{
	private FSprite _overlay;

	public TransitionCrossFade(Page fromPage, Page toPage, Color color) : base(fromPage, toPage)
	{
		_overlay = new FSprite(Futile.whiteElement);
		_overlay.color = color;
		_overlay.alpha = 0;
		_overlay.width = Futile.screen.width * 1.1f;
		_overlay.height = Futile.screen.height * 1.1f;
		AddChild(_overlay);
	}

	public override void Update(float time)
	{
		float oldProgress = _progress;
		base.Update(time);

		// Comparing the progress before and after the base update makes this swap run only on the
		// frame that crosses 0.5.
		if (oldProgress < 0.5f && _progress >= 0.5f)
		{
			if (_fromPage != null)
			{
				_fromPage.Destroy();
				_fromPage.RemoveFromContainer();
				_fromPage = null;
			}

			_addToStage.AddChild(_toPage);
			_toPage.Start();
		}

		if (_progress >= 1)
		{
			_toPage.Begin();
			_done = true;
		}

		_overlay.alpha = Mathf.Lerp(0, 1f, NMMath.C_curve(_progress));
	}
}
