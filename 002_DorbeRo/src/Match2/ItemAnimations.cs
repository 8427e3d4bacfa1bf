namespace Match2
{
    /// <summary>
    /// Animator states of an ability item.
    /// </summary>
    public enum ItemAnimations
    {
        Idle,
        Active,
        Born
    }

    /// <summary>
    /// Animator states of a line bomb.
    /// </summary>
    public enum LineBombAnimation
    {
        Idle,
        Destroy
    }
}
