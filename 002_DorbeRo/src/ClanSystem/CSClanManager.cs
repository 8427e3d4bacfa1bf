using System.Text;
using Base.Managers;
using DorbeRo.Managers;

namespace ClanSystem
{
    /// <summary>
    /// The clan window's state: whether it opens in the no-more-lives mode, the title analytics
    /// reports it under, and a log of the mode changes that ToString shows and ClearLog empties.
    /// </summary>
    public class CSClanManager : IClanManager
    {
        private bool _noMoreLives;
        private readonly StringBuilder _log = new StringBuilder();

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
            _log.Clear();
        }

        public void ShowWindowNoMoreLives()
        {
            _noMoreLives = true;
            _log.AppendLine("ShowWindowNoMoreLives");
        }

        public void ResetWindowNoMoreLives()
        {
            _noMoreLives = false;
            _log.AppendLine("ResetWindowNoMoreLives");
        }

        public override string ToString()
        {
            return _log.ToString();
        }
    }
}
