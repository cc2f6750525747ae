using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.SelectionDemo
{
	/// <summary>
	/// Provides a delegate for when a cell is selected.
	/// </summary>
	public delegate void SelectedDelegate(EnhancedScrollerCellView cellView);
}
