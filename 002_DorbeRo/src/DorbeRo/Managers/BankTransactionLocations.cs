/*
 * Places a bank purchase can start from, including two out-of-lives screens.
 */
namespace DorbeRo.Managers
{
    public enum BankTransactionLocations
    {
        Map,
        BuyBooster,
        NoMoreMoves,
        NoMoreLives,
        NoMoreLivesHillClimb
    }
}
