/// <summary>
/// Social request kinds, with None = 0 meaning no request.
/// </summary>
public enum RequestType
{
    None = 0,         
    SendLife, 
    AskForLife,
    InviteFriends
}
