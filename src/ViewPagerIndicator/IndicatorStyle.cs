/*
 * Visual styles for marking the current page in a page indicator.
 */
namespace ViewPagerIndicator
{
	public enum IndicatorStyle
    {
        None,
        Triangle,
        Underline
    }
}
