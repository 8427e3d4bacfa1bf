/// <summary>
/// Holds the string ids of the game's music tracks and sound effects as compile-time constants.
/// SoundManager looks each id up by exact match against the id field of the entries in its
/// AudioSavePath asset. Each value must therefore equal an entry's id character for character,
/// including case, dots and hyphens. Renaming a constant only changes code, but editing its value
/// breaks that lookup. TurnMusic sends the level, Christmas and lobby ids to the looping background
/// source, and PlaySoundOnClick sends the button-click ids to PlaySfxSound.
/// </summary>
public class SoundConstants
{
    public const string LOBBY_MUSIC = "game_lobby_music";
    public const string CHRISTMAS_MUSIC = "ChristmasMusic";
    public const string LVL_MUSIC = "lvl_music";
    public const string HINT_OPEN = "hint_sound_a";
    public const string HINT_CLOSE = "hint_sound_b";
    public const string GUI_BUTTON_CLICK = "gui_button_sound_v4";
    public const string POINT_REVEAL = "point_reveal";
    public const string STAR_FILL = "stars_fill";
    public const string COLOR_MAGNET_USE = "color_magnet_use";
    public const string SETTING_BUTTON_CLICK = "settings_button_sound_v2";
    public const string ACTION_BUTTON_CLICK = "action_button_sound_view_v2";
    public const string SFX_BUTTON_CLICK = "sfx_button_sound";
    public const string CLOSE_BUTTON_CLICK = "close_button_sound_v2";
    public const string POPUP_OPEN = "pop_up_sound_1";
    public const string POPUP_CLOSE = "pop_up_sound_2";
    public const string LEVEL_ABILITY_PARTICLE_IN = "level_ability_ready";
    public const string LEVEL_ABILITY_CHARGE = "level_ability_charge";
    public const string PRE_LOOSE_POPUP = "lvl_prefail_music";
    public const string OPEN_NEW_EPISODE = "open_new_episode";
    public const string CLOUDS_OPEN = "clouds_loading_open";
    public const string CLOUDS_CLOSE = "clouds_loading_close";
    public const string MIXER_SHOW = "eraser_magnet_open";
    public const string MIXER_REMOVE = "eraser_use";
    public const string MIXER_HIDE = "eraser_close";
    public const string USE_BOX_OF_SODA = "box_of_soda_use";
    public const string USE_ROLLER_PIN = "rolling_pin_use";
    public const string VICTORY_STARS_PENCIL = "victory_stars-pencil";
    public const string WRONG_MATCH_CUBE = "wrong_match_sound_v2_alt";
    public const string SHOW_LEVEL_COMPLETE_PANEL = "lvl_win_music";
    public const string SHOW_LEVEL_REWARD_PANEL = "lvl_reward_music";
    public const string GAME_IN_GOALS = "goals_flight_v3";
    public const string GAME_DELETE_EGG = "egg_sound";
    public const string GAME_DELETE_BISCUIT = "biscuit_sound";
    public const string GAME_DELETE_CROISSANT = "croissant_sound";
    public const string CROWN_RUSH_UP = "crown_rush_up";
    public const string CORWN_RUSH_DOWN = "crown_rush_down";
    public const string GAME_CREATE_CHOCOLATE = "chocolate_sound_2_v2";
    public const string GAME_DELETE_CHOCOLATE = "chocolate_sound_1";
    public const string GAME_DELETE_JELLY = "jelly_sound";
    public const string GAME_DELETE_SPONGECAKE = "sponge_cake_sound";
    public const string GAME_DELETE_FISHINGCUPCAKE = "fish_cupcake";
    public const string GAME_GENERATOR = "generator_sound";
    public const string GAME_DELETE_OIL_BUBBLE = "oil_bubble_sound";
    public const string GAME_DELETE_CUBE = "match_sound_v1";
    public const string GAME_DELETE_CUBE2 = "match_sound_v2";
    public const string GAME_DELETE_CUBE3 = "match_sound_v3";
    public const string GAME_CASCADE_CUBE = "cascade_sound_v3";
    public const string GAME_CREATE_POWERUP = "powerup_sound";
    public const string GAME_DESTROY_BOMB = "balloon_sound";
    public const string GAME_DESTROY_SODA = "paint_tube_sound";
    public const string GAME_DESTROY_LOLLYPOP = "lollypop_sound_1_v2";
    public const string GAME_DESTROY_DOUBLE_LOLLYPOP = "color_wheel_color_wheel";
    public const string GAME_ACTIVATE_SODA_BOMB = "balloon_p.t.";
    public const string GAME_DESTROY_POWERUP_SHORT = "color_wheel_sound_short";
    public const string GAME_DESTROY_POWERUP_LONG = "color_wheel_long";
    public const string GAME_ACTIVATE_BOMB_BOMB = "balloon_balloon";
    public const string HIT_SOUND = "lucky_spin_hit";
    public const string GOOD_EVENT = "good_events_music2";
    public const string COLOR_BALL_DESTRUCT = "decolorization_colored_ball";
    public const string MAP_ENTER = "map_enter";
    public const string DESTROY_BOX = "destroy_box";
    public const string COLLECT_REWARD = "collect_reward";
    public const string LEVEL_LOSE = "level_lose";
}
