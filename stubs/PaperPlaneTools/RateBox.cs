// Stand-in for PaperPlaneTools (Rate Box, a "rate this app" dialog for Unity): logs that the dialog would open; no dialog and no store page.
using UnityEngine;

namespace PaperPlaneTools
{
    public class RateBox
    {
        public static RateBox Instance { get; } = new RateBox();

        public void ForceShow() => Debug.Log("[RateBox] ForceShow");
    }
}
