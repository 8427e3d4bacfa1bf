/*
 * Plain data for one postcard collection, plus a comparer that treats collections with the same Id
 * as equal.
 */
using System.Collections.Generic;

namespace Traveling.UI.Windows
{
    public sealed class PostcardCollectionEntity
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsBottomPanelEnabled { get; set; }
        public int ProgressCurrentValue { get; set; }
        public int ProgressTotalValue { get; set; }
        public List<PostcardEntity> Postcards { get; set; }
        public bool IsProgressEnabled { get; set; }
        public bool IsOpenButtonEnabled { get; set; }
        public bool IsAvailable { get; set; }
    }

    public sealed class PostcardEntityEqualityComparer : IEqualityComparer<PostcardCollectionEntity> 
    {
        public bool Equals(PostcardCollectionEntity x, PostcardCollectionEntity y)
        {
            // Null on either side gives false, so even two null references are not equal.
            return x != null && y != null && x.Id.Equals(y.Id);
        }
 
        public int GetHashCode(PostcardCollectionEntity obj)
        {
            // A null Id hashes to 0, so such entities share one hash bucket.
            return obj.Id != null ? obj.Id.GetHashCode() : 0;
        }
    }
}
