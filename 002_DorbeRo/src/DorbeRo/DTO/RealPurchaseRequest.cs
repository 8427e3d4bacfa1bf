/*
 * Describes a real-money purchase request: BalanceBase takes the player, device and inventory, and
 * this type adds a time group and an optional promo description. PromoDTO is nested inside the
 * request under key "rp".
 */
using Newtonsoft.Json;
using TinyMsgPack;

namespace DorbeRo.DTO
{
    /// <summary>
    /// Names the promo by id and tier; the tier is a float rather than an integer.
    /// </summary>
    public class PromoDTO
    {
        [JsonProperty("pId")]
        public string PromoId { get; set; }
        [JsonProperty("tr")]
        public float Tier { get; set; }
    }
    public class RealPurchaseRequest : BalanceBase
    {
        public RealPurchaseRequest(string playerId, long deviceId, InventoryDTO inventory,
            TimeGroupDTO timeGroup, PromoDTO promo) : base(playerId, deviceId, inventory)
        {
            // Both objects are stored as given, so a null promo is serialized as null under "rp".
            TimeGroup = timeGroup;
            Promo = promo;
        }

        [JsonProperty("tg")]
        public TimeGroupDTO TimeGroup { get; set; }

        [JsonProperty("rp")]
        public PromoDTO Promo { get; set; }
    }
}
