/*
 * Holds a bank product's own id next to its app store and Google Play ids, all set once in the
 * constructor.
 */
namespace Traveling.Managers.Purchasing.Common
{
    public class BankProduct
    {
        public BankProduct(string id, string appStoreId, string goolgPlayId)
        {
            Id = id;
            AppStoreId = appStoreId;
            GoolgPlayId = goolgPlayId;
        }

        public string Id { get; private set; }
        public string AppStoreId { get; private set; }
        public string GoolgPlayId { get; private set; }
    }
}
