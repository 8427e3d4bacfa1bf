/*
 * Turns the element types present in a level into the list of sound names to preload. The result
 * starts with a fixed set of general match and power-up sounds. The sounds for each listed element
 * type follow, deduplicated because several types map to the same sounds. Types with no mapping
 * are logged and add nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Match2.Data;

namespace Match2.Services.Sound
{
    public static class PreloadingListFormatter
    {
        /// <summary>
        /// Each element type adds its sounds to a scratch list. Types often share entries; for
        /// example, Clay, ClayEmpty and ClayAim all add the same four sounds. The scratch list is
        /// therefore deduplicated before it is appended to the basic list.
        /// </summary>
        public static List<SoundName> GetSoundNamesToPreload(IEnumerable<ElementTypes> listToPreload)
        {
            // The basic list always leads the result, so an empty listToPreload still yields the
            // general sounds.
            var soundNamesToPreload = GetBasicSoundNamesToPreload();
            var soundNames = new List<SoundName>();

            foreach (var item in listToPreload)
            {
                switch (item)
                {
                    // Regular and big drop elements share the same destroy and target-hit sounds.
                    case ElementTypes.DropElement:
                    case ElementTypes.BigDropElement:
                        soundNames.Add(SoundName.CactusDestroy);
                        soundNames.Add(SoundName.BigCactusDestroy);
                        soundNames.Add(SoundName.TargetHitCactus);
                        break;
                    case ElementTypes.Ball:
                        soundNames.Add(SoundName.SouvenirBallDestroy);
                        break;
                    case ElementTypes.ColoredBall2:
                        soundNames.Add(SoundName.ColoredBallChange);
                        break;
                    case ElementTypes.ColoredBall:
                        soundNames.Add(SoundName.SkyLanternDestroy);
                        break;
                    case ElementTypes.StaticBlocker:
                        soundNames.Add(SoundName.ButterfliesDestroy);
                        soundNames.Add(SoundName.ButterfliesDestroy);
                        break;
                    case ElementTypes.Bubble:
                        soundNames.Add(SoundName.BubbleDestroy);
                        break;
                    // All three clay variants share the sand sounds plus the crab target-hit
                    // sound.
                    case ElementTypes.Clay:
                    case ElementTypes.ClayEmpty:
                    case ElementTypes.ClayAim:
                        soundNames.Add(SoundName.SandDestroy);
                        soundNames.Add(SoundName.SandChange);
                        soundNames.Add(SoundName.SandLanding);
                        soundNames.Add(SoundName.TargetHitCrab);
                        break;
                    // BoxDestroy is also added by the box-of-sweets and fireworks types, so it
                    // appears once after deduplication even when several of these types are
                    // present.
                    case ElementTypes.BigGoal:
                        soundNames.Add(SoundName.BoxOfSweetsChange);
                        soundNames.Add(SoundName.BoxDestroy);
                        soundNames.Add(SoundName.BoxDestroySweets);
                        break;
                    case ElementTypes.Chocolate:
                        soundNames.Add(SoundName.ChocolateSpread);
                        soundNames.Add(SoundName.ChocolateDestroy);
                        break;
                    case ElementTypes.Cage:
                        soundNames.Add(SoundName.ChainDestroy);
                        soundNames.Add(SoundName.ChainDamage);
                        break;
                    case ElementTypes.BoxOfSweets:
                    case ElementTypes.SameBoxOfSweets:
                        soundNames.Add(SoundName.ColoredLanternsChange);
                        soundNames.Add(SoundName.BoxDestroy);
                        soundNames.Add(SoundName.BoxDestroyLanterns);
                        break;
                    case ElementTypes.Generator:
                        soundNames.Add(SoundName.GeneratorAimUse);
                        break;
                    case ElementTypes.GeneratorBubble:
                        soundNames.Add(SoundName.BubbleCreate);
                        break;
                    case ElementTypes.ColoredCrate:
                        soundNames.Add(SoundName.ColoredCrateChange);
                        break;
                    case ElementTypes.Ufo:
                        soundNames.Add(SoundName.UFOFlight);
                        soundNames.Add(SoundName.UFODestroy);
                        soundNames.Add(SoundName.TargetHitUFO);
                        break;
                    case ElementTypes.SuitCase:
                        soundNames.Add(SoundName.PearlChange);
                        soundNames.Add(SoundName.PearlDestroy);
                        break;
                    case ElementTypes.Fireworks:
                        soundNames.Add(SoundName.BoxChange);
                        soundNames.Add(SoundName.BoxDestroy);
                        break;
                    case ElementTypes.Clock:
                        soundNames.Add(SoundName.BallPlus2Open);
                        soundNames.Add(SoundName.BallPlus2Destroy);
                        break;
                    // An unmapped type is logged at info level, and preloading carries on with the
                    // remaining types.
                    default:
                        MVC.Log.Info(Channel.Sound, $"Sound for {item} type not defined!");
                        break;
                }
            }

            // Deduplication covers only the element sounds; the basic list is appended to as it
            // stands.
            soundNamesToPreload.AddRange(soundNames.Distinct());
            return soundNamesToPreload;
        }
        
        /// <summary>
        /// A new list is built on each call, so the caller can append to it without touching a
        /// shared instance.
        /// </summary>
        private static List<SoundName> GetBasicSoundNamesToPreload()
        {
            return new List<SoundName>
            {
                SoundName.WrongMove,
                SoundName.CubeMatch1,
                SoundName.CubeMatch2,
                SoundName.CubeMatch3,

                SoundName.PowerUpCreate,
                SoundName.PUMerge,

                SoundName.LinePUUse,
                SoundName.LinePUMergeLinePU,
                SoundName.RadialPUUse,
                SoundName.RadialPUMergeLinePU,
                SoundName.RadialPUMergeRadialPU,
                SoundName.ColorPUUse,
                SoundName.ColorPUMergeColorPU,
                SoundName.HammerUse,
                SoundName.ColorMagnetUse,
                SoundName.CrossFireworksUse,
                SoundName.LinePUMakerUse,
                SoundName.LevelAbilityCharge,
                SoundName.LevelAbilityUse
            };
        }
    }
}
