/*
 * Tests PageManager transitions with a minimal page that only records whether Begin and Destroy
 * ran. A slide moves both pages over about 70 frames and begins the new page only at the end. A
 * cross-fade destroys the old page and puts the new one on the stage around its midpoint, then
 * begins it later.
 */
using Managers;
using UnityEngine;
using Xunit;

public class PagesTest
{
	private class TestPage : Page
	{
		public bool begun;
		public bool destroyed;

		public TestPage() : base(PageTypes.Menu)
		{
			AddChild(new FSprite("Blank"));
		}

		public override void Begin()
		{
			begun = true;
		}

		public override void Destroy()
		{
			destroyed = true;
		}
	}

	[Fact]
	public void ASlideEndsWithTheNewPageBegunAndTheOldOneDestroyed()
	{
		Fresh.Start();
		TestPage from = new TestPage();
		TestPage to = new TestPage();
		PageManager.instance.ShowPage(from);
		PageManager.instance.GoToPage(to, new TransitionSlideUp(from, to));
		Fresh.Frames(30);

		Assert.False(to.begun);
		// Partway through, the new page is still below and the old one above.
		Assert.True(to.y < 0);
		Assert.True(from.y > 0);

		Fresh.Frames(40);
		Assert.True(to.begun);
		Assert.Equal(0, to.y);
		Assert.True(from.destroyed);
		Assert.Null(from.container);
		Assert.False(PageManager.instance.isTransitioning);
	}

	[Fact]
	public void ACrossFadeSwapsThePagesHalfway()
	{
		Fresh.Start();
		TestPage from = new TestPage();
		TestPage to = new TestPage();
		PageManager.instance.ShowPage(from);
		PageManager.instance.GoToPage(to, new TransitionCrossFade(from, to, Color.black));
		Fresh.Frames(25);
		Assert.Null(to.container);

		Fresh.Frames(10);
		Assert.True(from.destroyed);
		Assert.Equal(Futile.stage, to.container);
		Assert.False(to.begun);

		Fresh.Frames(30);
		Assert.True(to.begun);
	}
}
