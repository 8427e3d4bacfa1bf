/*
 * Describes a performance manager that reports the GPU vendor and generation. It gates features
 * such as UIBlur through IsFeatureAvailable.
 */
using UnityEngine;

public interface IPerfomanceManager
{
    GPUVendors GPUVendor { get; }
    int GPUGeneration { get; }

    void Init();
    void DeInit();
    bool IsFeatureAvailable(PerfomanceFeatures feature);
    string ConvertVendorNameToPublicName(string vendorName);
}
