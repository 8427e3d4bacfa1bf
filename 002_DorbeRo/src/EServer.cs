/// <summary>
/// Server environments, numbered explicitly: QA is 1000 and PROD is 1100.
/// </summary>
public enum EServer
{
    QA = 1000,
    PROD = 1100
}
