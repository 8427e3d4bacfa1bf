// Stand-in for Firebase.DynamicLinks (Firebase Dynamic Links for Unity): no link ever arrives, so DynamicLinkReceived never fires.
using System;

namespace Firebase.DynamicLinks
{
    public sealed class DynamicLink
    {
        public Uri Url { get; internal set; }
    }

    public sealed class ReceivedDynamicLinkEventArgs : EventArgs
    {
        public DynamicLink ReceivedDynamicLink { get; internal set; }
    }

    public static class DynamicLinks
    {
        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;
    }
}
