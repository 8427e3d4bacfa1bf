namespace Match2.Services
{
    /// <summary>
    /// Reads a file's text from Resources or StreamingAssets.
    /// </summary>
    public interface IFileSystemService
    {
        string GetFile(string path, DirectoryLoad diretory = DirectoryLoad.StreamingAssets);
    }
}
