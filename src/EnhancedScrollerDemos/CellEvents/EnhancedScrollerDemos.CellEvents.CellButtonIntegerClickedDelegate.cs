namespace EnhancedScrollerDemos.CellEvents
{
	/// <summary>
	/// Provides a delegate for a cell button being clicked on an integer-based data binding demo.
	/// </summary>
	public delegate void CellButtonIntegerClickedDelegate(int value);
}
