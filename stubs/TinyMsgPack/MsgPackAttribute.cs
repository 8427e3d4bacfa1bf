// Stand-in for TinyMsgPack (MessagePack serializer): the attribute the game's DTOs name.
using System;

namespace TinyMsgPack
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class MsgPackAttribute : Attribute
    {
    }
}
