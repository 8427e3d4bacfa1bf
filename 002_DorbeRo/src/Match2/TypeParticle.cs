namespace Match2
{
    /// <summary>
    /// The board's particle effects; the name is the prefab's name.
    /// </summary>
    public enum TypeParticle
    {
        AbilityTapEffect,
        AdditionalMovesFlyFX,
        CubeDestroy,
        LevelAbilityChargeFX,
        PowerUpBornEffect,
        RocketMakerAbilityDestroyFX,
        WallDestroy
    }
}
