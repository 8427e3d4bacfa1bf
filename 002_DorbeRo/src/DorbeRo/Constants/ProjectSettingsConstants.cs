/*
 * Project-wide settings: store page URI formats, support contact, per-item open numbers, level
 * counts, version strings and a save keyword.
 */
namespace DorbeRo.Constants
{
  public class ProjectSettingsConstants
  {
    /// <summary>
    /// Format strings; string.Format puts its argument in place of {0}.
    /// </summary>
    public const string RATE_US_ANDROID_URI = "http://play.google.com/store/apps/details?id={0}";
    public const string RATE_US_IOS_URI = "itms://itunes.apple.com/us/app/apple-store/{0}?mt=8";
    public const string SUPPORT_EMAIL = "support@studio.example";       
    public const int TUTORIAL_BONUS_BOOSTERS = 3;    
    public const int ERASER_OPEN = 6;    
    public const int COLOR_MAGNET_OPEN = 22; 
    public const int ROLLING_PIN_OPEN = 32;        
    public const int BOX_OF_SODA_OPEN = 17;
    public const int ROCKET_OPEN = 1;        
    public const int BOMB_OPEN = 2;        
    public const int COMPAS_OPEN = 3;        
    public const int ADS_REFILL_LIVES_COUNT = 1;    
    public const int LEVELS_COUNT_INGAME = 380;

    /// <summary>
    /// Same tolerance value as CommonConstants.FLOAT_TOLERANCE.
    /// </summary>
    public const float FLOAT_TOLERANCE = 0.00001f;

    /// <summary>
    /// A mutable static starting at 0, unlike the consts around it, so other code can set it at
    /// runtime.
    /// </summary>
    public static int BUILD_VERSION = 0;  

        public const string UNITY_VERSION = "2017.4.21f1";
        public const string ASSET_BUNDLE_VERSION = "build237";
    public const string PURCHASES_VERSION = "build97";
    public const string POSTCARD_VERSION = "4";

    public const uint MANIFEST_VERSION = 0;        
    public const int LEVELS_IN_EPISODE = 40;        
    public const int LEVELS_IN_FIRST_EPISODE = 0;        
    public const string SAVE_CRYPT_KEYWORD = "<SAVE_CRYPT_KEYWORD>";    
  }
}
