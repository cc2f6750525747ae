namespace EnhancedUI.EnhancedScroller
{
	/// <summary>
	/// Provides a delegate for when the scroller snaps to a cell.
	/// </summary>
	public delegate void ScrollerSnappedDelegate(EnhancedScroller scroller, int cellIndex, int dataIndex);
}
