/*
 * Page indexes for UIManager; MiniGameState is 0, the first page.
 */
namespace PolicePatrol.UI
{
    public enum PagesEnum
    {
        MiniGameState
    }
}
