/*
 * A second analytics contract with mostly the same tracking calls as IAnalyticManager, plus
 * SetCampaign, AppOpen, WindowOpen and LevelStart. It has no LevelReached, LevelCompleted or
 * ClanSystemWindowOpen, and names its attempt call LevelAttempts. Its RealPayment has no
 * PurchaseEventArgs parameter, so this interface has no dependency on Unity's purchasing types.
 */
using System.Collections.Generic;
using DorbeRo.Enums;
using DorbeRo.Traveling.Managers.Ads;
using DorbeRo.VO;

namespace DorbeRo.Managers
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public interface IBOAnalyticManager
    {
        void Init();
        /// <summary>
        /// The campaign is a plain string, set separately from any event.
        /// </summary>
        void SetCampaign(string campaign);
        /// <summary>
        /// Takes both the application id and the game's own user id as strings.
        /// </summary>
        void AppOpen(string appId, string gameUserId);
        void RealPayment(
            string paymentId,
            decimal purchasePrice,
            double absolutePriceInDollar,
            string purchaseName,
            string currencyISOCode,
            Locations location);
        void InAppPurchase(string purchaseId, int purchaseAmount, int purchasePrice);
        void LoadingStage(string sceneName);
        /// <summary>
        /// postCardId defaults to an empty string, so callers opening windows that are not
        /// postcards can omit it.
        /// </summary>
        void WindowOpen(string location, string postCardId = "");
        /// <summary>
        /// RewardItem resolves to DorbeRo.VO.RewardItem through the alias above.
        /// </summary>
        void RewardCollect(List<RewardItem> reward, Locations location);
        void LevelUp();
        /// <summary>
        /// LevelStart has no counterpart in IAnalyticManager, which instead has LevelReached and
        /// LevelCompleted.
        /// </summary>
        void LevelStart();
        void EventAvailable(string name);
        void StarChestReady();
        void FacebookLoginStart(string windowName);
        void FacebookLoginFail(string errorId, bool wasCanceled, string windowName);
        void FacebookLoginComplete(string windowName);
        void FacebookAutoConnect();
        void IconTap(string iconName, int timeLeft);
        void LocationOpen(string locationName);
        void InformationPointTap(string id, string location);
        void InformationPointOpen(string id, string location);
        /// <summary>
        /// LevelAttempts takes no arguments, like IAnalyticManager's LevelAttempt.
        /// </summary>
        void LevelAttempts();
        void LevelEnd(LevelEndResult result);
        void OutOfMovesPopUpOpen();
        void BoosterSpend(GeneralItemId typeItem, int amount);
        void AdsAvailable(AdsProviderId provider);
        void AdsStarted(AdsProviderId provider, AdsPlacementId placementId);
        void TutorialStarted(int tutorialIndex);
        void HCLevelStart();
        void HCLevelEnd(LevelEndResult result);
        void HCOutOfMovesWindowOpen();
        /// <summary>
        /// PromoAvailable comes before the clan block here but after it in IAnalyticManager.
        /// </summary>
        void PromoAvailable(string promoName);

        // Clan System
        void ClanSystemLifeAsk(int teamId, int members);
        void ClanSystemLifeSend(int teamId, int members);
        void ClanSystemLifeUse();
        void ClanSystemLifeAskAvailable(int teamId);

        void ClanSystemCreateTeam(
            int teamId,
            int gold,
            int members,
            int necessaryLevel,
            string teamName,
            string teamType);

        void ClanSystemJoinTeam(int teamId, int teamStars, int members);
        void ClanSystemRequestToJoin(int teamId, int teamStars, string teamType, int members);

        void ClanSystemPrivatJoin(
            int teamId,
            int teamStars,
            string teamType,
            int members,
            int acception);

        void ClanSystemLeaveTeam(
            int teamId,
            int teamStars,
            string teamType,
            int excludeType,
            int members);

        /// <summary>
        /// As in the other contract, the clan reward call takes only a gold amount.
        /// </summary>
        void ClanSystemRewardCollect(int goldAmount);
    }
}
