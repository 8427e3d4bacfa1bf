/// <summary>
/// Sprite name keys held as const strings, grouped by comments into map, main menu, language and
/// shop sprites. Each constant's value is identical to its own name, so a key reads the same in
/// code and in the asset name. Every CARD_ key has a counterpart ending in _SMALL, such as
/// CARD_AMSTERDAM and CARD_AMSTERDAM_SMALL, and most landmark keys are paired the same way. Because
/// the members are const, each string is compiled into every caller, so a changed value takes
/// effect in other assemblies only after they are rebuilt.
/// </summary>
public static class SpriteConstants
{
    // MAP SPRITES

    public const string CARD_AMSTERDAM = "CARD_AMSTERDAM";
    public const string CARD_DALAT_BUDDHA = "CARD_DALAT_BUDDHA";
    public const string CARD_DALAT_HOTEL = "CARD_DALAT_HOTEL";
    public const string CARD_DALAT_PAGODA = "CARD_DALAT_PAGODA";
    public const string CARD_DALAT_WATERFALL = "CARD_DALAT_WATERFALL";
    public const string CARD_CAIRO_BABZUWEILA = "CARD_CAIRO_BABZUWEILA";
    public const string CARD_CAIRO_BAZAAR = "CARD_CAIRO_BAZAAR";
    public const string CARD_CAIRO_PALACE = "CARD_CAIRO_PALACE";
    public const string CARD_CAIRO_SPHINX = "CARD_CAIRO_SPHINX";
    public const string CARD_DUBAI_BURJALARAB = "CARD_DUBAI_BURJALARAB";
    public const string CARD_DUBAI_BURJKHALIFA = "CARD_DUBAI_BURJKHALIFA";
    public const string CARD_DUBAI_DUBAIFOUNTAIN = "CARD_DUBAI_DUBAIFOUNTAIN";
    public const string CARD_DUBAI_DUBAIFRAME = "CARD_DUBAI_DUBAIFRAME";
    public const string CARD_SYDNEY_BRIDGE = "CARD_SYDNEY_BRIDGE";
    public const string CARD_SYDNEY_BUILDING = "CARD_SYDNEY_BUILDING";
    public const string CARD_SYDNEY_CATHEDRAL = "CARD_SYDNEY_CATHEDRAL";
    public const string CARD_SYDNEY_OPERA = "CARD_SYDNEY_OPERA";
    public const string CARD_BUENOSAIRES_CARNIVAL = "CARD_BUENOSAIRES_CARNIVAL";
    public const string CARD_BUENOSAIRES_CASAROSADA = "CARD_BUENOSAIRES_CASAROSADA";
    public const string CARD_BUENOSAIRES_FLORALISGENERICA = "CARD_BUENOSAIRES_FLORALISGENERICA";
    public const string CARD_BUENOSAIRES_NEIGHBORHOOD = "CARD_BUENOSAIRES_NEIGHBORHOOD";
    public const string CARD_ATHENS_HEPHAESTUS = "CARD_ATHENS_HEPHAESTUS";
    public const string CARD_ATHENS_LYCABETTUS = "CARD_ATHENS_LYCABETTUS";
    public const string CARD_ATHENS_PHILOPAPPOS = "CARD_ATHENS_PHILOPAPPOS";
    public const string CARD_ATHENS_THEATER = "CARD_ATHENS_THEATER";
    public const string LOADING_BACK = "LOADING_BACK";
    public const string LOADING_BACK_G = "LOADING_BACK_G"; // Gray
    public const string LOADING_BACK_Y = "LOADING_BACK_Y"; // Yellow
    public const string NUMB_BACK_GRAY = "NUMB_BACK_GRAY";
    public const string NUMB_BACK_GREEN = "NUMB_BACK_GREEN";
    public const string NUMB_BACK_YELLOW = "NUMB_BACK_YELLOW";
    public const string PLACEHOLDER_BACK = "PLACEHOLDER_BACK";
    public const string EIFFEL_TOWER = "EIFFEL_TOWER";
    public const string TARGETDROPELEMENTAMSTERDAM = "TARGETDROPELEMENTAMSTERDAM";
    public const string TARGETDROPELEMENTATHENS = "TARGETDROPELEMENTATHENS";
    public const string TARGETDROPELEMENTBA = "TARGETDROPELEMENTBA";
    public const string TARGETDROPELEMENTCAIRO = "TARGETDROPELEMENTCAIRO";
    public const string TARGETDROPELEMENTCHENNAI = "TARGETDROPELEMENTCHENNAI";
    public const string TARGETDROPELEMENTDALAT = "TARGETDROPELEMENTDALAT";
    public const string TARGETDROPELEMENTDUBAI = "TARGETDROPELEMENTDUBAI";
    public const string TARGETDROPELEMENTGUADALAJARA = "TARGETDROPELEMENTGUADALAJARA";
    public const string TARGETDROPELEMENTKYOTO = "TARGETDROPELEMENTKYOTO";
    public const string TARGETDROPELEMENTLA = "TARGETDROPELEMENTLA";
    public const string TARGETDROPELEMENTMIAMI = "TARGETDROPELEMENTMIAMI";
    public const string TARGETDROPELEMENTNY = "TARGETDROPELEMENTNY";
    public const string TARGETDROPELEMENTPARIS = "TARGETDROPELEMENTPARIS";
    public const string TARGETDROPELEMENTPRAGUE = "TARGETDROPELEMENTPRAGUE";
    public const string TARGETDROPELEMENTROME = "TARGETDROPELEMENTROME";
    public const string TARGETDROPELEMENTSYDNEY = "TARGETDROPELEMENTSYDNEY";
    public const string TARGETDROPELEMENTVENICE = "TARGETDROPELEMENTVENICE";
    public const string TARGETTARGETDROPELEMENT = "TARGETTARGETDROPELEMENT";
    public const string TEMP_AVATAR = "TEMP_AVATAR";

    // MAIN MENU
    public const string CUP_BRONZE = "CUP_BRONZE";
    public const string CUP_CRYSTAL = "CUP_CRYSTAL";
    public const string CUP_GOLD = "CUP_GOLD";
    public const string CUP_SILVER = "CUP_SILVER";
    public const string FB_LOGO = "FB_LOGO";
    public const string ICON_ROLLING = "ICON_ROLLING"; //ROLLING
    public const string HOLLYWOOD = "HOLLYWOOD";
    public const string STATUE_OF_LIBERTY = "STATUE_OF_LIBERTY";
    public const string TCLCHINESE_THEATRE = "TCLCHINESE_THEATRE";
    public const string CENTRAL_PARK = "CENTRAL_PARK";
    public const string BTN_BLUE = "BTN_BLUE";
    public const string BTN_GREEN_MIDDLE = "BTN_GREEN_MIDDLE";
    public const string ICON_PRIVACY_POLICY = "ICON_PRIVACY_POLICY";
    public const string ICON_RATE = "ICON_RATE";
    public const string ICON_SUPPORT = "ICON_SUPPORT";
    public const string POSTCARD_CHEST = "POSTCARD_CHEST";
    public const string TOP_FIRST = "TOP_FIRST";
    public const string TOP_SECOND = "TOP_SECOND";
    public const string TOP_THIRD = "TOP_THIRD";
    public const string ICON_CHANGE_NAME = "ICON_CHANGE_NAME";
    public const string ASTRONOMICAL_CLOCK = "ASTRONOMICAL_CLOCK";
    public const string BROAD_WAY = "BROAD_WAY";
    public const string CADILLAC = "CADILLAC";
    public const string CHARLES_BRIDGE = "CHARLES_BRIDGE";
    public const string CLEMENTINUM = "CLEMENTINUM";
    public const string DANCING_HOUSE = "DANCING_HOUSE";
    public const string EMPIRE_STATE_BUILDING = "EMPIRE_STATE_BUILDING";
    public const string FUJIYAMA = "FUJIYAMA";
    public const string FUSHIMI_INARI_TAISHA = "FUSHIMI_INARI_TAISHA";
    public const string HILL_CLIMB_LEFT_LAMP = "HILL_CLIMB_LEFT_LAMP";
    public const string HILL_CLIMB_LOTOS = "HILL_CLIMB_LOTOS";
    public const string HILL_CLIMB_RIGHT_LAMP = "HILL_CLIMB_RIGHT_LAMP";
    public const string HILL_CLIMB_START_02 = "HILL_CLIMB_START_02";
    public const string ICON_NO_CONNECTION = "ICON_NO_CONNECTION";
    public const string JAGANNATH_TEMPLE = "JAGANNATH_TEMPLE";
    public const string JAPANESE_ROCK_GARDEN = "JAPANESE_ROCK_GARDEN";
    public const string KALIKAMBAL_TEMPLE = "KALIKAMBAL_TEMPLE";
    public const string LIGHT_HOUSE = "LIGHT_HOUSE";
    public const string LOUVRE = "LOUVRE";
    public const string MIAMI_BEACH = "MIAMI_BEACH";
    public const string MILL_WITH_TULIPS = "MILL_WITH_TULIPS";
    public const string MOULINROUGE = "MOULINROUGE";
    public const string OBSERVATORY = "OBSERVATORY";
    public const string SANTAMONICA = "SANTAMONICA";
    public const string SIVAN_PARK = "SIVAN_PARK";
    public const string TIRUMALA_TIRUPATHI_DEVASTHANAM = "TIRUMALA_TIRUPATHI_DEVASTHANAM";
    public const string TOJI_TEMPLE = "TOJI_TEMPLE";
    public const string TRIUMPHAL_ARCH = "TRIUMPHAL_ARCH";
    public const string WYNWOOD_WALLS = "WYNWOOD_WALLS";

    public const string BOOST_ICON = "BOOST_ICON";
    public const string BOOST_ICON_01 = "BOOST_ICON_01";
    public const string BOOST_ICON_03 = "BOOST_ICON_03";
    public const string ICON_BANK_SET_01 = "ICON_BANK_SET_01";
    public const string ICON_BANK_SET_02 = "ICON_BANK_SET_02";
    public const string ICON_BANK_SET_03 = "ICON_BANK_SET_03";
    public const string ICON_BANK_SET_04 = "ICON_BANK_SET_04";
    public const string ICON_BANK_SET_05 = "ICON_BANK_SET_05";
    public const string ICON_BANK_SET_06 = "ICON_BANK_SET_06";
    public const string ICON_BANK_SET_07 = "ICON_BANK_SET_07";
    public const string ICON_BANK_SET_08 = "ICON_BANK_SET_08";
    public const string ICON_BOMB = "ICON_BOMB";
    public const string ICON_BOX = "ICON_BOX";
    public const string ICON_BOMB_FRAME = "ICON_BOMB_FRAME";
    public const string ICON_BOX_01 = "ICON_BOX_01";
    public const string ICON_BOX_02 = "ICON_BOX_02";
    public const string ICON_BOX_03 = "ICON_BOX_03";
    public const string ICON_BOX_04 = "ICON_BOX_04";
    public const string ICON_COIN = "ICON_COIN";
    public const string ICON_COIN_BIG = "ICON_COIN_BIG";
    public const string ICON_COINS = "ICON_COINS";
    public const string ICON_COINS_FRAME = "ICON_COINS_FRAME";
    public const string ICON_COIN_PACK = "ICON_COIN_PACK";
    public const string ICON_COMPASS = "ICON_COMPASS";
    public const string ICON_COMPAS_FRAME = "ICON_COMPAS_FRAME";
    public const string ICON_FAILED = "ICON_FAILED";
    public const string ICON_GOLDEN_TICKET = "ICON_GOLDEN_TICKET";
    public const string ICON_HAMMER = "ICON_HAMMER";
    public const string ICON_HC_MORE_SOULS = "ICON_HC_MORE_SOULS";
    public const string ICON_JACKPOT = "ICON_JACKPOT";
    public const string ICON_LINE = "ICON_LINE";
    public const string ICON_LINE_FRAME = "ICON_LINE_FRAME";
    public const string ICON_LIVES = "ICON_LIVES";
    public const string ICON_LIVES_FRAME = "ICON_LIVES_FRAME";
    public const string ICON_LIVE_INFINITY = "ICON_LIVE_INFINITY";
    public const string ICON_LIVE_INF_FRAME = "ICON_LIVE_INF_FRAME";
    public const string ICON_LOCK = "ICON_LOCK";
    public const string ICON_MAGNET = "ICON_MAGNET";
    public const string ICON_MOVES_PLUS = "ICON_MOVES_PLUS";
    public const string ICON_MUTE = "ICON_MUTE";
    public const string ICON_SUCCESSFULLY = "ICON_SUCCESSFULLY";
    public const string ICON_TICKET = "ICON_TICKET";
    public const string ICON_TIMER = "ICON_TIMER";

    public const string WHEEL_SLOTS_FREE = "WHEEL_SLOTS_FREE";
    public const string WHEEL_SLOTS_FREE_SPIN = "WHEEL_SLOTS_FREE_SPIN";
    public const string WHEEL_SLOTS_GOLD = "WHEEL_SLOTS_GOLD";
    public const string WHEEL_SLOTS_GOLD_SPIN = "WHEEL_SLOTS_GOLD_SPIN";

    public const string ASTRONOMICAL_CLOCK_SMALL = "ASTRONOMICAL_CLOCK_SMALL";
    public const string BROAD_WAY_SMALL = "BROAD_WAY_SMALL";
    public const string CADILLAC_SMALL = "CADILLAC_SMALL";
    public const string CENTRAL_PARK_SMALL = "CENTRAL_PARK_SMALL";
    public const string CHARLES_BRIDGE_SMALL = "CHARLES_BRIDGE_SMALL";
    public const string CLEMENTINUM_SMALL = "CLEMENTINUM_SMALL";
    public const string DANCING_HOUSE_SMALL = "DANCING_HOUSE_SMALL";
    public const string EMPIRE_STATE_BUILDING_SMALL = "EMPIRE_STATE_BUILDING_SMALL";
    public const string EIFFEL_TOWER_SMALL = "EIFFEL_TOWER_SMALL";
    public const string FUJIYAMA_SMALL = "FUJIYAMA_SMALL";
    public const string FUSHIMI_INARI_TAISHA_SMALL = "FUSHIMI_INARI_TAISHA_SMALL";
    public const string HOLLYWOOD_SMALL = "HOLLYWOOD_SMALL";
    public const string JAGANNATH_TEMPLE_SMALL = "JAGANNATH_TEMPLE_SMALL";
    public const string JAPANESE_ROCK_GARDEN_SMALL = "JAPANESE_ROCK_GARDEN_SMALL";
    public const string KALIKAMBAL_TEMPLE_SMALL = "KALIKAMBAL_TEMPLE_SMALL";
    public const string LIGHTHOUSE_SMALL = "LIGHTHOUSE_SMALL";
    public const string LOUVRE_SMALL = "LOUVRE_SMALL";
    public const string MIAMI_BEACH_SMALL = "MIAMI_BEACH_SMALL";
    public const string MILL_WITH_TULIPS_SMALL = "MILL_WITH_TULIPS_SMALL";
    public const string MOULINROUGE_SMALL = "MOULINROUGE_SMALL";
    public const string OBSERVATORY_SMALL = "OBSERVATORY_SMALL";
    public const string SANTAMONICA_SMALL = "SANTAMONICA_SMALL";
    public const string SIVAN_PARK_SMALL = "SIVAN_PARK_SMALL";
    public const string STATUE_OF_LIBERTY_SMALL = "STATUE_OF_LIBERTY_SMALL";
    public const string TCLCHINESE_THEATRE_SMALL = "TCLCHINESE_THEATRE_SMALL";
    public const string TIRUMALA_TIRUPATHI_DEVASTHANAM_SMALL = "TIRUMALA_TIRUPATHI_DEVASTHANAM_SMALL";
    public const string TOJI_TEMPLE_SMALL = "TOJI_TEMPLE_SMALL";
    public const string TRIUMPHAL_ARCH_SMALL = "TRIUMPHAL_ARCH_SMALL";
    public const string WYNWOOD_WALLS_SMALL = "WYNWOOD_WALLS_SMALL";
    public const string CARD_AMSTERDAM_SMALL = "CARD_AMSTERDAM_SMALL";
    public const string CARD_DALAT_BUDDHA_SMALL = "CARD_DALAT_BUDDHA_SMALL";
    public const string CARD_DALAT_HOTEL_SMALL = "CARD_DALAT_HOTEL_SMALL";
    public const string CARD_DALAT_PAGODA_SMALL = "CARD_DALAT_PAGODA_SMALL";
    public const string CARD_DALAT_WATERFALL_SMALL = "CARD_DALAT_WATERFALL_SMALL";
    public const string CARD_CAIRO_BABZUWEILA_SMALL = "CARD_CAIRO_BABZUWEILA_SMALL";
    public const string CARD_CAIRO_BAZAAR_SMALL = "CARD_CAIRO_BAZAAR_SMALL";
    public const string CARD_CAIRO_PALACE_SMALL = "CARD_CAIRO_PALACE_SMALL";
    public const string CARD_CAIRO_SPHINX_SMALL = "CARD_CAIRO_SPHINX_SMALL";
    public const string CARD_DUBAI_BURJALARAB_SMALL = "CARD_DUBAI_BURJALARAB_SMALL";
    public const string CARD_DUBAI_BURJKHALIFA_SMALL = "CARD_DUBAI_BURJKHALIFA_SMALL";
    public const string CARD_DUBAI_DUBAIFOUNTAIN_SMALL = "CARD_DUBAI_DUBAIFOUNTAIN_SMALL";
    public const string CARD_DUBAI_DUBAIFRAME_SMALL = "CARD_DUBAI_DUBAIFRAME_SMALL";
    public const string CARD_SYDNEY_BRIDGE_SMALL = "CARD_SYDNEY_BRIDGE_SMALL";
    public const string CARD_SYDNEY_BUILDING_SMALL = "CARD_SYDNEY_BUILDING_SMALL";
    public const string CARD_SYDNEY_CATHEDRAL_SMALL = "CARD_SYDNEY_CATHEDRAL_SMALL";
    public const string CARD_SYDNEY_OPERA_SMALL = "CARD_SYDNEY_OPERA_SMALL";
    public const string CARD_BUENOSAIRES_CARNIVAL_SMALL = "CARD_BUENOSAIRES_CARNIVAL_SMALL";
    public const string CARD_BUENOSAIRES_CASAROSADA_SMALL = "CARD_BUENOSAIRES_CASAROSADA_SMALL";
    public const string CARD_BUENOSAIRES_FLORALISGENERICA_SMALL = "CARD_BUENOSAIRES_FLORALISGENERICA_SMALL";
    public const string CARD_BUENOSAIRES_NEIGHBORHOOD_SMALL = "CARD_BUENOSAIRES_NEIGHBORHOOD_SMALL";
    public const string CARD_ATHENS_HEPHAESTUS_SMALL = "CARD_ATHENS_HEPHAESTUS_SMALL";
    public const string CARD_ATHENS_LYCABETTUS_SMALL = "CARD_ATHENS_LYCABETTUS_SMALL";
    public const string CARD_ATHENS_PHILOPAPPOS_SMALL = "CARD_ATHENS_PHILOPAPPOS_SMALL";
    public const string CARD_ATHENS_THEATER_SMALL = "CARD_ATHENS_THEATER_SMALL";

    // LANGUAGES
    public const string ENGLISH = "ENGLISH";
    public const string FRENCH = "FRENCH";
    public const string GERMAN = "GERMAN";
    public const string ITALIAN = "ITALIAN";
    public const string RUSSIAN = "RUSSIAN";
    public const string SPANISH = "SPANISH";

    // SHOP
    public const string SHOP_BOMB = "SHOP_BOMB";
    public const string SHOP_BOX = "SHOP_BOX";
    public const string SHOP_COINS = "SHOP_COINS";
    public const string SHOP_COMPASS = "SHOP_COMPASS";
    public const string SHOP_HAMMER = "SHOP_HAMMER";
    public const string SHOP_LIVE = "SHOP_LIVE";
    public const string SHOP_MAGNET = "SHOP_MAGNET";

    public const string SHOP_ROCKET = "SHOP_ROCKET";
    public const string SHOP_ROLLING = "SHOP_ROLLING";

    public const string SHOP_PLACEHOLDER_GRAY = "SHOP_PLACEHOLDER_GRAY";
    public const string SHOP_PLACEHOLDER_YELLOW = "SHOP_PLACEHOLDER_YELLOW";

    public const string SHOP_RIBBON_BLUE = "SHOP_RIBBON_BLUE";
    public const string SHOP_RIBBON_GRAY = "SHOP_RIBBON_GRAY";
    public const string SHOP_RIBBON_YELLOW = "SHOP_RIBBON_YELLOW";
}
