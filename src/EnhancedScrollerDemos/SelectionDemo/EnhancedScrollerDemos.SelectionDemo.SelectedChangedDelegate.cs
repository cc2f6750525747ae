using EnhancedUI.EnhancedScroller;

namespace EnhancedScrollerDemos.SelectionDemo
{
	/// <summary>
	/// Provides a delegate for when the state of a row changes.
	/// </summary>
	public delegate void SelectedChangedDelegate(bool val);
}
