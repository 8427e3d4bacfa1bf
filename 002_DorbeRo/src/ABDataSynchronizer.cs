/*
 * Keeps a player's A/B test data in step with the CDN. For the test id and group stored in the
 * player's progress, it fetches a manifest and compares its version with a cached copy under
 * ConstPath.APPLICATION. When there is no cache or the version differs, it downloads the listed
 * files into a per-test folder. Control runs TryToUpdate, DownloadManifestFile, OnRequestComplete,
 * OnSuccessfulLoad, then CheckForUpdate or CacheManifestAndLoadFiles, whose LoadFiles coroutine
 * runs on ABTestManager. The static OnServerLoad event reports true when a load starts and false
 * when it ends or fails. InitNewABManifest and LoadUpgradeData form a second path that picks files
 * to fetch by comparing md5 values with a saved ManifestCDN record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TelreVex.MagicBakery;
using UnityEngine;
using CustomDebugLogger;

public class ABDataSynchronizer
{
    /// <summary>
    /// The argument is true when a load begins and false when it finishes or fails.
    /// </summary>
    public delegate void ServerLoad(bool load);

    /// <summary>
    /// Static, so every instance raises it to the same subscribers; it is raised with true in
    /// DownloadManifestFile and LoadUpgradeData, and with false on each end or failure path.
    /// </summary>
    public static event ServerLoad OnServerLoad;

    /// <summary>
    /// Counts the files still to be saved in the running coroutine: it is set to the file count and
    /// decremented per saved file, and the save that brings it to zero raises the end signal.
    /// LoadFiles and LoadUpgradeData both use this one field.
    /// </summary>
    private int _files;

    /// <summary>
    /// Пытаемся обновить данные на клиенте в зависимости от его id в AB банке 
    /// </summary>
    public void TryToUpdate()
    {
        // Without a connection or an assigned test, nothing is requested and OnServerLoad is not
        // raised at all.
        if (ServerManager.Instance.IsActiveInternetConnection() && PlayerProgressManager.Instance.progress.abTest != null)
        {
            DownloadManifestFile();
        }
    }

    /// <summary>
    ///  Зовим событие, чтобы установить статус процесса выполнения -эмулируем загрузку уровней
    /// </summary>
    /// <param name="isLoaded"></param>
    private void OnUpdateLoadData(bool isLoaded)
    {
        if (OnServerLoad != null)
        {
            OnServerLoad(isLoaded);
        }
    }

    /// <summary>
    /// Загружаем манифест файл с CDN
    /// </summary>
    private void DownloadManifestFile()
    {
        OnUpdateLoadData(true);
        var abTest = PlayerProgressManager.Instance.progress.abTest;
        // For example, id 7 and group "B" give AB_TEST_PATH + "7/B/manifest.json" +
        // ServerCacheVersion, which the next line turns into lowercase.
        string serverURL = ConstServerPath.AB_TEST_PATH + abTest.id + "/" + abTest.group + "/manifest.json" +
                           ConstServerPath.ServerCacheVersion;
        // The whole URL is lowercased, including the base path and the cache suffix.
        serverURL = serverURL.ToLower();
        // The response arrives in OnRequestComplete, which receives the raw manifest text or the
        // error text.
        ServerManager.Instance.SendRequest(serverURL, string.Empty, TypeRequest.none, OnRequestComplete);
    }

    private void OnRequestComplete(bool isGoodRequest, RequestStatus status, string dataManifestCDN)
    {
        if (isGoodRequest)
        {
            DebugLogger.D("CDN load Manifest:" + dataManifestCDN, LogColor.none, LogTags.common);
            OnSuccessfulLoad(dataManifestCDN);
        }
        else
        {
            // On failure, the end signal is raised and nothing is cached, so the stored manifest
            // and files stay as they were.
            OnUpdateLoadData(false);
            DebugLogger.W("Server Error:" + dataManifestCDN);
        }

        // Runs after both outcomes, so conflict and offline-data handling happens whether or not
        // the manifest loaded.
        TreckConflictProgress();
    }

    /// <summary>
    /// Пробуем обновить данные локально, если они успешно загрузились с CDN
    /// </summary>
    /// <param name="dataManifestCdn"></param>
    private void OnSuccessfulLoad(string dataManifestCdn)
    {
        ServerJsonModels.ABTestManifestCDN manifest =
            LocalDataManager.Deserialize<ServerJsonModels.ABTestManifestCDN>(dataManifestCdn);
        var abTest = PlayerProgressManager.Instance.progress.abTest;
        // A cached manifest exists only once a previous LoadFiles run saved every file, so its
        // presence means an earlier complete load.
        if (HasCachedManifestForTest(abTest))
        {
            CheckForUpdate(abTest, manifest);
        }
        else
        {
            // Когда нет локально сохраненного манифеста вообще
            CacheManifestAndLoadFiles(abTest, manifest);
        }
    }

    /// <summary>
    /// Проверяем на обновление данных
    /// </summary>
    /// <param name="abTest"></param>
    /// <param name="manifest"></param>
    private void CheckForUpdate(ServerJsonModels.ActiveABTest abTest, ServerJsonModels.ABTestManifestCDN manifest)
    {
        ServerJsonModels.ABTestManifestCDN cachedManifest = GetCachedManifest(abTest);
        // Versions are compared for inequality, not order: a cached 3 with a CDN 2 also triggers a
        // full reload.
        if (cachedManifest.version != manifest.version)
        {
            UpdateToNewManifest(abTest, manifest);
        }
        else
        {
            // Same version: the test is marked loaded and the end signal is raised without
            // downloading anything.
            PlayerProgressManager.Instance.progress.abTest.wasLoaded = true;
            OnUpdateLoadData(false);
        }
    }

    /// <summary>
    /// Обновляем данные, если новая версия CDN отличается от локально сохраненной
    /// </summary>
    /// <param name="abTest"></param>
    /// <param name="manifest"></param>
    private void UpdateToNewManifest(ServerJsonModels.ActiveABTest abTest, ServerJsonModels.ABTestManifestCDN manifest)
    {
        // Ensures the ABTests root; CacheManifestAndLoadFiles then creates the id/group folder
        // beneath it.
        Directory.CreateDirectory(Path.Combine(ConstPath.APPLICATION, "ABTests"));
        CacheManifestAndLoadFiles(abTest, manifest);
    }

    /// <summary>
    /// Пробуем получить локально сохраненные данные
    /// </summary>
    /// <param name="abTest"></param>
    /// <returns></returns>
    private ServerJsonModels.ABTestManifestCDN GetCachedManifest(ServerJsonModels.ActiveABTest abTest)
    {
        // This path must match the one HasCachedManifestForTest reads and LoadFiles writes.
        string localManifest = LocalDataManager.LoadData(Path.Combine(ConstPath.APPLICATION,
            "ABTests/" + abTest.id + "/" + abTest.group + "/manifest.json"));
        if (!string.IsNullOrEmpty(localManifest))
        {
            return LocalDataManager.Deserialize<ServerJsonModels.ABTestManifestCDN>(localManifest);
        }
        // Missing or empty content gives null.
        return null;
    }

    /// <summary>
    /// Сохраняем манифест локально и загружаем файлы теста
    /// </summary>
    /// <param name="abTest"></param>
    /// <param name="manifest"></param>
    private void CacheManifestAndLoadFiles(ServerJsonModels.ActiveABTest abTest, ServerJsonModels.ABTestManifestCDN manifest)
    {
        // The manifest is written only after every file loads, so if a download fails, the old
        // version stays and the next run loads again.
        Directory.CreateDirectory(Path.Combine(ConstPath.APPLICATION,
            "ABTests/" + abTest.id + "/" + abTest.group));
        // The coroutine runs on ABTestManager because this class is not a MonoBehaviour, so this
        // method returns before any file has loaded.
        ABTestManager.Instance.StartCoroutine(LoadFiles(abTest, manifest));
    }

    /// <summary>
    /// Загружаем данные, если они были обновлены или еще не были сохранены
    /// </summary>
    /// <param name="abTest"></param>
    /// <param name="manifest"></param>
    /// <returns></returns>
    private IEnumerator LoadFiles(ServerJsonModels.ActiveABTest abTest, ServerJsonModels.ABTestManifestCDN manifest)
    {
        _files = manifest.files.Count;
        bool failed = false;
        for (int i = 0; i < manifest.files.Count; i++)
        {
            // Each file's loc is relative to AB_TEST_PATH; the cache suffix is appended, and
            // unlike the manifest URL the path is not lowercased.
            string loadPath = Path.Combine(ConstServerPath.AB_TEST_PATH, manifest.files[i].loc);
            loadPath += ConstServerPath.ServerCacheVersion;

            // Yielding the nested coroutine waits for each download, so files load one at a time
            // in manifest order.
            yield return ABTestManager.Instance.StartCoroutine(ServerManager.Instance.WaitLoadCDN(loadPath, (isGoodRequest, dataResult) =>
            {
                if (isGoodRequest)
                {
                    string folder = Path.Combine(ConstPath.APPLICATION,
                        "ABTests/" + abTest.id + "/" + abTest.group);
                    string path = Path.Combine(ConstPath.APPLICATION,
                        "ABTests/" + abTest.id + "/" + abTest.group + "/" + manifest.files[i].name);
                    // A name such as "../x.json" resolves to ABTests/id/x.json, outside the group
                    // folder, so it is not written and failed is set, which keeps the manifest
                    // from being saved.
                    if (!IsInsideFolder(folder, path))
                    {
                        DebugLogger.W("AB test file outside its folder: " + manifest.files[i].name);
                        OnUpdateLoadData(false);
                        failed = true;
                        // This leaves only the callback; the loop goes on to the next file.
                        return;
                    }
                    LocalDataManager.SaveData(path, dataResult);
                    // With 3 files, the third successful save takes the counter from 1 to 0 and
                    // raises the end signal.
                    _files--;
                    // An empty files list never reaches here; its end of loading is signalled
                    // after the loop.
                    if (_files <= 0)
                    {
                        OnUpdateLoadData(false);
                    }
                }
                else
                {
                    OnUpdateLoadData(false);
                    // The loop goes on with the later files; files already saved stay on disk, but
                    // the manifest is not rewritten.
                    failed = true;
                }
            }));
        }

        if (manifest.files.Count == 0)
        {
            OnUpdateLoadData(false);
        }

        // Set, and the manifest saved, only when every file loaded.
        if (!failed)
        {
            // The parsed manifest is serialized again, so the stored text may differ from the raw
            // CDN text.
            string modifiedManifest = LocalDataManager.Serialize(manifest);
            LocalDataManager.SaveData(Path.Combine(ConstPath.APPLICATION,
                "ABTests/" + abTest.id + "/" + abTest.group + "/manifest.json"), modifiedManifest);
            // abTest is the progress object passed in from OnSuccessfulLoad, so this marks the
            // player's current test as loaded.
            abTest.wasLoaded = true;
        }
    }

    private static bool IsInsideFolder(string folder, string path)
    {
        // The folder is normalised to end with exactly one separator, so a folder ".../7/b" does
        // not accept ".../7/bb/f.json"; both paths are resolved to full paths first.
        string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                      + Path.DirectorySeparatorChar;
        // Ordinal comparison, so it is case-sensitive.
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }

    /// <summary>
    /// Проверяем есть ли локально сохраненные данные для конкретно заданного теста из AB банка 
    /// </summary>
    /// <param name="abTest"></param>
    /// <returns></returns>
    private bool HasCachedManifestForTest(ServerJsonModels.ActiveABTest abTest)
    {
        string localManifest = LocalDataManager.LoadData(Path.Combine(ConstPath.APPLICATION,
            "ABTests/" + abTest.id + "/" + abTest.group + "/manifest.json"));
        // An existing but empty file counts as no cache.
        if (string.IsNullOrEmpty(localManifest))
            return false;
        return true;
    }

    /// <summary>
    /// Инициализация новых данных
    /// </summary>
    /// <param name="manifest"></param>
    private void InitNewABManifest(string dataManifestCdn, ServerJsonModels.ABTestManifestCDN manifest)
    {
        var abTest = PlayerProgressManager.Instance.progress.abTest;
        // A version of 0 is treated as unset: only then is the manifest version taken and the
        // progress saved, so later calls keep the first value.
        if (abTest.version == 0)
        {
            abTest.version = manifest.version;
            PlayerProgressManager.Instance.SaveProgress();
            VersionProject version = UnityEngine.Object.FindObjectOfType<VersionProject>();
            if (version != null)
            {
                version.UpdateProjectData();
            }
        }

        // This record is written by LoadUpgradeData only when every download succeeded.
        string raw = LocalDataManager.LoadData(Path.Combine(ConstPath.APPLICATION, "ManifestCDN"));
        // Without a record, the comparison starts from an empty manifest, so every file is
        // downloaded.
        ServerJsonModels.ABTestManifestCDN localData = new ServerJsonModels.ABTestManifestCDN();
        if (!string.IsNullOrEmpty(raw))
        {
            localData = LocalDataManager.Deserialize<ServerJsonModels.ABTestManifestCDN>(raw);
        }

        List<ServerJsonModels.FileInfo> urlsDownload = new List<ServerJsonModels.FileInfo>();
        for (int i = 0; i < manifest.files.Count; i++)
        {
            int indexOfRemote = -1;
            if (localData != null && localData.files != null && localData.files.Count > 0)
            {
                // The index points into the cached list, and a cached entry matches when its name
                // contains the new name as a substring, e.g. new "lvl.json" matches cached
                // "lvl.json" or "big_lvl.json".
                indexOfRemote = localData.files.FindIndex(x => x.name.Contains(manifest.files[i].name));
            }

            if (indexOfRemote < 0)
            {
                // A file with no cached match is queued as a field-by-field copy of its manifest
                // entry.
                var fi = new ServerJsonModels.FileInfo();
                fi.name = manifest.files[i].name;
                fi.size = manifest.files[i].size;
                fi.md5 = manifest.files[i].md5;
                fi.loc = manifest.files[i].loc;
                urlsDownload.Add(fi);
            }
            else
            {
                ServerJsonModels.FileInfo remoteData = localData.files[indexOfRemote];
                // A matched file is queued only when its md5 differs from the cached one.
                if (!remoteData.md5.Equals(manifest.files[i].md5))
                {
                    urlsDownload.Add(manifest.files[i]);
                }
            }
        }

        if (manifest.files.Count == 0)
        {
            // An empty manifest deletes every file loaded from the CDN.
            LocalDataManager.DeleteAllFilesLoadedFromCDN();
        }

        if (urlsDownload.Count > 0)
        {
            ABTestManager.Instance.StartCoroutine(LoadUpgradeData(urlsDownload, dataManifestCdn, abTest.version));
        }
        else
        {
            //если мы тут, то данных с CDN мы не получили, значит и номер версии не должен меняться
            if (GeneralPlayerPrefs.isNeedUpdateApp && !StoreInformation.IsCurrentVersionBiggerThenVersionUpdate())
            {
                // With nothing to download, a pending required app update still forces the
                // ForceUpdate state; otherwise the load simply ends.
                StateManager.Instance.ChangeState(StateType.ForceUpdate);
            }
            else
            {
                OnUpdateLoadData(false);
            }
        }
    }

    private IEnumerator LoadUpgradeData(List<ServerJsonModels.FileInfo> urlsDownload, string dataManifestCDN, int newRevison)
    {
        var abTest = PlayerProgressManager.Instance.progress.abTest;
        OnUpdateLoadData(true);

        // Sizes are index-aligned with urlsDownload so UpdateProgress can report file i with its
        // size.
        int[] mb = new int[urlsDownload.Count];
        for (int j = 0; j < urlsDownload.Count; j++)
        {
            mb[j] = urlsDownload[j].size;
        }

        _files = urlsDownload.Count;
        LoaderScene.Instance.progressBar.StartProgress(new AllFilesProgressBar(), mb);
        bool error = false;
        for (int i = 0; i < urlsDownload.Count; i++)
        {
            // This path uses SERVER_ROOT_NEWMAP as its base and saves under ConstPath.JSON rather
            // than ConstPath.APPLICATION.
            string loadPath = ConstServerPath.SERVER_ROOT_NEWMAP + urlsDownload[i].loc;
            yield return ABTestManager.Instance.StartCoroutine(ServerManager.Instance.WaitLoadCDN(loadPath, (isGoodRequest, dataResult) =>
            {
                if (isGoodRequest)
                {
                    string folder = Path.Combine(ConstPath.JSON,
                        "ABTests/" + abTest.id + "/" + abTest.group);
                    string path = Path.Combine(ConstPath.JSON,
                        "ABTests/" + abTest.id + "/" + abTest.group + "/" + urlsDownload[i].name);
                    if (!IsInsideFolder(folder, path))
                    {
                        DebugLogger.W("AB test file outside its folder: " + urlsDownload[i].name);
                        OnUpdateLoadData(false);
                        error = true;
                        return;
                    }
                    LocalDataManager.SaveData(path, dataResult);

                    LoaderScene.Instance.progressBar.UpdateProgress(i, mb[i]);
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

            // JSON links and shop items are reset after every file, failed ones included, and then
            // the loop stops at the first error.
            GameManager.Instance.ResetAllJsonLink();
            ShopManager.Instance.ResetShopItems();
            if (error)
                break;
        }

        ShopManager.Instance.ResetShopItems();
        if (!error)
        {
            // The raw manifest text becomes the new comparison baseline only after a run with no
            // error, so a failed run diffs against the old record next time.
            LocalDataManager.SaveData(Path.Combine(ConstPath.APPLICATION, "ManifestCDN"), dataManifestCDN);
            VersionProject version = UnityEngine.Object.FindObjectOfType<VersionProject>();
            if (version != null)
            {
                version.UpdateProjectData();
            }
        }

        // The forced-update check runs whether or not the downloads succeeded.
        if (GeneralPlayerPrefs.isNeedUpdateApp && !StoreInformation.IsCurrentVersionBiggerThenVersionUpdate())
        {
            StateManager.Instance.ChangeState(StateType.ForceUpdate);
        }
    }

    /// <summary>
    /// Проверяем сетевое соединение и запускаем механику совпадения данных
    /// </summary>
    private void TreckConflictProgress()
    {
        // Skipped when offline or when the game is already in the ConflictProgress state.
        if (ServerManager.Instance.IsActiveInternetConnection() &&
            StateManager.Instance.CurrentState != StateType.ConflictProgress
        )
        {
            // A stored conflict with a level above 0 takes precedence; offline data is sent only
            // when there is no such conflict and the current level is not 0.
            if (PlayerProgressManager.Instance.progress.conflict != null &&
                PlayerProgressManager.Instance.progress.conflict.currentLevel > 0)
            {
                PlayerProgressManager.Instance.MakeConflictDecision();
            }
            else if (PlayerProgressManager.Instance.progress.currentLevel != 0 &&
                     ServerManager.Instance.OfflineData.IsHasOfflineData())
            {
                // The callback only logs; the send result is not used.
                ServerManager.Instance.OfflineData.SendOfflineData(delegate(bool isSendData)
                {
                    DebugLogger.D("@ Send Offline data", LogColor.none, LogTags.common);
                });
            }
        }
    }
}
