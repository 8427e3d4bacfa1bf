/*
 * Empty data type so LevelCompleteBodyMediator meets the BaseDataVO constraint.
 */
namespace DorbeRo.VO
{
    public class LevelCompleteBodyVO : BaseDataVO
    {
    }
}
