/// <summary>
/// Request outcome. NONE = 0 stands for no result before failure, cancel or success.
/// </summary>
public enum RequestState
{
    NONE,    
    FAILED,        
    CANCELED,           
    SUCCEEDED,
}
