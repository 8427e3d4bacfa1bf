/*
 * Declares a service with nothing but an empty Dispose override.
 */
namespace Match2.Services
{
    public class InputFieldEvents : BaseService
    {
        public override void Dispose()
        {
        }
    }
}
