/*
 * Tests the challenge editor. The editor and its helper are added to one GameObject and linked
 * both ways before a challenge is loaded, then taps and direct calls change a peg's value and
 * type.
 */
using UnityEngine;
using Xunit;

public class EditorTest
{
	public EditorTest()
	{
		Fresh.Start();
	}

	[Fact]
	public void TheEditorLaysOutTheChallengeAndATapRaisesAPeg()
	{
		GameObject go = new GameObject("Editor");
		BallEditorHelper helper = go.AddComponent<BallEditorHelper>();
		BallEditor editor = go.AddComponent<BallEditor>();
		helper.ballEditor = editor;
		editor.helper = helper;
		helper.SwitchToChallenge(0);

		EditorPeg peg = Fresh.Find<EditorPeg>(p => p.pegValue == 1);
		Assert.Equal(Core.CalcX(3, 0), peg.x);
		// A tap right of the centre raises the value, while a tap at the centre changes the type.
		Fresh.Tap(peg.LocalToGlobal(new Vector2(peg.width * 0.4f, 0)));
		Assert.Equal(2, peg.pegValue);
		Fresh.Tap(peg.LocalToGlobal(Vector2.zero));
		Assert.Equal(EditorPegTypes.Square, peg.pegType);
	}

	[Fact]
	public void PegValuesWrapAndASevenCannotBeSquare()
	{
		// Values wrap both ways between 1 and 7; Square is refused at 7 but accepted once the
		// value is 6.
		EditorPeg peg = new EditorPeg();
		peg.SetPeg(EditorPegTypes.Normal, 7);
		peg.IncPeg();
		Assert.Equal(1, peg.pegValue);
		peg.DecPeg();
		Assert.Equal(7, peg.pegValue);
		peg.SetPegType(EditorPegTypes.Square);
		Assert.Equal(EditorPegTypes.Normal, peg.pegType);
		peg.DecPeg();
		peg.SetPegType(EditorPegTypes.Square);
		Assert.Equal(EditorPegTypes.Square, peg.pegType);
	}
}
