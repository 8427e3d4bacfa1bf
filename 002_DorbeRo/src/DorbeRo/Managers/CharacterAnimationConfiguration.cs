/*
 * Builds a table that maps each character animation type to an ordered list of steps, each step
 * being a Spine animation name with a loop flag and a Set, Add or Exit action. Config fills the
 * table through Map, which appends to the type's list, so the order of the Map calls is the order
 * of the steps, and Get hands the list to callers. Most sequences open with a Set step. Final and
 * BackPackIdle hold a single Add step, and GoodMove opens with an Exit step. Every sequence except
 * LevelPrelose ends on a looping step.
 */
using Casino.Managers;
using Context;
using MVC.Configurations;
using System.Collections.Generic;

namespace DorbeRo.Managers
{
    
    
    public class CharacterAnimationConfiguration : IConfigurable
    {
        /// <summary>
        /// One list per type. Get returns the same list object that Map fills, so changes a caller
        /// makes to it show up in every later Get.
        /// </summary>
        private readonly Dictionary<CharacterAnimationType, List<CharacterAnimationEntity>> _animations;
        public CharacterAnimationConfiguration()
        {
            _animations = new Dictionary<CharacterAnimationType, List<CharacterAnimationEntity>>();
        }
        /// <summary>
        /// Appends on every call, so running Config twice gives each type two copies of its steps.
        /// </summary>
        public void Config(IContext context)
        {
            // Idle plays Idle once, then settles on looping Idle2.
            Map(CharacterAnimationType.Idle, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle, Loop = false, Action = CharacterActionType.Set });
            Map(CharacterAnimationType.Idle, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle2, Loop = true, Action = CharacterActionType.Add });

            // Worry plays IdleWorry once, returns through Idle and settles on looping Idle2.
            Map(CharacterAnimationType.Worry, new CharacterAnimationEntity { Name = CharacterAnimationConstants.IdleWorry, Loop = false, Action = CharacterActionType.Set });
            Map(CharacterAnimationType.Worry, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.Worry, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle2, Loop = true, Action = CharacterActionType.Add });

            // GoodMove opens with an Exit step naming IdleWorry, then runs the victory steps:
            // VictoryIn, Victory twice (Map keeps duplicates), VictoryOut and looping Joy2.
            Map(CharacterAnimationType.GoodMove, new CharacterAnimationEntity { Name = CharacterAnimationConstants.IdleWorry, Loop = false, Action = CharacterActionType.Exit });
            Map(CharacterAnimationType.GoodMove, new CharacterAnimationEntity { Name = CharacterAnimationConstants.VictoryIn, Loop = false, Action = CharacterActionType.Set });
            Map(CharacterAnimationType.GoodMove, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Victory, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.GoodMove, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Victory, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.GoodMove, new CharacterAnimationEntity { Name = CharacterAnimationConstants.VictoryOut, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.GoodMove, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Joy2, Loop = true, Action = CharacterActionType.Add });

            // Final is only a looping Joy2 step, added without a Set.
            Map(CharacterAnimationType.Final, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Joy2, Loop = true, Action = CharacterActionType.Add });

            // LevelWin is the same victory run as GoodMove without the Exit step; StarChest and
            // InfoPoint below repeat it but end on looping Idle instead of Joy2.
            Map(CharacterAnimationType.LevelWin, new CharacterAnimationEntity { Name = CharacterAnimationConstants.VictoryIn, Loop = false, Action = CharacterActionType.Set });
            Map(CharacterAnimationType.LevelWin, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Victory, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.LevelWin, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Victory, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.LevelWin, new CharacterAnimationEntity { Name = CharacterAnimationConstants.VictoryOut, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.LevelWin, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Joy2, Loop = true, Action = CharacterActionType.Add });

            // Sad plays SadIdle once, then settles on looping Idle2.
            Map(CharacterAnimationType.Sad, new CharacterAnimationEntity { Name = CharacterAnimationConstants.SadIdle, Loop = false, Action = CharacterActionType.Set });
            Map(CharacterAnimationType.Sad, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle2, Loop = true, Action = CharacterActionType.Add });

            // LevelRetry runs the victory steps, then plays Idle once before looping Idle2.
            Map(CharacterAnimationType.LevelRetry, new CharacterAnimationEntity { Name = CharacterAnimationConstants.VictoryIn, Loop = false, Action = CharacterActionType.Set });
            Map(CharacterAnimationType.LevelRetry, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Victory, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.LevelRetry, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Victory, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.LevelRetry, new CharacterAnimationEntity { Name = CharacterAnimationConstants.VictoryOut, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.LevelRetry, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.LevelRetry, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle2, Loop = true, Action = CharacterActionType.Add });

            // NoMoreLives plays Idle once, then queues Idle again with looping on.
            Map(CharacterAnimationType.NoMoreLives, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle, Loop = false, Action = CharacterActionType.Set });
            Map(CharacterAnimationType.NoMoreLives, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle, Loop = true, Action = CharacterActionType.Add });

            // LevelStart is a single looping Set step, so nothing is queued after it.
            Map(CharacterAnimationType.LevelStart, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle, Loop = true, Action = CharacterActionType.Set });

            // LevelPrelose is the only sequence whose last step doesn't loop.
            Map(CharacterAnimationType.LevelPrelose, new CharacterAnimationEntity { Name = CharacterAnimationConstants.IdleWorry, Loop = false, Action = CharacterActionType.Set });
            Map(CharacterAnimationType.LevelPrelose, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle, Loop = false, Action = CharacterActionType.Add });

            Map(CharacterAnimationType.StarChest, new CharacterAnimationEntity { Name = CharacterAnimationConstants.VictoryIn, Loop = false, Action = CharacterActionType.Set });
            Map(CharacterAnimationType.StarChest, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Victory, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.StarChest, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Victory, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.StarChest, new CharacterAnimationEntity { Name = CharacterAnimationConstants.VictoryOut, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.StarChest, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle, Loop = true, Action = CharacterActionType.Add });

            Map(CharacterAnimationType.InfoPoint, new CharacterAnimationEntity { Name = CharacterAnimationConstants.VictoryIn, Loop = false, Action = CharacterActionType.Set });
            Map(CharacterAnimationType.InfoPoint, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Victory, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.InfoPoint, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Victory, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.InfoPoint, new CharacterAnimationEntity { Name = CharacterAnimationConstants.VictoryOut, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.InfoPoint, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle, Loop = true, Action = CharacterActionType.Add });

            // Decisive plays once, then settles on looping Idle.
            Map(CharacterAnimationType.Decisive, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Decisive, Loop = false, Action = CharacterActionType.Set });
            Map(CharacterAnimationType.Decisive, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle, Loop = true, Action = CharacterActionType.Add });

            // Idle2_promo plays Idle1_promo, then Idle2_promo, and loops on Idle1_promo.
            Map(CharacterAnimationType.Idle2_promo, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle1_promo, Loop = false, Action = CharacterActionType.Set});
            Map(CharacterAnimationType.Idle2_promo, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle2_promo, Loop = false, Action = CharacterActionType.Add });
            Map(CharacterAnimationType.Idle2_promo, new CharacterAnimationEntity { Name = CharacterAnimationConstants.Idle1_promo, Loop = true, Action = CharacterActionType.Add});

            // BackPackWin plays BagChange once, then loops BagIdle; BackPackLoose below does the
            // same after BagLoose.
            Map(CharacterAnimationType.BackPackWin, new CharacterAnimationEntity { Name = CharacterAnimationConstants.BagChange, Loop = false, Action = CharacterActionType.Set });
            Map(CharacterAnimationType.BackPackWin, new CharacterAnimationEntity { Name = CharacterAnimationConstants.BagIdle, Loop = true, Action = CharacterActionType.Add });

            // BackPackIdle has a single looping Add step and no Set.
            Map(CharacterAnimationType.BackPackIdle, new CharacterAnimationEntity { Name = CharacterAnimationConstants.BagIdle, Loop = true, Action = CharacterActionType.Add });

            Map(CharacterAnimationType.BackPackLoose, new CharacterAnimationEntity { Name = CharacterAnimationConstants.BagLoose, Loop = false, Action = CharacterActionType.Set });
            Map(CharacterAnimationType.BackPackLoose, new CharacterAnimationEntity { Name = CharacterAnimationConstants.BagIdle, Loop = true, Action = CharacterActionType.Add });
        }

        /// <summary>
        /// Appends to the type's existing list, or creates a list holding just this step on first
        /// use. Example: the second Idle call finds the list created by the first and adds Idle2
        /// after Idle.
        /// </summary>
        void Map(CharacterAnimationType type, CharacterAnimationEntity animation)
        {
            if (_animations.ContainsKey(type))
            {
                var list = Get(type);
                list?.Add(animation);
            }
            else
            {
                _animations.Add(type, new List<CharacterAnimationEntity>{animation});
            }
        }

        public List<CharacterAnimationEntity> Get(CharacterAnimationType type)
        {
            // Returns null for any type that Config never mapped.
            _animations.TryGetValue(type, out var entity);
            return entity;
        }
    }
    

    /// <summary>
    /// Animation names in the Spine skeleton data. Several constants share a string: Joy2,
    /// Decisive, SadStart, SadEnd, BagChange, BagIdle and BagLoose all equal Idle's value, and
    /// Idle3 equals Idle2's, so sequences that use them request the same animation.
    /// </summary>
    public class CharacterAnimationConstants
    {
        public const string Idle = "idle_01";
        public const string Idle2 = "idle_02";
        public const string Idle3 = "idle_02";
        public const string IdleWorry = "worry";
        public const string Victory = "victory_idle";
        public const string VictoryIn = "victory_start";
        public const string VictoryOut = "victory_end";
        public const string Joy2 = "idle_01";
        public const string Decisive = "idle_01";
        public const string SadStart = "idle_01";
        public const string SadIdle = "sad";
        public const string SadEnd = "idle_01";

        public const string BagChange = "idle_01";
        public const string BagIdle = "idle_01";
        public const string BagLoose = "idle_01";

        public const string Idle1_promo = "idle_01_promo";
        public const string Idle2_promo = "idle_02_promo";

    }
}
