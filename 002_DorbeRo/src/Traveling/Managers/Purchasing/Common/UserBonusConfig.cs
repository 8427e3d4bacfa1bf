/*
 * Holds the list of per-user bonus grants, each applied through BonusUserItem.Execute.
 */
using System.Collections.Generic;
using DorbeRo.Managers.Purchasing.Common;

namespace Traveling.Managers.Purchasing.Common
{
    public class UserBonusConfig
    {
        public List<BonusUserItem> BonusItemList = new List<BonusUserItem>();
    }
}
