/*
 * Debug tools that wipe player progress locally, on the server, or both. The client reset deletes
 * the models save file and all PlayerPrefs. The server reset needs a device id: it is read from
 * the local save when an identity entry exists, and otherwise comes from a create-user request.
 * The server reset posts a zeroed full-progress payload, and when that answers, it sends three
 * separate resets for crown rush, treasure chest and tutorials. A shared countdown calls the
 * caller's callback once, after all three have answered.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CustomDebugLogger;
using DefaultNamespace;
using Newtonsoft.Json;
using Traveling.Tasks.ServerRequests;
using Traveling.Utils.Network;
using UnityEngine;
using DorbeRo.Constants;
using DorbeRo.DTO;
using DorbeRo.Managers;

public static class ResetProgressCheats
{
    /// <summary>
    /// Both events start with an empty handler, so Invoke works even when nothing has subscribed.
    /// </summary>
    public static event Action OnClientProgressResetEvent = () => { };
    public static event Action OnServerProgressResetEvent = () => { };

    public static void ResetProgressClient()
    {
        try
        {
            // File.Delete does not throw for a missing file, but it throws
            // DirectoryNotFoundException when the folder is missing; that case is handled below.
            File.Delete(CommonConstants.ModelsStorePath);
            PlayerPrefs.DeleteAll();

            CustomDebugLogger.DebugLogger.D("Client Progress Cleared Successful!", LogColor.Cyan, LogTags.CHEET);
            OnClientProgressResetEvent.Invoke();
        }
        catch (DirectoryNotFoundException)
        {
            // A missing folder counts as already cleared, so listeners are still notified.
            CustomDebugLogger.DebugLogger.D("Client Progress Already Cleared!", LogColor.None, LogTags.CHEET);
            OnClientProgressResetEvent.Invoke();
        }
        catch (Exception e)
        {
            // Any other failure is only logged, and OnClientProgressResetEvent is not raised.
            CustomDebugLogger.DebugLogger.E(e.Message, LogColor.magenta, LogTags.CHEET);
        }
    }

    public static void ResetProgressServer()
    {
        ResetProgressServer((bool success) => {});
    }
    
    public static void ResetProgressServer(Action<bool> callback)
    {
        //try to get did from save
        if (IsSaveExists())
        {
            var did = GetDidFromSave();
            // -1 is the value GetDidFromSave returns when the save has no identity entry.
            if (did != -1)
            {
                ResetServerProgressRequest(DeviceUtilities.GetDeviceId(), did, callback);
                return;
            }
        }

        //get did from server und then send request
        GetDidFromServerRequest((long did) =>
        {
            ResetServerProgressRequest(DeviceUtilities.GetDeviceId(), did, callback);
        });
    }

    public static void ResetProgressAll()
    {
        // The server reset runs first because GetDidFromSave reads the local save, and
        // ResetProgressClient deletes that file. The client is cleared whatever the server result.
        ResetProgressServer((bool success) =>
        {
            ResetProgressClient();
        });
    }

    public static void ResetServerProgressRequest(string id, long did, Action<bool> callback)
    {
        // Counts down the three follow-up requests started in the response handler below.
        int subRequests = 3;
        void OnSubRequestCompleted(bool result)
        {
            subRequests--;
            if (subRequests <= 0)
            {
                // Receives only the result of the last request to answer, not a combined one. If
                // crown rush fails first and the other two succeed, the callback gets true.
                callback(result);
            }
        }
        
        var url = ServerConstants.SEND_ALL_PROGRESS;
        // Every counter, list and time field is zero or empty, so this request overwrites the
        // stored progress with a blank state.
        var request = new ProgressRequestBase(id, did, new InventoryDTO()
        {
            Boosters = new List<BoosterDTO>(),
            Coins = 0,
            PaintPoints = 0,
            Stars = 0
        })
        {
            ServerGeneralGroup = new GeneralGroupDTO()
            {
                CurrentLevel = 0,
                LivesCount = 0,
                OpenStarChests = 0,
                PublishedPictureCount = 0,
                PurchaseSequenceNumber = 0
            },
            
            ServerTimeGroup = new TimeGroupDTO()
            {
                LastFreeSpin = 0,
                LastLifeRegenerationEndTime = 0,
                UnlimLivesEndTime = 0
            },
            
            OpenPictures = new List<OpenPictureDTO>(),
            CompletedLevels = new List<CompletedLevelDTO>(),
            
            SlotMachine = new SlotMachineDTO(),
            DailyData = new DailyBonusDTO(),
            CrownRushData = new CrownRushDTO() { CrownRushExpTime = 0, CrownRushLevel = 0, WeekNumber = 0, WeekDaysRange = new List<int>() },
            TreasureChestData = new TreasureChestDTO() { ExpirationTime = 0, ReceivedChests = 0, WeekDaysRange = new List<int>(), WeekNumber = 0 },
            
            HcProgress = new List<HillClimbProgressDTO>(),
            
            ChosenAccount = new ChosenAccountDTO(),
            PostCardStorage = "{}",
            PromoPackData = new List<PromoPackDTO>()
        };
        
        // Including defaults and nulls makes the zeros and empty lists appear in the JSON instead
        // of being omitted.
        var jsonRequest = JsonConvert.SerializeObject(request, Formatting.None, new JsonSerializerSettings
        {
            DefaultValueHandling = DefaultValueHandling.Include,
            NullValueHandling = NullValueHandling.Include,
            MissingMemberHandling = MissingMemberHandling.Ignore
        });

        EditorWebRequest webRequest = new EditorWebRequest(url, jsonRequest,
            (bool success, string data) =>
            {
                if (success)
                {
                    CustomDebugLogger.DebugLogger.D("Server Progress Cleared Successful!", LogColor.Cyan, LogTags.CHEET);
                    // OnServerProgressResetEvent is raised once for each successful request, so a
                    // full reset can fire it up to four times.
                    OnServerProgressResetEvent.Invoke();
                }
                else
                {
                    CustomDebugLogger.DebugLogger.D("Error! Cannot reset server progress " + data, LogColor.magenta, LogTags.CHEET);
                }
                
                // The three follow-ups are sent whether or not the main reset succeeded, so the
                // caller's callback still runs after a failure here.
                ResetCrownRushProgress(id, did, OnSubRequestCompleted);
                ResetTreasureChestProgress(id, did, OnSubRequestCompleted);
                ResetTutorialsProgress(id, did, OnSubRequestCompleted);
            } );
        
        webRequest.Send();
    }

    public static void ResetCrownRushProgress(string id, long did, Action<bool> callback)
    {
        var url = ServerConstants.CROWNRUSH_LEVEL;
        // Sets the crown rush level to 0 for this device.
        var request = new CrownRushLevelRequestDTO(id, did, 0);
        var jsonRequest = JsonConvert.SerializeObject(request, Formatting.None, new JsonSerializerSettings
        {
            DefaultValueHandling = DefaultValueHandling.Include,
            NullValueHandling = NullValueHandling.Include,
            MissingMemberHandling = MissingMemberHandling.Ignore
        });

        EditorWebRequest webRequest = new EditorWebRequest(url, jsonRequest,
            (bool success, string data) =>
            {
                if (success)
                {
                    CustomDebugLogger.DebugLogger.D("Crown Rush Server Progress Cleared Successful!", LogColor.Cyan, LogTags.CHEET);
                    OnServerProgressResetEvent.Invoke();
                }
                else
                {
                    CustomDebugLogger.DebugLogger.D("Error! Cannot reset Crown Rush server progress " + data, LogColor.magenta, LogTags.CHEET);
                }
                callback(success);
            });

        webRequest.Send();
    }

    public static void ResetTreasureChestProgress(string id, long did, Action<bool> callback)
    {
        var url = ServerConstants.TR_CHEST_LEVEL;
        // Sets the treasure chest level to 0 for this device.
        var request = new TreasureChestLevelRequest(id, did, 0);
        var jsonRequest = JsonConvert.SerializeObject(request, Formatting.None, new JsonSerializerSettings
        {
            DefaultValueHandling = DefaultValueHandling.Include,
            NullValueHandling = NullValueHandling.Include,
            MissingMemberHandling = MissingMemberHandling.Ignore
        });

        EditorWebRequest webRequest = new EditorWebRequest(url, jsonRequest,
            (bool success, string data) =>
            {
                if (success)
                {
                    CustomDebugLogger.DebugLogger.D("Treasure Chest Server Progress Cleared Successful!", LogColor.Cyan, LogTags.CHEET);
                    OnServerProgressResetEvent.Invoke();
                }
                else
                {
                    CustomDebugLogger.DebugLogger.D("Error! Cannot reset Treasure Chest server progress " + data, LogColor.magenta, LogTags.CHEET);
                }
                
                callback(success);
            });

        webRequest.Send();
    }

    public static void ResetTutorialsProgress(string id, long did, Action<bool> callback)
    {
        var url = ServerConstants.TOP_SCORES_SET_TUTORIAL_PROGRESS;
        // An empty dictionary replaces the stored tutorial progress.
        var request = new ReportServerDictionaryRequestDTO(id, did, new Dictionary<string, int>());
        var jsonRequest = JsonConvert.SerializeObject(request, Formatting.None, new JsonSerializerSettings
        {
            DefaultValueHandling = DefaultValueHandling.Include,
            NullValueHandling = NullValueHandling.Include,
            MissingMemberHandling = MissingMemberHandling.Ignore
        });

        EditorWebRequest webRequest = new EditorWebRequest(url, jsonRequest,
            (bool success, string data) =>
            {
                if (success)
                {
                    CustomDebugLogger.DebugLogger.D("Tutorials Server Progress Cleared Successful!", LogColor.Cyan, LogTags.CHEET);
                    OnServerProgressResetEvent.Invoke();
                }
                else
                {
                    CustomDebugLogger.DebugLogger.D("Error! Cannot reset Tutorials server progress " + data, LogColor.magenta, LogTags.CHEET);
                }
                
                callback(success);
            });

        webRequest.Send();
    }

    private static void GetDidFromServerRequest(Action<long> callback)
    {
        var url = ServerConstants.USER_CREATE_V2;
        // -1 is passed as the existing id, together with an empty dictionary.
        var request = new CreateUserRequestDTO(DeviceUtilities.GetDeviceId(), -1, new Dictionary<string, string>());
        var jsonRequest = JsonConvert.SerializeObject(request);

        EditorWebRequest webRequest = new EditorWebRequest(url, jsonRequest, (success, data) =>
            {
                if (success)
                {
                    CreateUserResponseDTO response = JsonConvert.DeserializeObject<CreateUserResponseDTO>(data);
                    // The DeviceId from the response is used as the did for the reset requests.
                    callback(response.DeviceId);
                }
                else
                {
                    // On failure the callback is never called. The server reset stops here, and
                    // ResetProgressAll never clears the client.
                    CustomDebugLogger.DebugLogger.D("Error Getting player progress from server : " + data, LogColor.magenta,
                        LogTags.CHEET);
                }
            });
        webRequest.Send();

    }

    private static bool IsSaveExists()
    {
        return File.Exists(CommonConstants.ModelsStorePath);
    }
    
    private static long GetDidFromSave()
    {
        SaveManager manager = new SaveManager();
        // Load returns saved models keyed by their manager type; the identity entry is stored
        // under IdentityManager.
        var data = manager.Load();
        
        if (data.ContainsKey(typeof(IdentityManager)))
        {
            IdentitySaveDTO dto = (IdentitySaveDTO) data[typeof(IdentityManager)];
            return dto.DeviceId;
        }

        return -1;
    }
}
