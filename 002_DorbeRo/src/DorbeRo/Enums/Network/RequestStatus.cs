/*
 * Request outcomes with explicit values 0 to 5; Success is 0.
 */
namespace DorbeRo.Enums.Network
{
    public enum RequestStatus
    {
        Success = 0,
        Error = 1,
        Created = 2,
        Conflict = 3,
        Exist = 4,
        Attached = 5
    }
}
