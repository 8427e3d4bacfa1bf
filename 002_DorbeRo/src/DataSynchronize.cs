/*
 * Checks the server manifest at startup, downloads any changed JSON data files, and then resolves
 * progress conflicts or sends queued offline progress. Awake decides between the forced-update
 * screen, going straight to "loaded", or DownloadManifestFile. DownloadManifestFile compares the
 * server manifest with the last manifest saved locally and queues every new or changed file.
 * LoadUpgradeData fetches the queued files one at a time into ConstPath.JSON. Only if every file
 * succeeds does it save the new manifest and revisions. Listeners follow the loading state through
 * OnServerLoad: true while work is running, false when it ends or fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ServerJsonModels;
using UnityEngine;
using TelreVex.MagicBakery;
using CustomDebugLogger;
using DorbeRo.Match2;
using FileInfo = ServerJsonModels.FileInfo;

public class DataSynchronize : MonoBehaviour
{
    /// <summary>
    /// The argument is true while a manifest check or file download is running, and false once it
    /// has finished or failed.
    /// </summary>
    public delegate void ServerLoad(bool load);

    [SerializeField]
    private SceneWelcome _sceneWelcome; //сцена предварительной загрузки

    /// <summary>
    /// Number of files still pending in the current download batch. It is set to the batch size and
    /// decremented for each saved file; reaching zero raises OnServerLoad(false).
    /// </summary>
    private int _files;    // Файлы которые грузятся  

    #region public

    public static event ServerLoad OnServerLoad;

    #endregion

    #region private
    private void Awake()
    {

        StartCoroutine(PurchasingManager.Instance.InitializeBonuses());
        Game.CheckUnityVersion();

        if (ServerManager.Instance.IsActiveInternetConnection())
        {
            // An update was flagged earlier, but the running version is now reported as newer than
            // the update version. The flag is cleared, an update reward is marked, and the stored
            // old version is reset to "-1".
            if (GeneralPlayerPrefs.isNeedUpdateApp && StoreInformation.IsCurrentVersionBiggerThenVersionUpdate())
            {
                GeneralPlayerPrefs.isNeedUpdateApp = false;
                GeneralPlayerPrefs.isNeedUpdateReward = true;
                GeneralPlayerPrefs.oldVersionApp = "-1";
            }
            //Если нужно обновить приложение
            if (GeneralPlayerPrefs.isNeedUpdateApp && !StoreInformation.IsCurrentVersionBiggerThenVersionUpdate() && StateManager.Instance.CurrentState != StateType.ForceUpdate)
            {
                //вызываем экран обновления
                if (SceneWelcome.AnimationCOmpleted && StateManager.Instance.CurrentState != StateType.ForceUpdate)
                {
                    // The update screen opens only after the welcome animation has finished and
                    // when that state is not already active.
                    StateManager.Instance.ChangeState(StateType.ForceUpdate);
                }
            }
            else
            {
                // No update is pending, so the local data is compared with the server manifest.
                DownloadManifestFile();
            }
        }
        else
        {
            // Offline: sync is skipped and loading is reported as finished right away.
            OnUpdateLoadData(false);
        }
    }

    void OnUpdateLoadData(bool isLoaded)
    {
        if (OnServerLoad != null)
        {
            OnServerLoad(isLoaded);
        }
    }
    /// <summary>
    /// скачивание манифеста, и сравнение папок
    /// </summary>
    void DownloadManifestFile()
    {
        OnUpdateLoadData(true);
        string linkManifest = ConstServerPath.manifest;
        // ServerCacheVersion appends "?jj=<seconds>", computed once per run. Every request in a
        // run shares it, while a new run gets a new value.
        linkManifest += ConstServerPath.ServerCacheVersion;
        ServerManager.Instance.SendRequest(linkManifest, string.Empty, TypeRequest.none, (isGoodRequest, status, dataManifestCDN) =>
         {
             if (isGoodRequest)
             {
                 ManifestCDN manifest = LocalDataManager.Deserialize<ManifestCDN>(dataManifestCDN);
                 //Проверка было ли обновление
                 if (manifest.revCDN != PlayerProgressManager.Instance.progress.cdnRevision)
                 {
                     //первое сохранение при новой инициализации
                     if (PlayerProgressManager.Instance.progress.cdnRevision == 0 || PlayerProgressManager.Instance.progress.serverRevision == 0)
                     {
                         // The revision differs and the progress has never stored revisions.
                         // Bundle version and server revision are recorded now; cdnRevision is
                         // only written after all downloads succeed.
                         PlayerProgressManager.Instance.progress.assetbundlesVersion = manifest.bv;
                         PlayerProgressManager.Instance.progress.serverRevision = manifest.revSERVER;
                         PlayerProgressManager.Instance.SaveProgress();

                         var versionProject = FindObjectOfType<VersionProject>();
                         if (versionProject != null)
                         {
                             versionProject.UpdateProjectData();
                         }
                     }

                     // Manifest saved by the last complete download. If it is empty, manifestCdn
                     // keeps no file list and every server file is queued.
                     string assetBundleManifest = LocalDataManager.LoadData(Path.Combine(ConstPath.APPLICATION, "ManifestCDN"), true, false);
                     ManifestCDN manifestCdn = new ManifestCDN();
                     if (!string.IsNullOrEmpty(assetBundleManifest))
                     {
                         manifestCdn = LocalDataManager.Deserialize<ManifestCDN>(assetBundleManifest);
                     }

                     List<FileInfo> urlsDownLoad = new List<FileInfo>();

                     for (int i = 0; i < manifest.files.Count; i++)
                     {
                         int indexItemFile = -1;
                         if (manifestCdn != null && manifestCdn.files != null && manifestCdn.files.Count > 0)
                         {
                             // A local entry matches when its name contains the server file's
                             // name, not only when the names are equal.
                             indexItemFile = manifestCdn.files.FindIndex(x => x.name.Contains(manifest.files[i].name));
                         }

                         // The file is not known locally, so a copy of the server entry is queued.
                         if (indexItemFile < 0)
                         {
                             FileInfo fileAdd = new FileInfo();
                             fileAdd.name = manifest.files[i].name;
                             fileAdd.size = manifest.files[i].size;
                             fileAdd.md5 = manifest.files[i].md5;
                             fileAdd.loc = manifest.files[i].loc;
                             urlsDownLoad.Add(fileAdd);
                         }
                         else
                         {
                             FileInfo file = manifestCdn.files[indexItemFile];
                             // Known file: it is queued only when its md5 differs; an equal md5
                             // means the file is skipped.
                             if (!file.md5.Equals(manifest.files[i].md5))
                             {
                                 urlsDownLoad.Add(manifest.files[i]);
                             }
                         }
                     }
                     //Проверка есть ли новая версия приложения
                     if (manifest.update != null && !string.IsNullOrEmpty(manifest.update.version) && !manifest.update.version.Equals(Application.version))
                     {
                         // The server announces a version different from Application.version. Both
                         // versions are stored and the update flag is set, which Awake checks on
                         // later launches.
                         GeneralPlayerPrefs.isNeedUpdateApp = true;
                         GeneralPlayerPrefs.newVersionApp = manifest.update.version;
                         GeneralPlayerPrefs.oldVersionApp = Application.version;
                         if (SceneWelcome.AnimationCOmpleted && StateManager.Instance.CurrentState != StateType.ForceUpdate)
                         {
                             StateManager.Instance.ChangeState(StateType.ForceUpdate);
                         }
                     }

                     // An empty server file list removes every file previously loaded from the
                     // CDN.
                     if (manifest.files.Count == 0)
                     {
                         LocalDataManager.DeleteAllFilesLoadedFromCDN();
                     }

                     if (urlsDownLoad.Count > 0)
                     {
                         PlayerProgressManager.Instance.progress.attemptsLevel = new Item();
                         // Manifest text and both revisions go along so they are committed only
                         // after the whole batch has downloaded.
                         CoroutineManager.Run(LoadUpgradeData(urlsDownLoad, dataManifestCDN, manifest.revCDN, manifest.revSERVER));
                     }
                     else
                     {
                         // Nothing to download: either the update screen is shown or loading is
                         // reported as finished.
                         if (GeneralPlayerPrefs.isNeedUpdateApp && !StoreInformation.IsCurrentVersionBiggerThenVersionUpdate())
                         {
                             //вызываем экран обновления
                             if (SceneWelcome.AnimationCOmpleted && StateManager.Instance.CurrentState != StateType.ForceUpdate)
                             {
                                 StateManager.Instance.ChangeState(StateType.ForceUpdate);
                             }
                         }
                         else
                         {
                             OnUpdateLoadData(false);
                         }
                     }
                 }
                 else
                 {
                     //первое сохранение при новой инициализации
                     if (PlayerProgressManager.Instance.progress.cdnRevision == 0 || PlayerProgressManager.Instance.progress.serverRevision == 0)
                     {
                         // Same CDN revision, but no revisions stored yet: both are recorded on
                         // this first run.
                         PlayerProgressManager.Instance.progress.cdnRevision = manifest.revCDN;
                         PlayerProgressManager.Instance.progress.serverRevision = manifest.revSERVER;
                         PlayerProgressManager.Instance.SaveProgress();

                         var versionProject = FindObjectOfType<VersionProject>();
                         if (versionProject != null)
                         {
                             versionProject.UpdateProjectData();
                         }
                     }
                     OnUpdateLoadData(false);
                 }
             }
             else
             {
                 // The request failed: loading is reported as finished and the response text is
                 // logged as a warning.
                 OnUpdateLoadData(false);
                 DebugLogger.W("Server Error:" + dataManifestCDN);
             }

             // Runs after every manifest response, whether the request succeeded or not.
             TreckConflictProgress();

         });
    }

    /// <summary>
    /// Downloads the queued files in order and drives the loader progress bar with their sizes. The
    /// manifest and revisions are saved only when no file failed.
    /// </summary>
    IEnumerator LoadUpgradeData(List<FileInfo> urlsDownLoad, string dataManifestCDN, int newRevison, int serverRev)
    {
        OnUpdateLoadData(true);
        // Sizes share their index with urlsDownLoad, so progress for file counter uses
        // size[counter].
        int[] size = new int[urlsDownLoad.Count];
        for (int indexByte = 0; indexByte < urlsDownLoad.Count; indexByte++)
        {
            size[indexByte] = urlsDownLoad[indexByte].size;
        }
        _files = urlsDownLoad.Count;
        LoaderScene.Instance.progressBar.StartProgress(new AllFilesProgressBar(), size);
        bool error = false;
        for (int counter = 0; counter < urlsDownLoad.Count; counter++)
        {

            // Example: loc "/json/a.json" gives SERVER_ROOT_NEWMAP +
            // "/assets/json/a.json?jj=<seconds>".
            string loadPath = ConstServerPath.SERVER_ROOT_NEWMAP + "/assets" + urlsDownLoad[counter].loc;
            loadPath += ConstServerPath.ServerCacheVersion;
            // yield return waits for each download to finish before the next one starts.
            yield return CoroutineManager.Run(ServerManager.Instance.WaitLoadCDN(loadPath, (isGoodRequest, dataResult) =>
            {
                if (isGoodRequest)
                {
                    string filePath = Path.Combine(ConstPath.JSON, urlsDownLoad[counter].name);
                    // A manifest name whose resolved path lands outside ConstPath.JSON, such as
                    // "../x", is not saved and the batch is marked as failed.
                    if (!IsInsideFolder(ConstPath.JSON, filePath))
                    {
                        OnUpdateLoadData(false);
                        error = true;
                        return;
                    }
                    LocalDataManager.SaveData(filePath, dataResult, false);

                    LoaderScene.Instance.progressBar.UpdateProgress(counter, size[counter]);
                    _files--;
                    if (_files <= 0)
                    {
                        OnUpdateLoadData(false);
                    }
                }
                else
                {
                    OnUpdateLoadData(false);
                    error = true;
                }
            }));
            // Runs after every file, whether the download succeeded or not.
            GameManager.Instance.ResetAllJsonLink();
            ShopManager.Instance.ResetShopItems();
        }
        ShopManager.Instance.ResetShopItems();
        // On any failure the revisions stay unchanged, so the next launch sees the mismatch again
        // and compares against the older saved manifest.
        if (!error)
        {
            LocalDataManager.SaveData(Path.Combine(ConstPath.APPLICATION, "ManifestCDN"), dataManifestCDN, false);
            PlayerProgressManager.Instance.progress.cdnRevision = newRevison;
            PlayerProgressManager.Instance.progress.serverRevision = serverRev;
            PlayerProgressManager.Instance.SaveProgress();

            var versionProject = FindObjectOfType<VersionProject>();
            if (versionProject != null)
            {
                versionProject.UpdateProjectData();
            }
        }
        // Once downloads end, a pending update still brings up the update screen.
        if (GeneralPlayerPrefs.isNeedUpdateApp && !StoreInformation.IsCurrentVersionBiggerThenVersionUpdate())
        {
            //вызываем экран обновления
            if (SceneWelcome.AnimationCOmpleted && StateManager.Instance.CurrentState != StateType.ForceUpdate)
            {
                StateManager.Instance.ChangeState(StateType.ForceUpdate);
            }
        }
    }

    /// <summary>
    /// Resolves both paths to full form and appends a separator to the base. Example: base
    /// "/app/json" becomes "/app/json/", so "/app/json/a" passes and "/app/json2/a" fails. The
    /// comparison is ordinal and case-sensitive.
    /// </summary>
    private static bool IsInsideFolder(string baseFolder, string filePath)
    {
        string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder)
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(string.IsNullOrEmpty(filePath) ? "." : filePath);
        return fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }

    /// <summary>
    /// Runs only online and outside the conflict state. A stored conflict with currentLevel above
    /// zero is resolved first; otherwise queued offline data is sent when the player's currentLevel
    /// is nonzero.
    /// </summary>
    void TreckConflictProgress()
    {
        if (ServerManager.Instance.IsActiveInternetConnection() && (StateManager.Instance.CurrentState != StateType.ConflictProgress))
        {
            if (PlayerProgressManager.Instance.progress.conflict != null &&
                (PlayerProgressManager.Instance.progress.conflict.currentLevel > 0))
            {
                PlayerProgressManager.Instance.MakeConflictDecision();
            }
            else if (PlayerProgressManager.Instance.progress.currentLevel != 0)
            {
                if (ServerManager.Instance.OfflineData.IsHasOfflineData())
                {
                    ServerManager.Instance.OfflineData.SendOfflineData((isSendData) =>
                    {
                        // The send callback only logs; the value of isSendData is not checked.
                        DebugLogger.D("@ Send Offline data");
                    });
                }
            }
        }
    }
    #endregion
}
