/*
 * Constants for the map: scene node and view asset names, graph depths per node kind, pool root
 * names and animation durations. It also holds screen container geometry, embedded episode ids and
 * the names of the two episode manifests.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorbeRo.Constants
{
    public class MapConsts
    {
        //Assets
        public const string EpisodesMetaRelativePath = "UIElements/Map/Episodes/Meta/";
        #region Nodes and Assets names
        public const string RootNodeName = "Map";
        public const string EpisodeNodeName = "Episode";
        public const string CaptionNodeName = "EpisodeCaption";
        public const string PointNodeName = "Point";
        public const string InfoPointNodeName  = "InfoPoint";
        public const string PlayerNodeName = "Player";
        public const string DecorationNodeName = "Decoration";

        public const string CaptionAssetName = "mapcaptionview";
        public const string PointAssetName = "mappointview";
        public const string InfoPointAssetName = "mapinfopointview";
        public const string PlayerAssetName = "mapplayerview";
        #endregion
        #region Nodes deep
        public const int EpisodesGraphDeep = 0;
        public const int PointsGraphDeep = 1;
        public const int InfoPointsGraphDeep = 1;
        public const int PlayerGraphDeep = 0;
        public const int ChestGraphDeep = 0;
        #endregion
        public const string CommonViewsPoolRootName = "--MapPool--";
        public const string EpisodeViewsPoolRootName = "--MapEpisodeViewsPool--";

        public const float MinAnimationDelay = 0.001f;
        public const float DefaultPlayerAnimationDuration = 0.6f;
        public const float DefaultCameraAnimationDuration = 1f;
        public const float DefaultMapPointStateChangeAnimationDuration = 1f;

        public const int MAX_POINT_STARS_COUNT = 3;

        /// <summary>
        /// These readonly fields hold struct values; ScreenContainerScale works out to (2.5, 2.5).
        /// </summary>
        public readonly static Vector2 ScreenContainerOrigin = Vector2.zero;
        public readonly static Vector2 ScreenContainerScale = Vector2.one * 2.5f;
        public readonly static float ScreenContainerSize = 12f;
        public readonly static Vector3 CameraPositioningDefaultOffset = new Vector3(0, 2, 0);
        /// <summary>
        /// Only the field is readonly, so entries can still change at runtime. It currently holds
        /// one episode, "Amsterdam", with id 0.
        /// </summary>
        public readonly static Dictionary<string, int> EmbeddedEpisodesIds = new Dictionary<string, int> {
            {"Amsterdam", 0 }  };
        /// <summary>
        /// These two strings match the literal keys in LocalPathConstants.RegisteredBinaryTypes, so
        /// changing one side alone breaks the match.
        /// </summary>
        public const string PostcardCollectionManifest = "EpisodesPostcardsManifest";
        public const string EpisodesManifest = "EpisodesManifest";

    }
}
