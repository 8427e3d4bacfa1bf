/*
 * Defines the runtime models that map nodes carry and a factory that builds them. Episode,
 * caption, point and info-point models store the meta and progress objects they are given. Player,
 * decoration and chest models are plain property holders. Every factory method is virtual, so a
 * subclass can return specialized models.
 */
using UnityEngine;
using DorbeRo.Enums;

namespace Traveling.Managers.Map
{
    /// <summary>
    /// Runtime models is a models what been used by all map views.
    /// This models contains all required data about map for out views
    /// They most a light wrappers of Meta Models.
    /// 
    /// Meta models should be a totally anemic - have a only public properties.
    /// Runtime models can be created to support meta model with some functionality.
    /// 
    /// Usage: MapRuntimeModelsFactory.Create&lt;Model-name&gt;
    /// </summary>
    public class MapModelBase
    {
    }

    public class MapRuntimeModelsFactory
    {
        /// <summary>
        /// Passes meta and progress straight to the model without copying them.
        /// </summary>
        public virtual MapEpisode CreateEpisode(MapEpisodeMeta meta, MapEpisodeProgress progress)
        {
            return new MapEpisode(meta, progress);
        }

        public virtual MapEpisodeCaption CreateEpisodeCaption(MapEpisodeMeta meta)
        {
            return new MapEpisodeCaption(meta);
        }

        public virtual MapPoint CreatePoint(MapPointMeta meta, MapPointProgress progress)
        {
            return new MapPoint(meta, progress);
        }

        public virtual MapInfoPoint CreateInfoPoint(MapInfoPointMeta meta, MapInfoPointProgress progress)
        {
            return new MapInfoPoint(meta, progress);
        }

        public virtual MapPlayer CreatePlayer(int levelIndex)
        {
            return new MapPlayer() { LevelIndex = levelIndex };
        }

        public virtual MapDecoration CreateDecoration(Bounds originBounds)
        {
            return new MapDecoration() { OriginBounds = originBounds };
        }

        public virtual MapChest CreateChest(ChestType type, int level)
        {
            // Chests always start Closed, and AnimationOffset keeps its default of 0.
            return new MapChest() { Type = type, Level = level, State = MapChest.States.Closed};
        }
    }

    public class MapChest : MapModelBase
    {
        public MapChest()
        {
        }

        public ChestType Type { get; set; }
        public int Level { get; set; }
        public States State { get; set; }
        public float AnimationOffset { get; set; } = 0.0f;

        public enum States
        {
            Closed,
            Opened
        }
    }

    public class MapDecoration : MapModelBase
    {
        public MapDecoration()
        {
        }

        public Bounds OriginBounds { get; set; }
    }

    public class MapEpisode : MapModelBase
    {
        public MapEpisode(MapEpisodeMeta meta, MapEpisodeProgress progress)
        {
            Meta = meta;
            Progress = progress;
        }

        public MapEpisodeMeta Meta { get; private set; }
        public MapEpisodeProgress Progress { get; private set; }
    }

    public class MapEpisodeCaption : MapModelBase
    {
        public MapEpisodeCaption(MapEpisodeMeta meta)
        {
            Meta = meta;
        }

        public MapEpisodeMeta Meta { get; private set; }
    }

    public class MapInfoPoint : MapModelBase
    {
        public MapInfoPoint(MapInfoPointMeta meta, MapInfoPointProgress progress)
        {
            Meta = meta;
            Progress = progress;
            // New info points start Idle rather than None, the first enum member.
            State = States.Idle;
        }

        /// <summary>
        /// Builds new meta and progress through their copy constructors, then overwrites the Idle
        /// state set by the chained constructor with the source's state and also copies its offset.
        /// </summary>
        public MapInfoPoint(MapInfoPoint other) : this(new MapInfoPointMeta(other.Meta),
            new MapInfoPointProgress(other.Progress))
        {
            EpisodeOffset = other.EpisodeOffset;
            State = other.State;
        }

        public States State { get; set; }
        public MapInfoPointMeta Meta { get; private set; }
        public MapInfoPointProgress Progress { get; private set; }
        public Vector3 EpisodeOffset { get; set; }

        public enum States
        {
            None,
            Dropped,
            Idle,
            Hidden,
            Locked,
            NewInfo
        }
    }

    public class MapPlayer : MapModelBase
    {
        public MapPlayer()
        {
        }

        public int LevelIndex { get; set; }
        /// <summary>
        /// Starts at None, and CreatePlayer sets only LevelIndex, so IconSprite stays null until it
        /// is assigned.
        /// </summary>
        public ViewStates State { get; set; } = ViewStates.None;

        public Sprite IconSprite { get; set; }

        public enum ViewStates
        {
            None,
            Idle,
            Activated,
            Fly
        }
    }

    public class MapPoint : MapModelBase
    {
        public MapPoint(MapPointMeta meta, MapPointProgress progress)
        {
            Meta = meta;
            Progress = progress;
            // Points start Showed rather than Appear, the first enum member.
            State = ViewStates.Showed;
        }

        public MapPointMeta Meta { get; private set; }
        public MapPointProgress Progress { get; private set; }
        public ViewStates State { get; set; }

        public enum ViewStates
        {
            Appear,
            Showed,
            Hidden,
            Open
        }
    }

}
