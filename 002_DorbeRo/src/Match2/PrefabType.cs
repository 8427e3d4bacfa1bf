namespace Match2
{
    /// <summary>
    /// The board's pooled prefabs; the name is the prefab's name.
    /// </summary>
    public enum PrefabType
    {
        BigGoal,
        BigGoalСroissantDestroy,
        ClayAim,
        FireworksRocket,
        GeneratorAim
    }
}
