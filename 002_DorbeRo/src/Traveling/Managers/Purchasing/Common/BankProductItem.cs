/*
 * Turns a product DTO into a purchasable bank offer and applies its contents when it is bought.
 * The constructor copies the DTO's fields, resolves the bank, lives, inventory, analytics and
 * task-scheduler managers from the injector, picks display colors by pack type and copies the
 * DTO's stuff list. MakePurchase then records the price, grants coins, unlimited-life time and
 * boosters, reports the rewards to analytics and schedules requests that send progress to the
 * server. StuffTypeToGeneralItemId is shared with the bonus grant code to map stuff types to
 * inventory item ids.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Injection;
using Newtonsoft.Json;
using Traveling.Enumerators;
using Traveling.Tasks.ServerRequests;
using UnityEngine;
using DorbeRo.Enums;
using DorbeRo.Managers;
using DorbeRo.Traveling;
using DorbeRo.Traveling.RequestTasks;
using DorbeRo.Traveling.Utils;
using DorbeRo.VO;

namespace Traveling.Managers.Purchasing.Common
{
    using RewardItem = global::DorbeRo.VO.RewardItem;
    public class BankProductItem
    {
        /// <summary>
        /// The managers are resolved here once and used later by MakePurchase.
        /// </summary>
        public BankProductItem(BankProductItemDTO dto, IInjector injector)
        {
            Injector = injector;
            BankManager = injector.Get<IBankManager>();
            LivesManager = injector.Get<ILivesManager>();
            InventoryManager = injector.Get<IInventoryManager>();
            AnalyticManager = injector.Get<IAnalyticManager>();
            TaskScheduler = injector.Get<IManageableTaskScheduler>();

            Price = dto.price;
            Discount = dto.discount;
            Title = dto.title;
            Type = dto.type;
            Id = dto.id;
            AppStoreId = dto.AppStoreId;
            GPlayId = dto.GPlayId;
            WorkTimeHour = dto.WorkTimeHour;
            GuidId = dto.guidId;

            // HiddenPack and WheelOfFortune have no case, so Color and ColorBank keep the default
            // Color struct value, with every channel, alpha included, at zero. Only PromoPack
            // reads its colors from the DTO's HTML strings.
            switch (Type)
            {
                case EType.SimplePack:
                    Color = GetNormalizeColor(0, 0, 128);
                    ColorBank = GetNormalizeColor(50, 50, 50);
                    break;

                case EType.Bundle:
                    Color = GetNormalizeColor(58, 150, 180);
                    ColorBank = GetNormalizeColor(0, 171, 255);
                    break;

                case EType.StarterPack:
                    Color = GetNormalizeColor(255, 0, 0);
                    ColorBank = GetNormalizeColor(255, 0, 0);
                    break;

                case EType.PromoPack:
                    Color = ParseHtmlColor(dto.colorBackHtml);
                    ColorBank = ParseHtmlColor(dto.colorBankBackHtml);
                    break;
            }

            // The list container is copied, so adding to or removing from the DTO's list
            // afterwards does not change this item. The BankProductStuff objects themselves are
            // shared with the DTO.
            _stuffList = new List<BankProductStuff>(dto.bankProductStuff);
        }

        public bool IsVisible { get; set; }
        public string LocalizePrice { get; set; }
        public float Price { get; private set; }
        public float Discount { get; private set; }
        public string Title { get; private set; }
        public EType Type { get; private set; }
        public string Id { get; private set; }
        public string AppStoreId { get; private set; }
        public string GPlayId { get; private set; }
        public int WorkTimeHour { get; private set; }
        public string GuidId { get; private set; }
        public Color Color { get; private set; }
        public Color ColorBank { get; private set; }

        public bool IsSimplePack => Type == EType.SimplePack;
        public bool IsBundlePack => Type == EType.Bundle;
        public bool IsStarterPack => Type == EType.StarterPack;
        public bool IsHiddenPack => Type == EType.HiddenPack;
        public bool IsWheelOfFortunePack => Type == EType.WheelOfFortune;
        /// <summary>
        /// WorkTimeHour 48 gives a span of two days.
        /// </summary>
        public TimeSpan WorkTimeSpan => new TimeSpan(WorkTimeHour, 0, 0);

        private IInjector Injector { get; set; }
        private IManageableTaskScheduler TaskScheduler { get; set; }
        private IAnalyticManager AnalyticManager { get; set; }
        private IInventoryManager InventoryManager { get; set; }
        private ILivesManager LivesManager { get; set; }
        private IBankManager BankManager { get; set; }

        public bool HasDiscount => Discount > 0;
        /// <summary>
        /// A discount is stored as a fraction: 0.25 gives "-25%", and zero or less gives an empty
        /// string.
        /// </summary>
        public string DiscountToString => HasDiscount ? $"-{100 * Discount}%" : string.Empty;
        public string PriceToString => $"${Price}";

        /// <summary>
        /// Maps 0–255 channel values to Unity's 0–1 range with alpha 1; for example, 128 becomes
        /// about 0.502.
        /// </summary>
        public static Color GetNormalizeColor(int r, int g, int b)
        {
            return new Color(r / (float) 255, g / (float) 255, b / (float) 255);
        }

        /// <summary>
        /// A string that fails to parse falls back to opaque black instead of throwing.
        /// </summary>
        private Color ParseHtmlColor(string htmlColor)
        {
            if (ColorUtility.TryParseHtmlString(htmlColor, out var color))
                return color;

            return new Color(0, 0, 0);
        }

        public List<BankProductStuff> StuffList => _stuffList;

        /// <summary>
        /// Returns the display text of the first entry of that type, or an empty string when the
        /// pack holds none.
        /// </summary>
        public string QuantityToString(EStuffType type)
        {
            var stuff = GetStuff(type);
            return stuff != null ? stuff.QuantityToString : string.Empty;
        }

        /// <summary>
        /// Linear search that returns the first match. With duplicate types, later entries are
        /// never returned, and null means the pack does not contain the type.
        /// </summary>
        public BankProductStuff GetStuff(EStuffType type)
        {
            foreach (var stuff in _stuffList)
            {
                if (stuff.Type == type)
                    return stuff;
            }

            return null;
        }

        /// <summary>
        /// Coins and EndlessLife have no case and map to GeneralItemId.None, which is why both
        /// grant paths handle them before calling this.
        /// </summary>
        public static GeneralItemId StuffTypeToGeneralItemId(EStuffType type)
        {
            switch (type)
            {
                case EStuffType.Rocket:
                    return GeneralItemId.LineBooster;
                case EStuffType.Bomb:
                    return GeneralItemId.BombBooster;
                case EStuffType.Compass:
                    return GeneralItemId.ColorBombBooster;
                case EStuffType.Hammer:
                    return GeneralItemId.Eraser;
                case EStuffType.ColorMagnet:
                    return GeneralItemId.ColorMagnet;
                case EStuffType.CrossFireworks:
                    return GeneralItemId.RollingPin;
                case EStuffType.RocketMaker:
                    return GeneralItemId.BoxOfSoda;
                case EStuffType.PaidSpin:
                    return GeneralItemId.PaidSpin;
            }

            return GeneralItemId.None;
        }

        public enum EType
        {
            SimplePack = 0,
            Bundle = 1,
            StarterPack = 2,
            PromoPack = 3,
            HiddenPack = 4,
            WheelOfFortune = 5,
        }

        /// <summary>
        /// AddStuff in the DTO sorts stuff by these numeric values, so renumbering or reordering
        /// them changes the order of a pack's contents.
        /// </summary>
        public enum EStuffType
        {
            Coins = 0,
            Rocket = 1,
            Bomb = 2,
            Compass = 3,
            Hammer = 4,
            ColorMagnet = 5,
            CrossFireworks = 6,
            RocketMaker = 7,
            EndlessLife = 8,
            PaidSpin = 9
        }

        public override string ToString()
        {
            return $"Title: {Title}, ColorBack {Color}";
        }

        /// <summary>
        /// Comparison for sorting by ascending price. If left is strictly lower it returns -1;
        /// otherwise prices within CommonConstants.FLOAT_TOLERANCE compare as 0. For 1.99 against
        /// 4.99 the result is -1, and for 4.99 against 1.99 it is 1.
        /// </summary>
        public static int SortByPrice(BankProductItem left, BankProductItem right)
        {
            if (left.Price < right.Price)
                return -1;

            return (Math.Abs(left.Price - right.Price) < DorbeRo.Constants.CommonConstants.FLOAT_TOLERANCE) ? 0 : 1;
        }

        /// <summary>
        /// Grants the whole pack in one call, with no purchase validation of its own. The steps run
        /// in order: price record, grants, analytics, then server sync.
        /// </summary>
        public void MakePurchase()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append($"Your purchase: {Id}");

            BankManager.UpdateLastPurchasePrice(Price);

            var rewardList = new List<RewardItem>();
            var analyticRewardList = new List<RewardItem>();

            foreach (var stuff in StuffList)
            {
                if (stuff.Type == EStuffType.Coins)
                {
                    InventoryManager.AddCoins(stuff.Quantity, false);
                    stringBuilder.AppendLine($"Coins: {stuff.Quantity}");

                    rewardList.Add(new RewardItem { Id = GeneralItemId.Coin, Quantity = stuff.Quantity });
                    analyticRewardList.Add(new RewardItem { Id = GeneralItemId.Coin, Quantity = stuff.Quantity });
                    
                    continue;
                }

                if (stuff.Type == EStuffType.EndlessLife)
                {
                    // Quantity for EndlessLife is in seconds. A bundle built with 2 endless-life
                    // hours stores 7200, so 7200 seconds of unlimited lives are added, and 7200 is
                    // also the reported reward quantity.
                    LivesManager.AddUnlimLives((int) stuff.UnlimitedLifeTime.TotalSeconds);
                    stringBuilder.AppendLine($"EndlessLife: {Helper.SecondToHours(stuff.Quantity)}");

                    rewardList.Add(new RewardItem { Id = GeneralItemId.InfinityLives, Quantity = stuff.Quantity });
                    
                    continue;
                }

                // Every remaining type, PaidSpin included, is added through the booster path under
                // its mapped id.
                var generalItemId = StuffTypeToGeneralItemId(stuff.Type);
                InventoryManager.AddBooster(generalItemId, stuff.Quantity, true);

                stringBuilder.AppendLine($"{stuff.Type}: {stuff.Quantity}");

                rewardList.Add(new RewardItem { Id = generalItemId, Quantity = stuff.Quantity });
            }

            // Starter and promo packs are reported under the promo-pack location, and all other
            // types under the bank location.
            if (Type == EType.StarterPack || Type == EType.PromoPack)
                AnalyticManager.RewardCollect(rewardList, DorbeRo.Managers.Locations.PromoPack);
            else
                AnalyticManager.RewardCollect(rewardList, DorbeRo.Managers.Locations.Bank);

            // Progress is sent first and the server dictionary report second, as one sequence
            // handed to ExecuteImmediately.
            var tasks = new TaskSequenceBuilder();

            tasks.Add(new ProgressSendAllRequestTask(Injector));
            tasks.Add(new ReportServerDictionaryRequestTask(Injector));

            TaskScheduler.ExecuteImmediately(tasks.Build());
        }

        /// <summary>
        /// Identity rests on GuidId alone. A null or non-BankProductItem argument returns false,
        /// and two items with the same GuidId are equal whatever their price or contents.
        /// </summary>
        public override bool Equals(object obj)
        {
            var item = obj as BankProductItem;

            if (item == null)
                return false;

            return GuidId == item.GuidId;
        }

        private readonly List<BankProductStuff> _stuffList = new List<BankProductStuff>();
    }
}
