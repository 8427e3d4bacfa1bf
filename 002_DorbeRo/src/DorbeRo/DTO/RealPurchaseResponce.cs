/*
 * Response that adds no fields of its own, carrying only the base status and message.
 */
namespace DorbeRo.DTO
{
    public class RealPurchaseResponce : ResponseDTOBase { }
}
