/*
 * Response that adds no fields of its own, carrying only the base status and message.
 */
using MsgPackAttribute = TinyMsgPack.MsgPackAttribute;

namespace DorbeRo.DTO
{
    public class MakeSpinResponse : ResponseDTOBase
    {
    }
}
