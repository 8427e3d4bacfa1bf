/// <summary>
/// GPU vendor families. Unknown = 0 is the default when detection gives nothing.
/// </summary>
public enum GPUVendors
{
    Unknown = 0,
    Adreno,     
    Mali,      
    PowerVR,    
    Apple
}
