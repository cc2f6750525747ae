namespace EnhancedUI.EnhancedScroller
{
	/// <summary>
	/// Provides a delegate for the scroller changing tweening states.
	/// </summary>
	public delegate void ScrollerTweeningChangedDelegate(EnhancedScroller scroller, bool tweening);
}
