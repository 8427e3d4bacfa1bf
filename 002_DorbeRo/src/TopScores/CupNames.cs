/*
 * Cup kinds numbered 10 to 40 in steps of ten; zero names none.
 */
namespace TopScores
{
    public enum CupNames {
        GoldenCup = 10,
        SilverCup = 20,
        BronzeCup = 30,
        CrystalCup = 40,
    }
}
