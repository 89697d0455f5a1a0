using System.Collections.Generic;
using Soomla.Store;
using Soomla.Store.Example;

namespace Soomla.Store.Example
{
    /// <summary>
    /// SoomlaExample - StoreItems.cs
    ///  
    /// Assets for your application in the Store.
    /// </summary>
    public class StoreItems : IStoreAssets
    {
        /// <summary>
        /// The following constants are the unique productId (SKU) of your actual products in the
        /// Android Market and iOS AppStore.
        /// 
        /// They are placed here merely for example purposes, so that
        /// they can be easily reused when we create the Market products.
        /// 
        /// It is considered good practice to keep these IDs in an
        /// easy-to-reach place, since you will use them when you update/change/remove
        /// products.
        /// 
        /// We suggest setting the "MUST BE UNIQUE" IDs first, as they will be used in
        /// other parts of the store definitions.
        /// </summary>
        

        public const string COIN_CURRENCY_ITEM_ID = "currency_coin";
        /// <summary>
        /// These product ids must match the ids set up in the store consoles exactly.
        /// </summary>
        public const string SUPER_PACK_PRODUCT_ID = "super_coin_pack";
        public const string MEGA_PACK_PRODUCT_ID = "mega_coin_pack";

        public const string ULTRA_PACK_PRODUCT_ID = "ultra_coin_pack";
        public const string TERA_PACK_PRODUCT_ID = "tera_coin_pack";

        /// <summary>
        /// Only referenced by the category list; no item in this file uses this id.
        /// </summary>
        public const string SOME_ID = "some_id";
        
        public const string PRO_ID = "pro_unlock";
        

        /// <summary>
        /// Here we define our CURRENCIES.
        /// </summary>

        //** "Coins" Currency **
        public static VirtualCurrency COIN_CURRENCY = new VirtualCurrency(
            "Coins",                // Name
            "",                         // Description
            COIN_CURRENCY_ITEM_ID       // Item ID
            );

        /// <summary>
        /// Here we define our COIN CURRENCY PACK.
        /// </summary>
        public static VirtualCurrencyPack SUPER_PACK = new VirtualCurrencyPack(
            "Super_Coin_Pack",                                                      // Name
            "5.000 Coins",                                                          // Description
            "Super_Coin_Pack",                                                      // Item ID
            5000,                                                             // Number of currencies in the pack
            COIN_CURRENCY_ITEM_ID,                                                  // the currency associated with this pack
            new PurchaseWithMarket(SUPER_PACK_PRODUCT_ID, 0.99));

        /// <summary>
        /// Price per coin drops with size, e.g. 1.99 for 20000 against 0.99 for 5000.
        /// </summary>
        public static VirtualCurrencyPack MEGA_PACK = new VirtualCurrencyPack(
            "Mega_Coin_Pack",                                                       // Name
            "20.000 Coins",                                                         // Description
            "Mega_Coin_Pack",                                                       // Item ID
           20000,                                                            // Number of currencies in the pack
            COIN_CURRENCY_ITEM_ID,                                                  // the currency associated with this pack
            new PurchaseWithMarket(MEGA_PACK_PRODUCT_ID, 1.99));


        public static VirtualCurrencyPack ULTRA_PACK = new VirtualCurrencyPack(
            "Ultra_Coin_Pack",                                                       // Name
            "50.000 Coins",                                                         // Description
            "Ultra_Coin_Pack",                                                       // Item ID
           50000,                                                            // Number of currencies in the pack
            COIN_CURRENCY_ITEM_ID,                                                  // the currency associated with this pack
            new PurchaseWithMarket(ULTRA_PACK_PRODUCT_ID, 4.99));

        public static VirtualCurrencyPack TERA_PACK = new VirtualCurrencyPack(
            "Tera_Coin_Pack",                                                       // Name
            "100.000 Coins",                                                         // Description
            "Tera_Coin_Pack",                                                       // Item ID
           100000,                                                            // Number of currencies in the pack
            COIN_CURRENCY_ITEM_ID,                                                  // the currency associated with this pack
            new PurchaseWithMarket(TERA_PACK_PRODUCT_ID, 7.99));

      
        /// <summary>
        /// Here we define our CATEGORIES.
        /// </summary>
        public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
            "General", new List<string>(new[] { SOME_ID })
            );


        /// <summary>
        /// Here we define our GOODS. Each good is defined by a goods type. Here
        /// we use a LIFETIME GOOD.
        /// </summary>
        public static VirtualGood PRO_UPGRADE = new LifetimeVG(
        "Pro_Upgrade",                       //Name
        "Pro!",                         //Description
        "Pro_Upgrade",                            // Item ID
        new PurchaseWithMarket(PRO_ID, 1.69));   // the way this virtual good is purchased
        

        /// <summary>
        /// Retrieves the version of this assets definition.
        /// This value will be changed between versions.
        /// </summary>
        public int GetVersion()
        {
            // Raise this when any definition here changes, so the store reloads its stored asset
            // data.
            return 1;
        }

        /// <summary>
        /// MUST
        /// Retrieves the currency list defined above.
        /// </summary>
        /// <returns>Currency list</returns>
        public VirtualCurrency[] GetCurrencies()
        {
            return new VirtualCurrency[] { COIN_CURRENCY };
        }

        /// <summary>
        /// MUST
        /// Retrieves the goods list defined above.
        /// </summary>
        /// <returns>Goods list</returns>
        public VirtualGood[] GetGoods()
        {
            return new VirtualGood[] { PRO_UPGRADE };
        }

        /// <summary>
        /// MUST
        /// Retrieves the currency packs list defined above.
        /// </summary>
        /// <returns>Currency packs list</returns>
        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            // Packs not listed here are not registered with the store even if defined above.
            return new VirtualCurrencyPack[] {  SUPER_PACK, MEGA_PACK, ULTRA_PACK, TERA_PACK };
        }

        /// <summary>
        /// MUST
        /// Retrieves the categories list defined above.
        /// </summary>
        /// <returns>Categories list</returns>
        public VirtualCategory[] GetCategories()
        {
            return new VirtualCategory[] { GENERAL_CATEGORY };
        }
    }
}
