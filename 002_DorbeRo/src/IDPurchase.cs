/*
 * Store product ids made by prefixing the application identifier, giving "<identifier>.tier1". The
 * suffix constants can be used inside the static readonly initializers even though they are
 * declared later, because const values are fixed when the code is compiled. The numbered fields
 * take their suffix from the tier constant they use, so TIRE_2 ends in "tier5".
 */
using UnityEngine;
using UnityEngine.UI;

public static class IDPurchase
{
    public static readonly string ID = Application.identifier;
    public static readonly string TIRE_1 = $"{ID}.{TIER1}";
    public static readonly string TIRE_2 = $"{ID}.{TIER5}";
    public static readonly string TIRE_3 = $"{ID}.{TIER10}";
    public static readonly string TIRE_4 = $"{ID}.{TIER20}";
    public static readonly string TIRE_5 = $"{ID}.{TIER50}";
    public static readonly string TIRE_6 = $"{ID}.{TIER60}";
    public static readonly string DEAL1 = $"{ID}.{DEALPACK1}";
    public static readonly string DEAL2 = $"{ID}.{DEALPACK2}";
    public static readonly string FIRST_DEPOSIT_PROMO_1 = $"{ID}.{FO1}";
    public static readonly string FIRST_DEPOSIT_PROMO_2 = $"{ID}.{FO2}";
    public const string TIER1 = "tier1";
    public const string TIER5 = "tier5";
    public const string TIER10 = "tier10";
    public const string TIER20 = "tier20";
    public const string TIER50 = "tier50";
    public const string TIER60 = "tier60";
    public const string DEALPACK1 = "dealpack1";
    public const string DEALPACK2 = "dealpack2";
    public const string FO1 = "fo1";
    public const string FO2 = "fo2";
}
