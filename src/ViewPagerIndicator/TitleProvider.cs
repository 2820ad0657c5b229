/*
 * Supplies a title string for the page at a given position.
 */
namespace ViewPagerIndicator
{
    public interface TitleProvider
    {
        string GetTitle(int position);
    }
}
