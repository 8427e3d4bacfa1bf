/*
 * Flags and strings for CDN reset, app update and update reward, old and new app versions, an
 * analytics-sent flag and language.
 */
namespace DorbeRo.Managers
{
    public interface IPlayerPrefsManager
    {
        bool IsResetCDNData { get; set; }
        bool IsNeedUpdateApp { get; set; }
        bool IsNeedUpdateReward { get; set; }
        string NewVersionApp { get; set; }
        string OldVersionApp { get; set; }
        bool StarChestAnalyticSended { get; set; }
        GameLanguage Language { get; set; }
    }
}
