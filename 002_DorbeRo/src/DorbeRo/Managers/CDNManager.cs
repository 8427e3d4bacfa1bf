/*
 * Keeps locally cached JSON data in step with a CDN manifest, and tracks whether the installed app
 * is behind a version the server announced. Init requests the manifest. OnManifestCallback
 * compares its revision with the saved CDNRevision, and UpdateManifestData diffs its file list
 * against the manifest stored by the last download pass, which EarlyInit loads. LoadUpgradeData
 * then fetches each new or changed file into the JSON folder before storing the new manifest and
 * revision numbers. The update flags live in player prefs and are shared by
 * CheckAppAlreadyUpdated, NeedForceUpdate and CollectReward, so a pending update becomes a pending
 * reward once the app version catches up.
 */
using System;
using System.IO;
using System.Text;
using Base.Managers;
using DG.Tweening;
using Injection;
using JetBrains.Annotations;
using MVC;
using Traveling.Managers.InventoryManager;
using Traveling.VO.Config;
using Traveling.VO.UIConfiguration;
using UnityEngine;
using DorbeRo.Constants;
using DorbeRo.Traveling.Services;
using DorbeRo.UI.WindowsBase;

namespace DorbeRo.Managers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using ZenriViaDevelopment.Engine.UI;
    using global::Traveling.UI.Windows;
    using Traveling.Utils;
    using global::Traveling.VO.CDN;

    public class CDNManager : ICDNManager
    {
        
        [Inject] public ILocalDataManager _localDataManager;
        [Inject] public IQuickTipManager _quickTipManager;
        [Inject] public IPlayerPrefsManager _playerPrefsManager;
        [Inject] public INetworkManager _networkManager;
        [Inject] public IConfirmationWindowService _confirmationWindowService;
        [Inject] public IWindowsManager _windowsManager;
        [Inject] public IInventoryManager _inventoryManager;
        [Inject] public IAnalyticManager _analyticManager;
        [Inject] public IMainStateFlowManager _mainStateFlowManager;
        [Inject] public IGameStateManager _gameStateManager;
        /// <summary>
        /// Revision numbers taken from the last applied manifest. They persist through the save
        /// DTO, and an incoming manifest's revCDN is compared with CDNRevision, where 0 stands for
        /// a fresh or reset model.
        /// </summary>
        public int CDNRevision { get; set; }
        public int AssetbundlesVersion { get; set; }
        public int ServerRevision { get; set; }
        
        /// <summary>
        /// Manifest stored after the last successful download pass and loaded in EarlyInit; new
        /// file lists are diffed against it. It starts as an empty ManifestCDNVO, so its files list
        /// may be null, which the diff checks for.
        /// </summary>
        private ManifestCDNVO _lastManifest;

        private readonly OneListener _changeListener = new OneListener();
        
        private bool _animationCompleted = true;

        #region Init

        /// <summary>
        /// Starts with an empty handler so EarlyInit can raise it when nothing has subscribed.
        /// </summary>
        public event Action<IEarlyInitializeManager> OnEarlyInitEvent = a => { };
        /// <summary>
        /// Subscriptions are held by _changeListener, which CollectReward invokes after granting
        /// the reward.
        /// </summary>
        public event Action OnChange
        {
            add { _changeListener.Add(value); }
            remove { _changeListener.Remove(value); }
        }
        public void Init()
        {
            // Subscribed before the connectivity check, so the Welcome-state force update check
            // still runs when the game starts offline.
            _gameStateManager.CHANGE_STATE += OnStateChange;
            
            //It's first download game from CDN and add patch from Internal Storage
            if (_networkManager.IsInternetAvailable == false)
            {
                return;
            }

            // Runs before CheckForceUpdate so that an update flag left over from a version that is
            // now installed is turned into a reward instead of forcing an update.
            CheckAppAlreadyUpdated();
            CheckForceUpdate();
            // The manifest is requested only when no forced update is pending, with the cache
            // version appended to its URL.
            if (NeedForceUpdate == false)
                _networkManager.SendRequest(ServerConstants.manifest + ServerConstants.ServerCacheVersion,OnManifestCallback, false);
        }
        
        private void OnStateChange(Base.Managers.GameState state)
        {
            // Every entry into the Welcome state runs the force update check again.
            if (state == GameState.Welcome)
            {
                CheckForceUpdate();
            }
        }

        #endregion

        #region Manifest callback
        
        private void OnManifestCallback(ExtendedResponseData responseData)
        {
            // Redirects and error responses (status 300 or above) are ignored, leaving the
            // revision numbers and cached files as they are.
            if (responseData.StatusCode >= 300)
            {
                return;
            }
            var json = responseData.Json;
            var manifest = _localDataManager.Deserialize<ManifestCDNVO>(json);  
          
            
            // Any difference, higher or lower, starts the file diff; an equal revision skips it.
            if (manifest.revCDN != CDNRevision)
            {
                UpdateManifestData(manifest, json);
            }
             
            // On a fresh or reset model (revision 0) whose manifest revision is also 0, the manager
            // values are taken straight from the manifest, since no download runs for it.
            if ((CDNRevision == 0 && manifest.revCDN == 0) )
            {
                UpdateModelFromManifest(manifest);
            }
        }
        
        /// <summary>
        /// Called only after a download pass with no error, or for a revision-0 manifest on a
        /// revision-0 model.
        /// </summary>
        private void UpdateModelFromManifest(ManifestCDNVO manifest)
        {
            //Update manager data
            CDNRevision =           manifest.revCDN;
            AssetbundlesVersion =   manifest.bv;
            ServerRevision =        manifest.revSERVER;
        }

        private void UpdateManifestData(ManifestCDNVO manifest, string manifestString)
        {
            // A file is fetched when no entry of the previous manifest has a name containing its
            // name, or when the matching entry's md5 differs. Example: the previous manifest lists
            // a.json with md5 X and the new one lists a.json with md5 Y, so a.json is fetched;
            // with md5 X on both, it is skipped.
            var urlsDownLoad = new List<FileInfoVO>();

            foreach (var fileInfo in manifest.files)
            {
                var index = -1;
                // With no previous manifest or an empty previous file list, index stays -1 and
                // every file is fetched. FindIndex takes the first entry whose name contains this
                // one as a substring.
                if(_lastManifest != null && _lastManifest.files !=null && _lastManifest.files.Count > 0)
                    index = _lastManifest.files.FindIndex(x => x.name.Contains(fileInfo.name));
                
                if (index < 0)
                {
                    // New files are added as copies, while changed files below are added as the
                    // manifest's own objects.
                    var fileInfoVO = new FileInfoVO {name = fileInfo.name, size = fileInfo.size, md5 = fileInfo.md5, loc = fileInfo.loc};
                    urlsDownLoad.Add(fileInfoVO);
                    continue;
                }

                if (_lastManifest != null && _lastManifest.files != null)
                {
                    var lastFileVo = _lastManifest.files.ElementAtOrDefault(index);
                    
                    if (lastFileVo != null)
                    if (lastFileVo.md5.Equals(fileInfo.md5) == false)
                    {
                        urlsDownLoad.Add(fileInfo);
                    }
                }
            }
            
            // Any announced version that is not exactly the running one, newer or older, is
            // recorded in player prefs; NeedForceUpdate then decides by numeric comparison whether
            // it forces anything.
            if (manifest.update != null && !string.IsNullOrEmpty(manifest.update.version)
                && !manifest.update.version.Equals(Application.version))
            {
                _playerPrefsManager.IsNeedUpdateApp = true;
                _playerPrefsManager.NewVersionApp = manifest.update.version;
                _playerPrefsManager.OldVersionApp = Application.version;
                ForceUpdate();
            }

            // An empty file list removes every file previously loaded from the CDN.
            if (manifest.files.Count == 0)
            {
                _localDataManager.DeleteAllFilesLoadedFromCDN();
            }
  
            
            // With nothing to fetch, the revision numbers are left unchanged here and only the
            // force update check runs.
            if (urlsDownLoad.Count > 0)
            {
                LoadUpgradeData(urlsDownLoad, manifest, manifestString);
            }
            else
            {
                CheckForceUpdate();
            }
        }

        private void LoadUpgradeData(IEnumerable<FileInfoVO> urlsDownLoad, ManifestCDNVO manifest, string dataManifestCDN)
        {
            // Captures the folder part of a file location between the /<app version>/ segment and
            // the last slash. Example: with version 1.2.0, the loc /1.2.0/levels/world1/a.json
            // gives levels/world1, so a.json is saved under JSON/levels/world1; /1.2.0/a.json has
            // no slash after the name, gives no match, and the file goes straight into JSON.
            var foldersSearchPattern = string.Format(@"(?<=\/{0}\/).+(?=\/)", Application.version);
            
            // Set by any callback that gets an error status or builds a path outside the JSON
            // folder; its value after the loop decides whether the new manifest is stored.
            var error = false;
            
            foreach (var urlDownload in urlsDownLoad)
            {
                var fileName = urlDownload.name;
      
                var serverPath = urlDownload.loc;
      
                // The file URL is built from the server root, the assets segment, the file's
                // location and the cache version suffix.
                var url = ServerConstants.SERVER_ROOT_NEWMAP + "assets" + serverPath;
                
                url += ServerConstants.ServerCacheVersion;
                
                _networkManager.SendRequest(url, data =>
                {
                    if (data.StatusCode >= 300)
                    {
                        error = true;
                    }
                    else
                    {
                        var path = LocalPathConstants.JSON;

                        if (Regex.IsMatch(serverPath, foldersSearchPattern))
                        {
                            var currentFolder = Regex.Match(serverPath, foldersSearchPattern).ToString();
                            
                            // Each folder level is joined and checked in turn, so a level that
                            // resolves outside the JSON folder stops the save before any directory
                            // is created for it.
                            var folders = currentFolder.Split('/');
                            
                            foreach (var folder in folders)
                            {
                                path = Path.Combine(path, folder);

                                if (!IsInsideFolder(LocalPathConstants.JSON, path))
                                {
                                    error = true;
                                    return;
                                }
                    
                                if (!Directory.Exists(path))
                                {
                                    Directory.CreateDirectory(path);
                                }                                
                            }
                        }
                        
                        // The final path is checked again after the name is joined, because a file
                        // name can itself carry path segments.
                        path = Path.Combine(path, fileName);

                        if (!IsInsideFolder(LocalPathConstants.JSON, path))
                        {
                            error = true;
                            return;
                        }
                        
                        _localDataManager.SaveData(path, data.Json, false);
                    }
                }, false);
            }
            
            // The manifest text and revision numbers are stored only when error is still false at
            // this point; otherwise the stored manifest and revisions stay as they were.
            if (error == false)
            {
                _localDataManager.SaveData(Path.Combine(LocalPathConstants.APPLICATION, "ManifestCDN"), dataManifestCDN, false);
                UpdateModelFromManifest(manifest);
            }
            
            CheckForceUpdate();
        } 

        /// <summary>
        /// Resolves both paths to full form and tests whether the path starts with the base. The
        /// separator appended to the base keeps a sibling such as JSON2 from passing as inside
        /// JSON. Example: base /data/JSON becomes /data/JSON/, so /data/JSON/levels/a.json passes
        /// and /data/JSON/../a.json, resolved to /data/a.json, fails. An empty base stands for the
        /// current directory.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            var basePath = Path.GetFullPath(string.IsNullOrEmpty(baseFolder) ? "." : baseFolder)
                               .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)
                           + Path.DirectorySeparatorChar;
            var fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(basePath, StringComparison.Ordinal);
        }
        
        #endregion
        
        #region UPDATE SCREEN

        /// <summary>
        /// True while the reward for installing an announced update has not been collected.
        /// </summary>
        public bool NeedCollectReward
        {
            get
            {
                if (_playerPrefsManager.IsNeedUpdateReward)
                {
                    return true;
                }

                return false;
            }
        }
        
        /// <summary>
        /// When an update was recorded but the running version is no longer behind NewVersionApp,
        /// the update counts as installed: the flag is cleared, a reward is marked pending and
        /// OldVersionApp is set to -1.
        /// </summary>
        private void CheckAppAlreadyUpdated()
        {
            if (_playerPrefsManager.IsNeedUpdateApp)
            {
                if (!VersionNeedUpdate)
                {
                    _playerPrefsManager.IsNeedUpdateApp = false;
                    _playerPrefsManager.IsNeedUpdateReward = true;
                    _playerPrefsManager.OldVersionApp = "-1";
                }
            }
        }     

        public void CollectReward(SequenceWindowData sequenceWindowData)
        {
            // The reward is granted only when the confirmation window calls back. Every configured
            // reward item goes to the inventory, and the pending flag is cleared before OnChange
            // listeners run, so they already see NeedCollectReward as false. The window sequence
            // is aborted last.
            _confirmationWindowService.OpenForceUpdateRewardWindow(() =>
            {
                
                for (var i = 0; i < _localDataManager.Config.forceUpdateReward.Count; i++)
                {
                    _inventoryManager.Add(_localDataManager.Config.forceUpdateReward[i].Id, _localDataManager.Config.forceUpdateReward[i].Quantity, true);
                }
                
                _playerPrefsManager.IsNeedUpdateReward = false;
                _analyticManager.RewardCollect(_localDataManager.Config.forceUpdateReward, Locations.ForceUpdateReward);
                _changeListener.Invoke();
                sequenceWindowData.RaiseOnSequenceAborted();
            });
            
        }

        private void OnAnimationComplete()
        {
            _animationCompleted = !_animationCompleted;
        }
        #endregion

        #region Force update

        /// <summary>
        /// Shared by Init, the Welcome state change and the end of both manifest paths.
        /// </summary>
        private void CheckForceUpdate()
        {
            if (NeedForceUpdate)
            {
                ForceUpdate();
            }
        }

        private void ForceUpdate()
        {
            if (_animationCompleted && _gameStateManager.Current == GameState.Welcome)
            {
            }
        }
        
        public void NavigateToStore()
        {
            // Opens the Play Store page for this app's package identifier.
            Application.OpenURL(string.Format("http://play.google.com/store/apps/details?id={0}", Application.identifier));
        }

        /// <summary>
        /// Checks if _playerPrefManager.IsNeedUpdateApp is true AND VersionNeedUpdate to apply the hasNewVersion
        /// </summary>
        public bool NeedForceUpdate
        {
            get
            {
                return VersionNeedUpdate && _playerPrefsManager.IsNeedUpdateApp;
               
            }

        }
        
        /// <summary>
        /// Compares the current application version with the saved "NewVersionApp".
        /// </summary> 
        private bool VersionNeedUpdate
        {
            get
            {
                // Compares the dot-separated parts as integers from left to right, and the first
                // part that differs decides. A part that doesn't parse, or that the device version
                // lacks, counts as 0. Example: saved 1.4.0 against device 1.3.9 gives true at the
                // second part; 1.9 against 1.10 gives false because 10 > 9; 1.2 against 1.2.1
                // gives false, because the loop covers only the saved version's parts and they all
                // match.
                var hasNewVersion = false;
                var newServerVersion = _playerPrefsManager.NewVersionApp.Split('.');
                var currentDeviceVersion = Application.version.Split('.'); 
                for (int i = 0; i < newServerVersion.Length; i++)
                {
                    int serverType;
                    int.TryParse(newServerVersion[i], out serverType);
                    
                    int deviceType = 0;
                    if (i < currentDeviceVersion.Length)
                        int.TryParse(currentDeviceVersion[i], out deviceType);
                    
                    if (deviceType > serverType)
                    {
                        hasNewVersion = false;
                        break;
                    }
                    else if (deviceType < serverType)
                    {
                        hasNewVersion = true;
                        break;
                    }               
                }
                
                return hasNewVersion;
            }
        }        
        #endregion
        
        /// <summary>
        /// Zeroes the revisions, so the next manifest with a non-zero revCDN triggers a full diff,
        /// and one with revCDN 0 is copied straight in.
        /// </summary>
        public void Reset()
        {
            CDNRevision = 0;
            AssetbundlesVersion = 0;
            ServerRevision = 0;
        }

        public object GetSaveDTO()
        {
            return new CDNSaveDTO
            {
                CDNRevision = CDNRevision,
                AssetbundlesVersion = AssetbundlesVersion,
                ServerRevision = ServerRevision
            };
        }

        public void ApplySaveDTO(object save)
        {

            // A null save, or one of another type, falls back to Reset.
            var cdnSaveDto = save as CDNSaveDTO;
            if (cdnSaveDto != null)
            {
                CDNRevision = cdnSaveDto.CDNRevision;
                AssetbundlesVersion = cdnSaveDto.AssetbundlesVersion;
                ServerRevision = cdnSaveDto.ServerRevision;               
            }
            else
                Reset();
        }

        public bool IsBackgroundEarlyInit => false;
        
        public void EarlyInit()
        {
            // Starts from an empty manifest so that, without a stored ManifestCDN file, the first
            // diff fetches every file.
            _lastManifest = new ManifestCDNVO();
            var json = _localDataManager.LoadBinaryData(Path.Combine(LocalPathConstants.APPLICATION, "ManifestCDN"), true);
            if (json != null)
            {
                _lastManifest = _localDataManager.Deserialize<ManifestCDNVO>(json);
            }

            // Raised only after _lastManifest has been set.
            OnEarlyInitEvent(this);
        }        
    }

    /// <summary>
    /// Serializable snapshot of the three revision numbers that ApplySaveDTO restores.
    /// </summary>
    [Serializable]
    public class CDNSaveDTO : ManagerSaveDTOBase
    {
        public int CDNRevision { get; set; }
        public int AssetbundlesVersion { get; set; }
        public int ServerRevision { get; set; }

        /// <summary>
        /// Produces a header line followed by one line with the three numbers.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine(@" - CDN Save - ");
            sb.AppendLine(string.Format(@"cdn revision : {0}, asset bundles version : {1}, server revision : {2}", 
                CDNRevision, AssetbundlesVersion, ServerRevision));
            return sb.ToString();
        }
    }
}
