/*
 * Returns an AsyncSprite for a general item id or for a bank product stuff type.
 */
using Traveling.Managers.Purchasing.Common;
using UnityEngine;
using DorbeRo.Enums;

namespace DorbeRo.Managers
{
    public interface ISpriteDataBaseManager
    {
        AsyncSprite GetGeneralItemImage(GeneralItemId stuffType);
        AsyncSprite GetStuffImage(BankProductItem.EStuffType stuffType);
    }
}
