namespace EnhancedUI.EnhancedScroller
{
	/// <summary>
	/// Provides a delegate for a cell changing visibility state.
	/// </summary>
	public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);
}
