/*
 * Only Undefined is named; it is 0, the default value of any MenuId.
 */
namespace Base.Managers
{
    public enum MenuId
    {
        Undefined = 0,

	}
}
