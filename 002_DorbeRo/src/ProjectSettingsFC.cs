/*
 * Holds one public string setting and no logic.
 */
using UnityEngine;

public class ProjectSettingsFC
{
    public string clearDataFromDevice;
}
