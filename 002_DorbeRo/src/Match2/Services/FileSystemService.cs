namespace Match2.Services
{
    using UnityEngine;

    public class FileSystemService : BaseService, IFileSystemService
    {
        public FileSystemService()
        {
        }

        /// <summary>
        /// Sets the static singleton to null; nothing here recreates it afterwards.
        /// </summary>
        public override void Dispose()
        {
            singleton = null;
        }

        public static FileSystemService singleton = new FileSystemService();

        public string GetFile(string path, DirectoryLoad diretory = DirectoryLoad.StreamingAssets)
        {
            if (diretory == DirectoryLoad.Resources)
            {
                var asset = Resources.Load<TextAsset>(path);
                return asset.text;
            }
            else
            {
                var cachedConnection = new WWW(path);

                while (!cachedConnection.isDone)
                {
                    //wait untile task done
                }

                return cachedConnection.text;
            }
        }
    }
}
