/*
 * Data shapes for Facebook app-request traffic. The received, sent and deleted payloads each
 * extend RequestBase, so every payload carries a requestState that the manager sets after
 * deserializing. RequestData and From describe one received request and its sender.
 */
using System;
using System.Collections.Generic;

public class From {
    public string id { get; set; }
    public string name { get; set; }
}

public class RequestData {
    public string id { get; set; }
    public string message { get; set; }
    public DateTime created_time { get; set; }
    public From from { get; set; }
}

public class RequestBase {
    public RequestState requestState { get; set; }
}

public class ReceiveRequestData : RequestBase {
    public List<RequestData> data { get; set; }
}

public class SendRequestData : RequestBase {
    public string request { get; set; }
    public string requestType { get; set; }
    /// <summary>
    /// Facebook returns recipients as one comma-joined string; the manager's ToJson turns that
    /// string into a JSON array before it is deserialized into this list.
    /// </summary>
    public List<string> to { get; set; }
}

public class DeleteRequestData : RequestBase {
    public string requestId { get; set; }
    public Result result { get; set; }
}

public struct Result {
    public int success { get; set; }
}
