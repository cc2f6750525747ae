namespace EnhancedScrollerDemos.CellEvents
{
	/// <summary>
	/// Provides a delegate for a cell button being clicked on a Stress Test Demo.
	/// </summary>
	public delegate void CellButtonTextClickedDelegate(string value);
}
