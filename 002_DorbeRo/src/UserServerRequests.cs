/*
 * Sends the account-related server requests: device registration, social-account linking and a
 * conflict decision. Each method fires one request through ServerManager and does its work in the
 * response delegate. The delegates write results into PlayerProgressManager's progress and then
 * save or upload it. IdentifyUser contacts the server only while no device id is stored. When an
 * id is already stored, it marks the user identified and calls back at once. Only IdentifyUser
 * writes isUserIdentified.
 */
using System;
using CustomDebugLogger;
using TelreVex.MagicBakery;
using ServerJsonModels;
using UnityEngine;
using DorbeRo.Match2;

public class UserServerRequests
{
    public UserServerRequests()
    {
    }

    /// <summary>
    /// Set to true immediately when a stored device id exists. Otherwise it takes the registration
    /// reply's success flag, which is forced to false on RequestStatus.Error.
    /// </summary>
    public bool isUserIdentified { get; set; }

    public void IdentifyUser(Action callback)
    {
        // -1 marks a device that has never been registered; any other stored id skips the request
        // entirely.
        if (PlayerProgressManager.Instance.progress.deviceId == -1L)
        {
            // fbId holds the local device id until a good reply overwrites it with the server's
            // id.
            string deviceId = DeviceUtilities.GetDeviceId();
            PlayerProgressManager.Instance.progress.fbId = deviceId;
            ServerManager.Instance.SendRequest(ConstServerPath.REGISTER_DEVICE_1,
                                               ServerCreateData.SocialInteraction(),
                                               TypeRequest.none,
                                               delegate(bool isGoodRequest, RequestStatus status, string data)
                                               {
                                                   // On failure the callback runs only for an offline
                                                   // or timeout message while the state is still
                                                   // GameInit, so startup can go on without the server.
                                                   // Any other failure leaves the callback uncalled
                                                   // here.
                                                   if (!isGoodRequest)
                                                   {
                                                       if (data.Contains("Internet - Off") || data.Contains("TimeOut"))
                                                       {
                                                           if (StateManager.Instance.CurrentState ==
                                                               StateType.GameInit)
                                                           {
                                                               callback();
                                                           }
                                                       }
                                                   }
                                                   else
                                                   {
                                                       // A good reply supplies both the device id and the
                                                       // account id. Both are stored and progress is saved
                                                       // before the status is examined, so they persist
                                                       // whatever the status.
                                                       var serverAnswer =
                                                           LocalDataManager.Deserialize<StatusDeviceRegister>(data);
                                                       PlayerProgressManager.Instance.progress.deviceId =
                                                           serverAnswer.deviceId;
                                                       DebugLogger.D(
                                                           (object)("[UserServerRequests][IdentifyUser] deviceId from server " +
                                                                    serverAnswer.id));
                                                       PlayerProgressManager.Instance.progress.fbId = serverAnswer.id;
                                                       PlayerProgressManager.Instance.SaveProgress();
                                                       // Created seeds the new server inventory with 200
                                                       // coins and the locally counted stars, sends it,
                                                       // then continues.
                                                       if (status == RequestStatus.Created)
                                                       {
                                                           var inventory =
                                                               new ServerInventory().SetCoins(200);
                                                           inventory.stars =
                                                               PlayerProgressManager.Instance.AllStarsQuantity;
                                                           ServerManager.Instance.GeneralRequests
                                                               .SendBalanceChange(inventory);
                                                           callback();
                                                       }
                                                       else if (status == RequestStatus.Error)
                                                       {
                                                           // Error still lets startup continue but clears
                                                           // isGoodRequest, so isUserIdentified ends up false.
                                                           callback();
                                                           isGoodRequest = false;
                                                       }
                                                       else
                                                       {
                                                           // Exist and Conflict both continue; Conflict first
                                                           // hands the raw reply to StatusConflict. Any other
                                                           // status skips the callback.
                                                           if (status == RequestStatus.Exist ||
                                                               status == RequestStatus.Conflict)
                                                           {
                                                               if (status == RequestStatus.Conflict)
                                                               {
                                                                   ServerManager.Instance.StatusConflict(data);
                                                               }

                                                               callback();
                                                           }
                                                       }
                                                   }

                                                   // This runs for every reply, so a failed request
                                                   // also sets isUserIdentified back to false.
                                                   isUserIdentified = isGoodRequest;
                                               },
                                               null);
        }
        else
        {
            isUserIdentified = true;
            callback();
        }
    }

    /// <summary>
    /// Passing false for addFbConnectCoins links the social account without granting the configured
    /// coin bonus.
    /// </summary>
    public void RegisterSocial(bool addFbConnectCoins = true)
    {
        ServerManager.Instance.SendRequest(ConstServerPath.CONNECT_SOCIAL,
                                           ServerCreateData.SocialInteraction(),
                                           TypeRequest.none,
                                           delegate(bool isGoodRequest, RequestStatus status, string data)
                                           {
                                               // An offline or timeout failure during GameInit
                                               // switches to the ConnectionError state; other
                                               // failures are ignored here.
                                               if (!isGoodRequest)
                                               {
                                                   if (data.Contains("Internet - Off") || data.Contains("TimeOut"))
                                                   {
                                                       if (StateManager.Instance.CurrentState ==
                                                           StateType.GameInit)
                                                       {
                                                           StateManager.Instance.ChangeState(StateType
                                                               .ConnectionError);
                                                       }
                                                   }
                                               }
                                               else
                                               {
                                                   // Attached grants the configured bonus only if it is
                                                   // above zero and allowed. The bonus is added locally
                                                   // and reported to analytics, then all progress is
                                                   // uploaded.
                                                   if (status == RequestStatus.Attached)
                                                   {
                                                       if (GameManager.Instance.config.coinLogInFB > 0 &&
                                                           addFbConnectCoins)
                                                       {
                                                           PurchasesController.Instance.AddCoins(GameManager
                                                                                                     .Instance.config
                                                                                                     .coinLogInFB);
                                                           AnalyticService.RewardCollect(AnalyticService
                                                                                             .ConvertRewardToArray(GeneralItemId.coin,
                                                                                                                   GameManager
                                                                                                                       .Instance.config
                                                                                                                       .coinLogInFB)
                                                                                       , AnalyticsConstantEvents.Locations.FacebookConnect);
                                                           ServerManager.Instance.GeneralRequests.SendAllProgress();
                                                       }
                                                   }
                                                   else if (status == RequestStatus.Error ||
                                                            status == RequestStatus.Conflict)
                                                   {
                                                       // Error and Conflict both pass the raw reply to
                                                       // StatusConflict.
                                                       ServerManager.Instance.StatusConflict(data);
                                                   }
                                               }

                                               // This step runs after every reply, including failed
                                               // ones, so mandatory bundles are checked whether or
                                               // not the link succeeded.
                                               var assetItemList = AssetBundleManager.Instance.GetMandatoryAssetList();
                                               if (assetItemList.Count > 0)
                                               {
                                                   // The popup reads its list and success callback from
                                                   // static fields, so both are set before the state
                                                   // change. The callback clears IsLoading whatever the
                                                   // load result.
                                                   LoadBundlePopUp.assetItemList = assetItemList;
                                                   LoadBundlePopUp.callbackSuccess = loadSuccess => { AssetBundleManager.Instance.IsLoading = false; };
                                                   // In the Main scene the LoadBundle state is not
                                                   // entered here, although the popup fields are still
                                                   // set.
                                                   if (LoaderScene.Instance.CurrentSceneName != "Main")
                                                   {
                                                       StateManager.Instance.ChangeState(StateType.LoadBundle);
                                                   }
                                               }
                                               else
                                               {
                                                   // No mandatory bundles remain, so loading is marked
                                                   // finished immediately.
                                                   AssetBundleManager.Instance.IsLoading = false;
                                               }
                                           },
                                           null);
    }

    public void ResolveConflict(int decision, string id)
    {
        // decision and id go unchanged into ServerCreateData.ConflictResolve and are sent as a
        // POST.
        ServerManager.Instance.SendRequest(ConstServerPath.CONFLICT_DECISION,
                                           ServerCreateData.ConflictResolve(decision, id),
                                           TypeRequest.POST,
                                           delegate(bool isGood, RequestStatus status, string result)
                                           {
                                               // chosenAccount is set to the current fbId on every
                                               // reply, including failed ones. Only a good reply
                                               // triggers the full progress upload.
                                               PlayerProgressManager.Instance.progress.chosenAccount =
                                                   PlayerProgressManager.Instance.progress.fbId;
                                               if (isGood)
                                               {
                                                   ServerManager.Instance.GeneralRequests.SendAllProgress();
                                               }
                                           },
                                           null);
    }
}
