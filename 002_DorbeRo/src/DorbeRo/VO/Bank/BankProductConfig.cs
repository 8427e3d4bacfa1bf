using System;
using System.Collections.Generic;
using Traveling.Managers.Purchasing.Common;

namespace DorbeRo.VO.Bank
{
    /// <summary>
    /// The bank's product list as it is stored and sent: a version and one DTO a product.
    /// </summary>
    [Serializable]
    public class BankProductConfig
    {
        public int version;
        public List<BankProductItemDTO> BankProductList = new List<BankProductItemDTO>();
    }
}
