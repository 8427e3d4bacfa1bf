/*
 * Contract for clearing a log and showing or resetting a no-more-lives window.
 */
namespace DorbeRo.Managers
{
    public interface IClanManager
    {
        void ClearLog();
        void ShowWindowNoMoreLives();
        void ResetWindowNoMoreLives();
        string ClanWindowTitleForAnalytic { get; }
    }
}
