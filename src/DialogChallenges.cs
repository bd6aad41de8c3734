/*
 * Builds a scrolling dialog that lists every challenge, grouped by type into rows of four numbered
 * cells, under a cleared-out-of-total counter. The constructor lays out all content first, then
 * adds the scroller and picks a start position: the static lastKnownScrollPos if set, otherwise
 * one end of the scroll range. Closing stores the scroll position, and a tap on a cell stores that
 * cell's info in Core.currentChallenge before hiding. The class lists the touch interface again,
 * so its own HandleSingleTouchEnded is the one called; it then calls the base version to end the
 * drag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Challenges Dialog. Shows the challenges and how many of them are cleared.
/// </summary>
public class DialogChallenges : DialogDropTheBall, FSingleTouchableInterface, FCapturedTouchableInterface
{
	private NMLabel _labelCleared = null;
	private FSprite _clearedBadge = null;
	/// <summary>
	/// Every cell made by AddChallengesToRow; HandleSingleTouchEnded hit-tests a tap against each
	/// one.
	/// </summary>
	private List<ChallengeView> _challengeViews = new List<ChallengeView>();
	/// <summary>
	/// Running number printed on the next challenge cell; starts at 1 and grows by the cells of each
	/// row.
	/// </summary>
	private int count = 1;
	
	/// <summary>
	/// Static, so it outlives the dialog and is reused by the next instance; zero means no position
	/// has been saved yet. It is written only when the close button is released.
	/// </summary>
	public static float lastKnownScrollPos = 0;
	
	public DialogChallenges() : base("DialogChallenges")
	{	
		_darkenConsumesClicks = false;
		
		StartContent();
		
		AddHeader(" ");
		
		FAtlasElement challengeElement = Futile.atlasManager.GetElementWithName("Challenge");
		// Row spacing is 1.5 spacings, so four cells have three gaps totalling 4.5 spacings and
		// maxWidth is a full row's width. With a 60-wide cell and spacing 10, that is 240 + 45 =
		// 285.
		float maxWidth = challengeElement.sourceRect.width * 4f + Defines.GUI_SPACING * 4.5f;
		
		FSpacer spacerCleared = new FSpacer(FSpacerType.Horizontal, false);
		spacerCleared.spacing = Defines.GUI_SPACING;
		_clearedBadge = new FSprite("Challenge_Cleared");
		_clearedBadge.scale = 0.5f;
		_clearedBadge.y = 1;
		_clearedBadge.color = ThemeManager.instance.dialogTextColor;
		spacerCleared.AddChild(_clearedBadge);
		
		// Shows cleared over total, e.g. "3/12".
		string resultText = string.Format("{0}/{1}",
		ChallengeData.instance.GetClearedChallengeCount(), 
		ChallengeData.instance.GetChallengeCount());
		_labelCleared = new NMLabel(Defines.font, resultText, Defines.textFontSize, -1, -1);
		_labelCleared.color = ThemeManager.instance.dialogTextColor;
		spacerCleared.AddChild(_labelCleared);
		
		_content.AddChild(spacerCleared);
		
		spacerCleared.UpdatePositions();
		
		// Trick shots are added first, so their numbering starts at 1 and the survive cells
		// continue from the shared count.
		AddChallengesOfType(ChallengeTypes.Trick_Shots, TextManager.GetInstance().GetText("CHALLENGE_TRICK_SHOT_HEADER"), TextManager.GetInstance().GetText("CHALLENGE_TRICK_SHOT_TEXT"), maxWidth); 
		AddChallengesOfType(ChallengeTypes.Survive, TextManager.GetInstance().GetText("CHALLENGE_SURVIVE_HEADER"), TextManager.GetInstance().GetText("CHALLENGE_SURVIVE_TEXT"), maxWidth);
		
		_header.text = TextManager.GetInstance().GetText("CHALLENGES_HEADER");

		EndContent(DialogModes.Scrolling);
		
		AddCornerCloseButton();
		
		AddHeaderbackground();
		// Forced, so a scroller exists even when the dialog fits the screen.
		AddScroller(true);
		
		// If no position is saved, a dialog taller than the safe area minus 25 goes to boundsMax
		// (10000 is clamped down to it); a shorter one goes to boundsMin.
		if (lastKnownScrollPos != 0) {
			_scroller.SetPos(lastKnownScrollPos);
		} else {
			if (_dialogBackground.height > Core.guiHeight - Core.safeAreaTop - Core.safeAreaBottom - 25) {
				float pos = 10000;
				pos = Mathf.Min(pos, _scroller.boundsMax);
				_scroller.SetPos(pos);
			} else {
				float pos = -1000;
				pos = Mathf.Max(pos, _scroller.boundsMin);
				_scroller.SetPos(pos);
			}
		}
		if (_headerBar != null) {
			_headerBar.MoveToFront();
		}
		if (_headerSpacer != null) {
			_headerSpacer.MoveToFront();
		}
		_buttonClose.MoveToFront();
		_border.MoveInFrontOfOtherNode(_dialogBackground);
		// Shrinks the header when its half-width reaches past the close button's inner edge. With
		// header width 300, button x 120 and sprite width 40, the limit is 96; since 150 > 96, the
		// scale becomes 192 / 300 = 0.64.
		if (_header.width * 0.5f > _buttonClose.x - _buttonClose.sprite.width * 0.6f) {
			float headerWidth = (_buttonClose.x - _buttonClose.sprite.width * 0.6f) * 2;
			_header.scale = headerWidth / _header.width;
		}
	}
	
	/// <summary>
	/// Scans every challenge and buffers those of the given type, flushing a row at each fourth
	/// match and once more for a short tail. With 10 matches and count 1, the rows are numbered
	/// 1–4, 5–8 and 9–10, and count ends at 11.
	/// </summary>
	private void AddChallengesOfType(ChallengeTypes challengeType, string headerText, string subHeaderText, float maxWidth) {
		FSpacer spacer = new FSpacer(FSpacerType.Vertical, false);
		spacer.spacing = Defines.GUI_SPACING * 1.5f;
		FSpacer textSpacer = new FSpacer(FSpacerType.Vertical, false);
		
		textSpacer.marginTop = Defines.GUI_SPACING * 1.5f;
		textSpacer.marginBottom = Defines.GUI_SPACING * 1.5f;
		
		textSpacer.spacing = Defines.GUI_SPACING * 1.5f;
		NMLabel head = new NMLabel(Defines.font, headerText, Defines.textFontSize, -1, -1);
		head.color = ThemeManager.instance.dialogTextColor;
		textSpacer.AddChild(head);
		NMLabel subHead = new NMLabel(Defines.font, subHeaderText, Defines.textFontSizeTiny, -1, -1);
		Effects.WrapToFitWidth(subHead, maxWidth - Defines.GUI_SPACING * 2);
		subHead.color = ThemeManager.instance.dialogTextColor;
		textSpacer.AddChild(subHead);
		textSpacer.UpdatePositions();
		
		// Sized only after UpdatePositions, so the shadow matches the laid-out height of the text
		// block; MoveToBack puts it behind the labels.
		FSliceSprite shadow = new FSliceSprite("Shadow", maxWidth, textSpacer.height, 10, 10, 10, 10);
		shadow.color = ThemeManager.instance.GetPreviewColor(0);
		textSpacer.AddStaticChild(shadow);
		shadow.MoveToBack();
	
		spacer.AddChild(textSpacer);
		
		List<ChallengeInfo> infos = new List<ChallengeInfo>();
		
		for (int i = 0; i < ChallengeData.instance.GetChallengeCount(); ++i) {
			ChallengeInfo info = ChallengeData.instance.GetChallengeInfo(i);
			
			if (info.challengeType == challengeType) {
				infos.Add(info);
				
				if (infos.Count >= 4) {
					AddChallengesToRow(spacer, infos, count);
					infos.Clear();
					count += 4;
				}
			}
		}
		
		if (infos.Count > 0) {
			// The count is advanced after the last short row too, so the next type's numbering
			// goes on from here.
			AddChallengesToRow(spacer, infos, count);
			count += infos.Count;
			infos.Clear();
		}
		
		spacer.UpdatePositions();
		
		_content.AddChild(spacer);
	}
	
	private void AddChallengesToRow(FSpacer spacer, List<ChallengeInfo> challengeInfos, int startCount) {
		FSpacer rowSpacer = new FSpacer(FSpacerType.Horizontal, false);
		rowSpacer.spacing = Defines.GUI_SPACING * 1.5f;
		
		for (int i = 0; i < challengeInfos.Count; ++i) {
			ChallengeView v = new ChallengeView(challengeInfos[i]);
			// Post-increment gives consecutive numbers starting at startCount.
			v.SetText("" + startCount++);
			
			// Clearing the flag makes only the first matching cleared cell animate, and later
			// openings do not animate it again.
			if (Core.animateCurrentChallenge && Core.currentChallenge != null && Core.currentChallenge.id.Equals(challengeInfos[i].id) &&  ChallengeData.instance.IsChallengeCleared(Core.currentChallenge.id)) {
				v.Animate();
				Core.animateCurrentChallenge = false;
			}
			
			rowSpacer.AddChild(v);
			_challengeViews.Add(v);
		}
		
		spacer.AddChild(rowSpacer);
		
		rowSpacer.UpdatePositions();
	}
	
	public override void HandleAddedToStage()
	{
		_buttonClose.SignalRelease += HandleButtonRelease;
		
		base.HandleAddedToStage();
	}
	
	public override void HandleRemovedFromStage()
	{
		_buttonClose.SignalRelease -= HandleButtonRelease;
		
		RemoveListenForUpdate();
		
		base.HandleRemovedFromStage();
	}
	
	private void HandleButtonRelease(FButton button)
	{
		if (button == _buttonClose) {
			// Keeps the position so the next dialog can restore it. Clearing currentChallenge
			// marks that no challenge was chosen.
			lastKnownScrollPos = _scroller.GetPos();
			Core.currentChallenge = null;
			Hide(DialogAnimations.SlideRight);
			_lastPressedButtonData = button.data;
			
			// Unsubscribing here means later releases during the hide animation are ignored.
			if (_buttonClose != null) {
				_buttonClose.SignalRelease -= HandleButtonRelease;
			}
		}
	}
	
	public void HandleSingleTouchEnded(FTouch touch)
	{
		Vector2 pos = touch.position;
		
		// The touch counts as a tap only if it ended within 10 units vertically of where the drag
		// began. The point is converted into each view's local space and tested against a box
		// centred on the view's origin.
		if (Mathf.Abs(_scrollStartY - touch.position.y) < 10) {
			foreach (ChallengeView v in _challengeViews) {
				if (v.GlobalToLocal(pos).x > -v.width * 0.5f) {
			   		if (v.GlobalToLocal(pos).x < v.width * 0.5f) {
			   			if (v.GlobalToLocal(pos).y > -v.height * 0.5f) {
			   				if (v.GlobalToLocal(pos).y < v.height * 0.5f) {
			   					Core.currentChallenge = v.challengeInfo;
			   					Hide(DialogAnimations.SlideRight);
			   				}
			   			}
			   		}
			   	}
			}
		}
		
		// Always runs, so the scroller's drag is ended even after a tap.
		base.HandleSingleTouchEnded(touch);
	}
}
