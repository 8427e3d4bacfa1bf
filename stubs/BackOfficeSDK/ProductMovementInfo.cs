// Stand-in for the BackOffice analytics SDK's product movement event, turned into CustomParams. Nothing is sent.
namespace BackOfficeSDK
{
    public class ProductMovementInfo
    {
        public CustomParams toCustomParams()
        {
            return new CustomParams();
        }
    }
}
