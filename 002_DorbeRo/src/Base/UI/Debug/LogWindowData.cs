/*
 * Plain holders for the log window's rows. A left-list item has time, type and package labels; a
 * path segment has a node label; a right-list item has type, key and value labels. Each carries an
 * Id, which the matching view hands back to subscribers when it is clicked. LogWindowData itself
 * has no members.
 */
namespace Base.UI.Debug
{
    public class LogWindowData
    {
    }

    public class LogWindowLeftItemData
    {
        public LogWindowLeftItemData()
        {
        }

        public LogWindowLeftItemData(string timeLabel, string typeLabel, string packageLabel, int id)
        {
            TimeLabel = timeLabel;
            TypeLabel = typeLabel;
            PackageLabel = packageLabel;
            Id = id;
        }

        public string TimeLabel { get; set; }

        public string TypeLabel { get; set; }

        public string PackageLabel { get; set; }

        public int Id { get; set; }
    }

    public class LogWindowPartPathData
    {
        public LogWindowPartPathData()
        {
        }

        public LogWindowPartPathData(string nodeLabel, int id)
        {
            NodeLabel = nodeLabel;
            Id = id;
        }

        public string NodeLabel { get; set; }

        public int Id { get; set; }
    }

    public class LogWindowRightItemData
    {
        public LogWindowRightItemData()
        {
        }

        /// <summary>
        /// The constructor takes type before key, unlike the property order, so callers must pass
        /// arguments in this parameter order.
        /// </summary>
        public LogWindowRightItemData(string typeLabel, string keyLabel, string valueLabel, int id)
        {
            KeyLabel = keyLabel;
            TypeLabel = typeLabel;
            ValueLabel = valueLabel;
            Id = id;
        }

        public string TypeLabel { get; set; }

        public string KeyLabel { get; set; }

        public string ValueLabel { get; set; }

        public int Id { get; set; }
    }
}
