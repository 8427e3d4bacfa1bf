/*
 * String names for animations, grouped by screen or element. Several names share the same value,
 * such as the many "Show" and "Hide" entries.
 */
namespace DorbeRo.Constants
{
    public static class AnimationConstants
    {
        /// <summary>
        /// These two are const, so their values are copied into calling code at compile time. The
        /// rest are static fields read at runtime, which code can reassign.
        /// </summary>
        public const string ANIM_CHARGE = "Charge";
        public const string ANIM_SPLASH = "Splash";

        public static string STAR_POPUP_SHOW = "Show";

        public static string HUD_SHOW = "Show";
        public static string HUD_HIDE = "Hide";

        public static string HIDE = "Hide";
        public static string SHOW = "Show";

        public static string WINDOW_SHOW = "Show";
        public static string WINDOW_HIDE = "Hide";

        public static string BANK_WINDOW_SHOW = "show_bank_window";
        public static string BANK_WINDOW_HIDE = "show_bank_window";
        
        public static string LOGO_APPEAR = "LogoAppear";
        public static string LOADING_PANEL_IN = "LoadingPanelIn";
        public static string WELCOME_LOADING = "WelcomeLoading";

        public static string ROCKET_SELECTED = "RocketSelected";
        public static string BOMB_SELECTED = "BombSelected";
        public static string COMPASS_SELECTED = "CompassSelected";

        public static string ATTRACT_ATTENTION = "AttractAttention";
        public static string IDLE = "Idle";

        public static string PROMOPACK_APPEAR = "PromoPacksWindowAppear";
        public static string PROMOPACK_HIDE = "promopack_hide";

        /// <summary>
        /// Holds the same string as IDLE above.
        /// </summary>
        public static string POSTCARD_ICON_CHEST_NONE_IDLE = "Idle";
        public static string POSTCARD_ICON_CHEST_CHANGE_TO_READY = "GetStarChest";
        public static string POSTCARD_ICON_CHEST_READY_IDLE = "StarChestIdle";
    }
}
