/*
 * Generic lookup contract returning a T for a 64-bit id.
 */
namespace TopScores {
    public interface IAssetDatabase<T>
    {
        T Get(long id);
    }
}
