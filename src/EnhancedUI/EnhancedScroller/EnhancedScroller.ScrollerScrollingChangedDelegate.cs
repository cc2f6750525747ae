namespace EnhancedUI.EnhancedScroller
{
	/// <summary>
	/// Provides a delegate for when the scroller has changed scrolling states.
	/// </summary>
	public delegate void ScrollerScrollingChangedDelegate(EnhancedScroller scroller, bool scrolling);
}
