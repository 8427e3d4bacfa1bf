/// <summary>
/// Records the last request sent and returns the preset mockResponse instead.
/// </summary>
public class MockNetworkClient : NetworkClient
{
    public string mockRequest;
    public string mockResponse;

    public override string SendServerRequest(string request)
    {
        mockRequest = request;
        return mockResponse;
    } 
}
