/*
 * Reply to a lives change that adds no fields to ResponseDTOBase.
 */
namespace DorbeRo.DTO
{
    public class LivesChangedResponse : ResponseDTOBase
    {

    }
}
