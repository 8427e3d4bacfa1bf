/*
 * Defines two explicitly numbered enums, TopScoresLocations and TopScoresCup, so most members keep
 * their integer value if they are reordered.
 */
namespace DorbeRo.Managers {
    public enum TopScoresLocations {
        GoldenTicketIntro = 0,
        GoldenTicketName  = 1,
        GoldenTicket      = 2,
        GoldenTicketInfo  = 3,
        /// <summary>
        /// This member has no explicit number, so it takes 4, one past GoldenTicketInfo, and moves
        /// if it is reordered.
        /// </summary>
        GoldenTicketFinish
    }

    public enum TopScoresCup {
        Crystal = 0,
        Bronze  = 1,
        Silver  = 2,
        Gold    = 3
    }
}
