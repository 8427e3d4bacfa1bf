using Base.Managers;
using DorbeRo.Managers;

namespace ClanSystem
{
    /// <summary>
    /// The clan window's state: whether it opens in the no-more-lives mode, the title analytics
    /// reports it under. No clan server is joined, so there is no clan log to clear.
    /// </summary>
    public class CSClanManager : IClanManager
    {
        private bool _noMoreLives;

        public static CSClanManager Instance { get; private set; }

        public CSClanManager()
        {
            Instance = this;
        }

        public string ClanWindowTitleForAnalytic
        {
            get { return _noMoreLives ? WindowId.CLANS + "_NoMoreLives" : WindowId.CLANS.ToString(); }
        }

        public void ClearLog()
        {
        }

        public void ShowWindowNoMoreLives()
        {
            _noMoreLives = true;
        }

        public void ResetWindowNoMoreLives()
        {
            _noMoreLives = false;
        }
    }
}
