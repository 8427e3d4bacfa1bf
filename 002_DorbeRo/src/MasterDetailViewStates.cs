/// <summary>
/// The two states of a master-detail view, with Master as the default.
/// </summary>
public enum MasterDetailViewStates
{
    Master,
    Detail
}
