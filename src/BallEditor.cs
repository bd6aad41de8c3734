/*
 * Shows the helper's current challenge for editing. Refresh lays one EditorPeg over each slot of
 * each row on a single layer that it keeps on the menu stage, and that layer's single-touch
 * handler turns a released touch into a change of the peg under it. Call Refresh again after a
 * switch or a change so the pegs show the new data.
 */
using UnityEngine;

/// <summary>
/// The challenge editor's view: an EditorPeg in every slot of every row of the helper's current
/// challenge. A tap on the left of a peg lowers its value, on the right raises it, and in the
/// middle moves it on to the next peg type.
/// </summary>
public class BallEditor : MonoBehaviour
{
	public BallEditorHelper helper;

	/// <summary>
	/// Made on the first Refresh and then reused; its child 0 is always the background sprite.
	/// </summary>
	private EditorLayer _layer;

	private class EditorLayer : FContainer, FSingleTouchableInterface
	{
		public override void HandleAddedToStage()
		{
			base.HandleAddedToStage();
			// The layer answers touches only while it is on the stage.
			EnableSingleTouch();
		}

		public override void HandleRemovedFromStage()
		{
			base.HandleRemovedFromStage();
			DisableSingleTouch();
		}

		public bool HandleSingleTouchBegan(FTouch touch)
		{
			// Returning true claims the touch, so it gets an Ended call.
			return true;
		}

		public void HandleSingleTouchMoved(FTouch touch)
		{
		}

		public void HandleSingleTouchEnded(FTouch touch)
		{
			for (int i = 0; i < GetChildCount(); i++)
			{
				EditorPeg peg = GetChildAt(i) as EditorPeg;
				if (peg == null)
				{
					continue;
				}
				// The peg's own coordinates put the peg centre at zero, so the hit test is a plain
				// half-size check.
				Vector2 local = peg.GlobalToLocal(touch.position);
				if (Mathf.Abs(local.x) < peg.width * 0.5f && Mathf.Abs(local.y) < peg.height * 0.5f)
				{
					// The peg is split into thirds: with a width of 36, a tap left of -6 lowers
					// the value and one right of 6 raises it.
					if (local.x < -peg.width / 6.0f)
					{
						peg.DecPeg();
					}
					else if (local.x > peg.width / 6.0f)
					{
						peg.IncPeg();
					}
					else
					{
						// The modulo wraps the last type back to type 0.
						peg.SetPegType((peg.pegType + 1) % EditorPegTypes.nrOfEditorPegTypes);
					}
				}
			}
		}

		public void HandleSingleTouchCanceled(FTouch touch)
		{
		}
	}

	public void Refresh()
	{
		if (_layer == null)
		{
			_layer = new EditorLayer();
			FSprite background = new FSprite("Blank");
			background.width = Futile.screen.width;
			background.height = Futile.screen.height;
			background.color = ThemeManager.instance.backgroundColor;
			_layer.AddChild(background);
		}
		DropTheBallMain.stageMenu.AddChild(_layer);
		// Removes everything but the background at index 1, so earlier pegs go and the layer is
		// not rebuilt.
		while (_layer.GetChildCount() > 1)
		{
			_layer.GetChildAt(1).RemoveFromContainer();
		}

		ChallengeInfo info = helper.currentChallengeInfo;
		for (int row = 0; row < Core.pegsHigh; row++)
		{
			for (int i = 0; i < Core.CalcPegsNeeded(row); i++)
			{
				PegInfo pegInfo = info.GetPegInfo(i, row);
				PathInfo pathInfo = info.GetPathInfo(i, row, 0);
				// An empty slot shows the first moving piece that starts there.
				if (pegInfo == null && pathInfo != null)
				{
					pegInfo = pathInfo.pegInfo;
				}
				EditorPeg peg = new EditorPeg();
				peg.x = Core.CalcX(i, row);
				// Row 0 sits half a row under the top: gameHalfHeight - 18.75.
				peg.y = Core.gameHalfHeight - 37.5f * (row + 0.5f);
				if (pegInfo != null)
				{
					peg.wallWidth = pegInfo.x;
					peg.wallHeight = pegInfo.y;
					peg.SetPeg(pegInfo.pegType, pegInfo.pegValue);
				}
				_layer.AddChild(peg);
			}
		}
	}
}
