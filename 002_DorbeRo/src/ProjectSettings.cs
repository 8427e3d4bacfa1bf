/// <summary>
/// Plain holder for music, sound and notification switches and language.
/// </summary>
public class ProjectSettings
{
    public bool music;
    public bool sound;
    public bool notification;
    public string language;
}
