// Stand-in for TinyMsgPack: the namespace and its MsgPackAttribute, which the game's DTOs name.
using System;

namespace TinyMsgPack
{
    [AttributeUsage(AttributeTargets.All)]
    public class MsgPackAttribute : Attribute
    {
    }
}
