/*
 * Identifies each grantable or spendable game item, from boosters, lives and spins to coins, stars
 * and tickets, with None as value 0 and the default. The three Infinity booster members are kept
 * but marked Obsolete, so any use of them draws a build warning. They still hold their positions,
 * which keeps RollingPin and every later member at the same number.
 */
using System;

namespace DorbeRo.Enums
{
    public enum GeneralItemId
    {
        None,
        LevelAbility,
        Eraser,
        ColorMagnet,
        LineBooster,
        BombBooster,
        ColorBombBooster,
        InfinityLives,
        Steps5,
        FillLives,
        Spin,
        Coin,
        PaintPoints,
        Star,
        PaidSpin,

        [Obsolete("InfinityLineBooster is obsolete. Use BoosterModel.IsUnlimited instead.")]
        InfinityLineBooster,
        [Obsolete("InfinityBombBooster is obsolete. Use BoosterModel.IsUnlimited instead.")]
        InfinityBombBooster,
        [Obsolete("InfinityColorBombBooster is obsolete. Use BoosterModel.IsUnlimited instead.")]
        InfinityColorBombBooster,

        RollingPin,
        BoxOfSoda,
        Ticket,
        HillClimbLives,
        CreateClan,
        SingleLife,
        SocialConnect,
        DefaultCoins
    }
}
