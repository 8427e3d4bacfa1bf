using System;
using System.Collections.Generic;

namespace Traveling.VO.CDN
{
    /// <summary>
    /// The CDN manifest: its revisions, the files it lists and the app version it asks for.
    /// </summary>
    [Serializable]
    public class ManifestCDNVO
    {
        public int revCDN;
        public int bv;
        public int revSERVER;
        public List<FileInfoVO> files = new List<FileInfoVO>();
        public UpdateVO update;
    }

    [Serializable]
    public class FileInfoVO
    {
        public string name;
        public long size;
        public string md5;
        public string loc;
    }

    [Serializable]
    public class UpdateVO
    {
        public string version;
    }
}
