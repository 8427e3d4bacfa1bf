/*
 * Character animation clips: idle and promo idles, reactions to moves and to level start, win,
 * retry and prelose, map moments such as star chest and info points, and backpack win, loss and
 * idle.
 */
namespace DorbeRo.Managers
{
    public enum CharacterAnimationType
    {
        Idle,
        Idle1_promo,
        Idle2_promo,
        Worry,
        Thumbs,
        Final,
        Happens,
        Sad,
        GoodMove,
        LevelWin,
        LevelRetry,
        LevelStart,
        LevelPrelose,
        StarChest,
        InfoPoint,
        InfoPointLock,
        NoMoreLives,
        Decisive,
        BackPackWin,
        BackPackLoose,
        BackPackIdle
    }
}
