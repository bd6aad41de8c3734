namespace Managers
{
	/// <summary>
	/// Shows one page at a time on Futile's stage and runs the transition from one page to the next
	/// until it is done.
	/// </summary>
	public class PageManager
	{
		private static PageManager _instance;

		private Page _currentPage;
		private Transition _transition;

		public static PageManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PageManager();
				}
				return _instance;
			}
		}

		public Page currentPage
		{
			get { return _currentPage; }
		}

		public bool isTransitioning
		{
			get { return _transition != null; }
		}

		/// <summary>
		/// Shows the page at once, without a transition.
		/// </summary>
		public void ShowPage(Page page)
		{
			if (_currentPage != null)
			{
				_currentPage.Destroy();
				_currentPage.RemoveFromContainer();
			}
			_currentPage = page;
			_transition = null;
			Futile.stage.AddChild(page);
			page.Start();
			page.Begin();
		}

		/// <summary>
		/// Runs a transition made from the current page to the given one; its overlay goes over
		/// every page.
		/// </summary>
		public void GoToPage(Page page, Transition transition)
		{
			_currentPage = page;
			_transition = transition;
			DropTheBallMain.stageMessageBar.AddChild(transition);
		}

		public void Update(float time)
		{
			if (_transition != null)
			{
				_transition.Update(time);
				if (_transition.done)
				{
					_transition.RemoveFromContainer();
					_transition = null;
				}
			}
		}
	}
}
