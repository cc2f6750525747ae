using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
	/// <summary>
	/// Provides a delegate for when the scroller has been scrolled.
	/// </summary>
	public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);
}
