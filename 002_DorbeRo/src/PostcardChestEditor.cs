/*
 * Builds the default postcard chest reward table in code and hands it to DataConvert as JSON under
 * the key "PostcardChest". A PostcardChestJSON is filled with ten PostcardCollectionReward tiers,
 * indexed 1 to 10. Each tier holds four RewardItem entries: a Coin amount first, then three
 * distinct items of quantity 1. The finished object goes through DataConvert.Serialize, and only
 * the resulting string reaches DataConvert.SaveData. Nothing here reads the table back, so tier
 * edits reach the saved data only when CreateJson runs again.
 */
using DorbeRo.Enums;
using UnityEngine;

/// <summary>
/// A MonoBehaviour with no fields or lifecycle methods; its only member is the private static
/// CreateJson, so no scene instance state is involved in building the table.
/// </summary>
public class PostcardChestEditor : MonoBehaviour
{
    /// <summary>
    /// Builds the whole table in one object initializer, then serializes and saves it; nothing is
    /// read from existing data, so every call produces the same table.
    /// </summary>
    private static void CreateJson()
    {
        // The rewards block below has no new, so C# adds each tier through Add to the list the
        // PostcardChestJSON constructor already created; if that constructor stopped creating the
        // list, this initializer would throw a NullReferenceException. The inner reward lists, by
        // contrast, use new and replace the empty lists made by the PostcardCollectionReward
        // constructor.
        var defaultChest = new PostcardChestJSON
        {
            rewards =
            {
                new PostcardCollectionReward
                {
                    // Indices are set by hand and run 1 to 10 in list order, so tier N sits at
                    // list position N - 1. The constructor default of 0 is overwritten for every
                    // tier, and nothing here checks that indices stay unique or consecutive after
                    // tiers are added or reordered.
                    index = 1,
                    rewards = new System.Collections.Generic.List<RewardItem>
                    {
                        new RewardItem
                        {
                            // Coin is the first entry of every tier and the only one with a
                            // quantity above 1; coin amounts for tiers 1 to 10 are 100, 120, 90,
                            // 100, 90, 100, 120, 90, 80, 90, which sum to 980.
                            id = GeneralItemId.Coin,
                            quantity = 100
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.LineBooster,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.Eraser,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.RollingPin,
                            quantity = 1
                        }
                    }
                },
                new PostcardCollectionReward
                {
                    index = 2,
                    rewards = new System.Collections.Generic.List<RewardItem>
                    {
                        new RewardItem
                        {
                            // Tier 2 shares the top coin amount of 120 with tier 7.
                            id = GeneralItemId.Coin,
                            quantity = 120
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.ColorBombBooster,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.BoxOfSoda,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.LineBooster,
                            quantity = 1
                        }
                    }
                },
                new PostcardCollectionReward
                {
                    index = 3,
                    rewards = new System.Collections.Generic.List<RewardItem>
                    {
                        new RewardItem
                        {
                            // Tier 3 drops to 90 coins after tier 2's 120, so coin amounts do not
                            // rise with the index.
                            id = GeneralItemId.Coin,
                            quantity = 90
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.BombBooster,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.RollingPin,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.ColorBombBooster,
                            quantity = 1
                        }
                    }
                },
                new PostcardCollectionReward
                {
                    index = 4,
                    rewards = new System.Collections.Generic.List<RewardItem>
                    {
                        new RewardItem
                        {
                            // Tier 4 is one of only two tiers, with tier 7, that include
                            // ColorMagnet.
                            id = GeneralItemId.Coin,
                            quantity = 100
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.LineBooster,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.ColorMagnet,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.Eraser,
                            quantity = 1
                        }
                    }
                },
                new PostcardCollectionReward
                {
                    index = 5,
                    rewards = new System.Collections.Generic.List<RewardItem>
                    {
                        new RewardItem
                        {
                            // Tier 5, like tiers 3, 8 and 10, gives 90 coins; 90 is the most
                            // common amount, used by four of the ten tiers.
                            id = GeneralItemId.Coin,
                            quantity = 90
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.ColorBombBooster,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.Eraser,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.BombBooster,
                            quantity = 1
                        }
                    }
                },
                new PostcardCollectionReward
                {
                    index = 6,
                    rewards = new System.Collections.Generic.List<RewardItem>
                    {
                        new RewardItem
                        {
                            // Tier 6 has the same single items as tier 3 except that LineBooster
                            // takes BombBooster's place, and it gives 100 coins instead of 90.
                            id = GeneralItemId.Coin,
                            quantity = 100
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.LineBooster,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.RollingPin,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.ColorBombBooster,
                            quantity = 1
                        }
                    }
                },
                new PostcardCollectionReward
                {
                    index = 7,
                    rewards = new System.Collections.Generic.List<RewardItem>
                    {
                        new RewardItem
                        {
                            // Tier 7 is the only tier with both BombBooster and ColorMagnet, and
                            // one of three tiers, with 2 and 10, that include BoxOfSoda.
                            id = GeneralItemId.Coin,
                            quantity = 120
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.BombBooster,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.ColorMagnet,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.BoxOfSoda,
                            quantity = 1
                        }
                    }
                },
                new PostcardCollectionReward
                {
                    index = 8,
                    rewards = new System.Collections.Generic.List<RewardItem>
                    {
                        new RewardItem
                        {
                            // Tier 8 repeats tier 1's LineBooster and RollingPin but swaps Eraser
                            // for BombBooster and drops to 90 coins.
                            id = GeneralItemId.Coin,
                            quantity = 90
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.LineBooster,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.RollingPin,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.BombBooster,
                            quantity = 1
                        }
                    }
                },
                new PostcardCollectionReward
                {
                    index = 9,
                    rewards = new System.Collections.Generic.List<RewardItem>
                    {
                        new RewardItem
                        {
                            // Tier 9 has the smallest coin amount in the table, 80.
                            id = GeneralItemId.Coin,
                            quantity = 80
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.ColorBombBooster,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.Eraser,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.LineBooster,
                            quantity = 1
                        }
                    }
                },
                new PostcardCollectionReward
                {
                    index = 10,
                    rewards = new System.Collections.Generic.List<RewardItem>
                    {
                        new RewardItem
                        {
                            // Tier 10 is the last entry; its place in the rewards list comes from
                            // its position in this initializer, not from its index value.
                            id = GeneralItemId.Coin,
                            quantity = 90
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.BombBooster,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.BoxOfSoda,
                            quantity = 1
                        },
                        new RewardItem
                        {
                            id = GeneralItemId.ColorBombBooster,
                            quantity = 1
                        }
                    }
                }
            }
        };

        // The generic argument fixes the type DataConvert serializes as; the returned string is
        // the only thing passed on to the save step.
        string json = DataConvert.Serialize<PostcardChestJSON>(defaultChest);
        // The key "PostcardChest" names the saved data, so code that loads this table must use the
        // same key string.
        DataConvert.SaveData("PostcardChest", json, true);
    }
}
