/*
 * Two league kinds; FirstLeague is zero, the default value.
 */
namespace TopScores {
    public enum LeagueTypes
    {
        FirstLeague,
        PremierLeague,
    }
}
