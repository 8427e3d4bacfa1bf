/*
 * Internal callback type that receives the recycled ConnectionBase.
 */
namespace BestHTTP
{
    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);
}
