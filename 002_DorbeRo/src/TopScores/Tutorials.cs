/*
 * Tutorial steps numbered 0 to 5 in declared order, from Initial to Done.
 */
namespace TopScores
{
    public enum Tutorials
    {
        Initial,
        Intro,
        ChooseName,
        PlayLevel,
        Rules,
        Done
    }
}
