// Stand-in for the Soomla store (Soomla.Store): holds the registered store assets and balances.
// Billing is not rebuilt: a market purchase answers unpaid and a restore restores nothing that was
// not paid; only a test's own call (SoomlaStore.PayNextPurchase) makes the next purchase pay.
//
// Signatures for callers:
//   SoomlaStore.Initialize(IStoreAssets assets); SoomlaStore.Initialized; SoomlaStore.RestoreTransactions()
//   SoomlaStore.PayNextPurchase()                   test hook: the next BuyItem pays
//   StoreInventory.BuyItem(string itemId)           paid: good balance +1 (a LifetimeVG stays at 1), a pack
//                                                   adds its amount to its currency; fires OnMarketPurchase(item, "").
//                                                   unpaid: balance unchanged
//   StoreInventory.GetItemBalance(string itemId)    0 unless paid
//   StoreEvents.OnMarketPurchase                    event Action<PurchasableVirtualItem, string> (item, payload)
//   StoreEvents.OnRestoreTransactionsFinished       event Action<bool>: always true; paid balances are kept
//   StoreInfo.Currencies, CurrencyPacks, Goods, Categories (lists), StoreInfo.Items (by item id)
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
    }

    public class VirtualItem
    {
        public string Name, Description, ItemId;

        public VirtualItem(string name, string description, string itemId)
        {
            Name = name; Description = description; ItemId = itemId;
        }
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId) { }
    }

    public class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public string ProductId;
        public double Price;

        public PurchaseWithMarket(string productId, double price) { ProductId = productId; Price = price; }
    }

    // An item bought through a purchase type.
    public class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;

        public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId) { PurchaseType = purchaseType; }
    }

    public class VirtualCurrencyPack : PurchasableVirtualItem
    {
        public int CurrencyAmount;
        public string CurrencyItemId;

        public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount,
            string currencyItemId, PurchaseType purchaseType) : base(name, description, itemId, purchaseType)
        {
            CurrencyAmount = currencyAmount; CurrencyItemId = currencyItemId;
        }
    }

    public abstract class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    // A good bought once and kept for ever.
    public class LifetimeVG : VirtualGood
    {
        public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCategory
    {
        public string Name;
        public List<string> GoodItemIds;

        public VirtualCategory(string name, List<string> goodItemIds) { Name = name; GoodItemIds = goodItemIds; }
    }

    // The assets registered by SoomlaStore.Initialize.
    public static class StoreInfo
    {
        public static List<VirtualCurrency> Currencies = new List<VirtualCurrency>();
        public static List<VirtualCurrencyPack> CurrencyPacks = new List<VirtualCurrencyPack>();
        public static List<VirtualGood> Goods = new List<VirtualGood>();
        public static List<VirtualCategory> Categories = new List<VirtualCategory>();
        public static Dictionary<string, VirtualItem> Items = new Dictionary<string, VirtualItem>();
    }

    public static class StoreEvents
    {
        public static event Action<PurchasableVirtualItem, string> OnMarketPurchase;
        public static event Action<bool> OnRestoreTransactionsFinished;

        internal static void MarketPurchase(PurchasableVirtualItem item, string payload) { OnMarketPurchase?.Invoke(item, payload); }
        internal static void RestoreTransactionsFinished(bool success) { OnRestoreTransactionsFinished?.Invoke(success); }
    }

    public static class SoomlaStore
    {
        public static bool Initialized;
        // Set by PayNextPurchase; the next market purchase pays and clears it.
        internal static bool s_PayNext;

        public static void Initialize(IStoreAssets assets)
        {
            StoreInfo.Currencies = new List<VirtualCurrency>(assets.GetCurrencies());
            StoreInfo.CurrencyPacks = new List<VirtualCurrencyPack>(assets.GetCurrencyPacks());
            StoreInfo.Goods = new List<VirtualGood>(assets.GetGoods());
            StoreInfo.Categories = new List<VirtualCategory>(assets.GetCategories());
            StoreInfo.Items = new Dictionary<string, VirtualItem>();
            foreach (VirtualItem item in StoreInfo.Currencies) StoreInfo.Items[item.ItemId] = item;
            foreach (VirtualItem item in StoreInfo.CurrencyPacks) StoreInfo.Items[item.ItemId] = item;
            foreach (VirtualItem item in StoreInfo.Goods) StoreInfo.Items[item.ItemId] = item;
            Initialized = true;
            Debug.Log("Store: initialized");
        }

        // Test hook: the next StoreInventory.BuyItem is paid by the market.
        public static void PayNextPurchase() { s_PayNext = true; }

        // The market has nothing to restore beyond the balances already paid.
        public static void RestoreTransactions()
        {
            Debug.Log("Store: restore");
            StoreEvents.RestoreTransactionsFinished(true);
        }
    }

    public static class StoreInventory
    {
        // Paid balances by item id (goods and currencies).
        public static Dictionary<string, int> Balances = new Dictionary<string, int>();

        public static void BuyItem(string itemId)
        {
            VirtualItem found;
            StoreInfo.Items.TryGetValue(itemId, out found);
            PurchasableVirtualItem item = found as PurchasableVirtualItem;
            if (item == null)
            {
                Debug.Log("Store: no item " + itemId);
                return;
            }
            bool paid = SoomlaStore.s_PayNext;
            SoomlaStore.s_PayNext = false;
            Debug.Log("Store: buy " + itemId + (paid ? " paid" : " cancelled"));
            if (!paid)
            {
                return;
            }
            VirtualCurrencyPack pack = item as VirtualCurrencyPack;
            if (pack != null)
            {
                Balances[pack.CurrencyItemId] = GetItemBalance(pack.CurrencyItemId) + pack.CurrencyAmount;
            }
            else
            {
                Balances[itemId] = item is LifetimeVG ? 1 : GetItemBalance(itemId) + 1;
            }
            StoreEvents.MarketPurchase(item, "");
        }

        public static int GetItemBalance(string itemId)
        {
            int balance;
            Balances.TryGetValue(itemId, out balance);
            return balance;
        }
    }
}
