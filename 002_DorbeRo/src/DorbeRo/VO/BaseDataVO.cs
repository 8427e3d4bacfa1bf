/*
 * Empty base class that BaseMediatorWithData requires of every data type.
 */
namespace DorbeRo.VO
{
    public class BaseDataVO
    {
        
    }
}
