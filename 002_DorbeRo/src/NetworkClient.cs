/*
 * Base network client whose request always throws; subclasses override SendServerRequest to
 * answer.
 */
using System;

public class NetworkClient
{
    public virtual string SendServerRequest(string request)
    {
        throw new Exception("Server unavailable");
    }
}
