/*
 * Runs the in-game shop, where coins buy permanent upgrades and one-run extras, and the coin shop,
 * where real-money packs are bought through the Soomla store. Init caches the objects under
 * /CONSTANTS/STORE, fills in prices and pack labels, hooks the static store events and hides the
 * shop, so it must run before Update or RefreshMoney. Each Update handles the coin-shop flags,
 * runs the counter pulse and the "+coins" timer, and sends taps in the Shop or CoinShop menu to
 * CheckItems. Coin prices go through Pay against Account.Money, while real-money packs come back
 * later through OnMarketPurchase, which adds the coins and shows the amount beside the counter.
 */
using UnityEngine;
using Soomla.Store;
using Soomla.Store.Example;

/// <summary>
/// The shop, the coin shop and purchases through the store.
/// </summary>
public class ShopManager
{
    /// <summary>
    /// Created on first use of Instance; the static store handlers reach the shop through it.
    /// </summary>
    private static ShopManager s_Instance;

    /// <summary>
    /// Coin prices. Pay checks them against Account.Money, and Init writes them into the Price
    /// labels.
    /// </summary>
    private const int PERMA_LIFE_PRICE = 2000;
    private const int PERMA_BOMB_PRICE = 1500;
    private const int PERMA_LUCK_PRICE = 1000;
    private const int EXTRA_LIFE_PRICE = 100;
    private const int EXTRA_BOMB_PRICE = 75;
    /// <summary>
    /// Most permanent lives or bombs a profile can hold (MenuManager hides the review button at 20
    /// lives).
    /// </summary>
    private const int MAX_PERMANENTS = 20;

    /// <summary>
    /// Pairs a scene object with its coin price; Init sets both for ExtraLives and ExtraBombs.
    /// </summary>
    public struct ShopItem
    {
        public GameObject Main;
        public int Price;
    }

    public GameObject Store;
    public GameObject TotalCoins;
    public GameObject BuyLife;
    public GameObject BuyBomb;
    public GameObject BuyLuck;
    public ShopItem ExtraLives;
    public ShopItem ExtraBombs;
    /// <summary>
    /// TigerManager.StartAgain adds this to the run's starting lives, and ResetConsumables zeroes
    /// it.
    /// </summary>
    public int BoughtLives;
    /// <summary>
    /// One-frame requests: the next Update clears each flag before it switches screens, so a tap
    /// that sets GoToCoinShop opens the coin shop on the following frame.
    /// </summary>
    public bool GoToCoinShop;
    public bool ReturnFromCoinShop;

    private GameObject m_CoinShop;
    private tk2dTextMesh m_CoinsText;
    private tk2dTextMesh m_TransactionText;
    /// <summary>
    /// The counter's resting scale, which the pulse grows from and returns to.
    /// </summary>
    private Vector3 m_CoinsScale;

    /// <summary>
    /// Pulse progress from 0 to 2 and seconds since the last purchase amount was shown.
    /// </summary>
    private float m_ZoomTimer;
    private bool m_Zooming;
    private float m_TransactionTimer;
    private bool m_ShowingTransaction;

    public static ShopManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new ShopManager();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// GameObject.Find only finds active objects, so the STORE hierarchy must be active when this
    /// runs; the method hides it again at the end.
    /// </summary>
    public void Init()
    {
        Store = GameObject.Find("/CONSTANTS/STORE");
        TotalCoins = GameObject.Find("/CONSTANTS/STORE/TOTALCOINS");
        BuyLife = GameObject.Find("/CONSTANTS/STORE/PermaLife");
        BuyBomb = GameObject.Find("/CONSTANTS/STORE/PermaBomb");
        BuyLuck = GameObject.Find("/CONSTANTS/STORE/PermaLuck");
        ExtraLives.Main = GameObject.Find("/CONSTANTS/STORE/ExtraLife");
        ExtraBombs.Main = GameObject.Find("/CONSTANTS/STORE/ExtraBomb");
        ExtraLives.Price = EXTRA_LIFE_PRICE;
        ExtraBombs.Price = EXTRA_BOMB_PRICE;

        m_CoinShop = GameObject.Find("/CONSTANTS/STORE/COIN_SHOP");
        // Each pack's ItemId must match a child of COIN_SHOP, or Find returns null before the
        // label is set.
        foreach (VirtualCurrencyPack pack in new StoreItems().GetCurrencyPacks())
        {
            GameObject.Find("/CONSTANTS/STORE/COIN_SHOP/" + pack.ItemId).GetComponentInChildren<tk2dTextMesh>().text = pack.Description;
        }

        m_CoinsText = TotalCoins.GetComponent<tk2dTextMesh>();
        m_CoinsScale = TotalCoins.transform.localScale;
        // A child of the counter, so it goes with it into the ball menu.
        m_TransactionText = GameObject.Find("/CONSTANTS/STORE/TOTALCOINS/TRANSACTION").GetComponent<tk2dTextMesh>();
        m_TransactionText.text = string.Empty;

        // Concatenating with string.Empty turns the number into label text, e.g. "2000".
        GameObject.Find("/CONSTANTS/STORE/PermaLife/Price").GetComponent<tk2dTextMesh>().text = string.Empty + PERMA_LIFE_PRICE;
        GameObject.Find("/CONSTANTS/STORE/PermaBomb/Price").GetComponent<tk2dTextMesh>().text = string.Empty + PERMA_BOMB_PRICE;
        GameObject.Find("/CONSTANTS/STORE/PermaLuck/Price").GetComponent<tk2dTextMesh>().text = string.Empty + PERMA_LUCK_PRICE;
        GameObject.Find("/CONSTANTS/STORE/ExtraLife/Price").GetComponent<tk2dTextMesh>().text = string.Empty + EXTRA_LIFE_PRICE;
        GameObject.Find("/CONSTANTS/STORE/ExtraBomb/Price").GetComponent<tk2dTextMesh>().text = string.Empty + EXTRA_BOMB_PRICE;

        // Static handlers, so a second Init does not answer a purchase twice.
        StoreEvents.OnMarketPurchase -= OnMarketPurchase;
        StoreEvents.OnMarketPurchase += OnMarketPurchase;
        StoreEvents.OnRestoreTransactionsFinished -= OnRestoreTransactionsFinished;
        StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;

        RefreshMoney();
        Store.SetActive(false);
        GameManager.ShopDone = true;
    }

    /// <summary>
    /// Order each frame: flag requests, animations, then taps. Taps count only while the Shop or
    /// CoinShop menu is current.
    /// </summary>
    public void Update()
    {
        if (GoToCoinShop)
        {
            GoToCoinShop = false;
            OpenCoinShop(true);
        }

        if (ReturnFromCoinShop)
        {
            ReturnFromCoinShop = false;
            OpenCoinShop(false);
        }

        if (m_Zooming)
        {
            Zoom();
        }

        if (m_ShowingTransaction)
        {
            // The paid coins stay beside the counter for two seconds.
            m_TransactionTimer += Time.deltaTime;

            if (m_TransactionTimer >= 2.0f)
            {
                m_TransactionText.text = string.Empty;
                m_ShowingTransaction = false;
            }
        }

        MenuManager.OpenMenu menu = MenuManager.Instance.CurrentMenu;

        if ((menu == MenuManager.OpenMenu.Shop || menu == MenuManager.OpenMenu.CoinShop) && Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // Rays reach 100 units, and the name of the hit collider's object picks the item.
            if (Physics.Raycast(ray, out hit, 100))
            {
                CheckItems(hit.collider.name);
            }
        }
    }

    /// <summary>
    /// Object names decide the action. Permanent lives and bombs check the MAX_PERMANENTS cap
    /// before Pay, so a capped tap costs nothing and does not pulse the counter. Luck has no cap,
    /// and extras only raise HUD counters without an Account.Save here.
    /// </summary>
    private void CheckItems(string name)
    {
        switch (name)
        {
            case "PermaLife":
                if (Account.Instance.PermanentLives() < MAX_PERMANENTS && Pay(PERMA_LIFE_PRICE, LerpButtonManager.Button.PermaLife))
                {
                    // The count is stored under its PlayerPrefs key, spread to the reached stages,
                    // and then the account is saved.
                    PlayerPrefs.SetInt("PERMANENT_LIVES", Account.Instance.PermanentLives() + 1);
                    AddAtReachedStages(1, 0);
                    Account.Instance.Save();
                }
                break;

            case "PermaBomb":
                if (Account.Instance.PermanentBombs() < MAX_PERMANENTS && Pay(PERMA_BOMB_PRICE, LerpButtonManager.Button.PermaBomb))
                {
                    PlayerPrefs.SetInt("PERMANENT_BOMBS", Account.Instance.PermanentBombs() + 1);
                    AddAtReachedStages(0, 1);
                    Account.Instance.Save();
                }
                break;

            case "PermaLuck":
                if (Pay(PERMA_LUCK_PRICE, LerpButtonManager.Button.PermaLuck))
                {
                    Account.Instance.Luck++;
                    Account.Instance.Save();
                }
                break;

            case "ExtraLife":
                if (Pay(ExtraLives.Price, LerpButtonManager.Button.ExtraLife))
                {
                    HUDManager.Instance.ExtraLives++;
                }
                break;

            case "ExtraBomb":
                if (Pay(ExtraBombs.Price, LerpButtonManager.Button.ExtraBomb))
                {
                    HUDManager.Instance.ExtraBombs++;
                }
                break;

            // The counter opens the coin shop only from the main shop; in the coin shop a tap on
            // it does nothing.
            case "TOTALCOINS":
                if (MenuManager.Instance.CurrentMenu == MenuManager.OpenMenu.Shop)
                {
                    AudioManager.Instance.PlayClick();
                    GoToCoinShop = true;
                }
                break;

            default:
                // The coin packs are named after their item ids.
                if (MenuManager.Instance.CurrentMenu == MenuManager.OpenMenu.CoinShop && IsCoinPack(name))
                {
                    AudioManager.Instance.PlayClick();
                    InitStore();
                    StoreInventory.BuyItem(name);
                }
                break;
        }
    }

    /// <summary>
    /// Checks the name against the ItemIds of a freshly built StoreItems pack list.
    /// </summary>
    private bool IsCoinPack(string name)
    {
        foreach (VirtualCurrencyPack pack in new StoreItems().GetCurrencyPacks())
        {
            if (pack.ItemId == name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Takes the price and saves the account; with too few coins nothing is taken and the counter
    /// pulses.
    /// </summary>
    private bool Pay(int price, LerpButtonManager.Button button)
    {
        // Only a strictly smaller balance fails: 1000 coins buy PermaLuck at 1000 and leave 0.
        if (Account.Instance.Money < price)
        {
            ZoomMoney();
            return false;
        }

        AudioManager.Instance.Play(AudioManager.GameAudio.Purchase, 0);
        LerpButtonManager.Instance.Set(button);
        Account.Instance.RemoveMoney(price);
        return true;
    }

    /// <summary>
    /// Adds permanent lives or bombs at every stage up to the highest reached one.
    /// </summary>
    private void AddAtReachedStages(int lives, int bombs)
    {
        // A stage counts as reached when Highscore is at least its StartScore. With starts 0, 25,
        // 50, 75, 100… and a Highscore of 60, stages 0 to 2 get the increment.
        for (int i = 0; i < StageManager.Instance.Stage.Length; i++)
        {
            if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].StartScore)
            {
                Account.Instance.AddPermanentsAtStage(i, lives, bombs);
            }
        }
    }

    /// <summary>
    /// Closing only hides the shop and the back button; CurrentMenu is left for the caller.
    /// </summary>
    public void ActivateShop(bool activate)
    {
        Store.SetActive(activate);
        MenuManager.Instance.ActivateBackButton(activate);

        if (activate)
        {
            SetShopItems(true);
            MenuManager.Instance.CurrentMenu = MenuManager.OpenMenu.Shop;
            RefreshMoney();
        }
    }

    /// <summary>
    /// Shows the upgrades and extras, or the coin packs instead.
    /// </summary>
    private void SetShopItems(bool items)
    {
        BuyLife.SetActive(items);
        BuyBomb.SetActive(items);
        BuyLuck.SetActive(items);
        ExtraLives.Main.SetActive(items);
        ExtraBombs.Main.SetActive(items);
        // The upgrades and the coin packs are never shown together.
        m_CoinShop.SetActive(!items);
    }

    /// <summary>
    /// Opens the coin shop, from the shop or from the ball factory, or goes back there.
    /// </summary>
    private void OpenCoinShop(bool open)
    {
        // When the coin shop is opened from the ball factory, the counter is moved under Store so
        // it stays visible. Going back moves it into BallMenu and clears WentToCoins, while a
        // return to the shop keeps Store open.
        bool fromFactory = BallManager.Instance.WentToCoins;

        if (open)
        {
            if (fromFactory)
            {
                BallManager.Instance.BallMenu.SetActive(false);
                TotalCoins.transform.parent = Store.transform;
            }

            InitStore();
            Store.SetActive(true);
            SetShopItems(false);
            MenuManager.Instance.ActivateBackButton(true);
            MenuManager.Instance.CurrentMenu = MenuManager.OpenMenu.CoinShop;
            RefreshMoney();
        }
        else if (fromFactory)
        {
            BallManager.Instance.WentToCoins = false;
            SetShopItems(true);
            Store.SetActive(false);
            TotalCoins.transform.parent = BallManager.Instance.BallMenu.transform;
            BallManager.Instance.BallMenu.SetActive(true);
            MenuManager.Instance.CurrentMenu = MenuManager.OpenMenu.BallFactory;
            RefreshMoney();
        }
        else
        {
            SetShopItems(true);
            MenuManager.Instance.CurrentMenu = MenuManager.OpenMenu.Shop;
        }
    }

    /// <summary>
    /// Writes Account.Money grouped by commas into the counter.
    /// </summary>
    public void RefreshMoney()
    {
        // Inserts commas from the right, every three digits: "1234567" gets one at index 4, giving
        // "1234,567", then at index 1, giving "1,234,567".
        string coinsCounter = Account.Instance.Money.ToString();

        for (int i = coinsCounter.Length - 3; i > 0; i -= 3)
        {
            coinsCounter = coinsCounter.Insert(i, ",");
        }

        m_CoinsText.text = coinsCounter;
    }

    /// <summary>
    /// Shows the coins just paid beside the counter for a while.
    /// </summary>
    public void HandleTransactionHud(int value)
    {
        // A new purchase restarts the two-second display that Update counts.
        m_TransactionText.text = "+" + value;
        m_TransactionTimer = 0.0f;
        m_ShowingTransaction = true;
    }

    /// <summary>
    /// Pulses the counter, to point at it when coins are lacking.
    /// </summary>
    public void ZoomMoney()
    {
        // Calling this again restarts the pulse from the resting size.
        m_ZoomTimer = 0.0f;
        m_Zooming = true;
    }

    private void Zoom()
    {
        // Up to 1.4 times its size and back, twice a second each way.
        m_ZoomTimer = Mathf.Min(2.0f, m_ZoomTimer + Time.deltaTime * 4.0f);
        float zoom = m_ZoomTimer < 1.0f ? m_ZoomTimer : 2.0f - m_ZoomTimer;
        TotalCoins.transform.localScale = Vector3.Lerp(m_CoinsScale, m_CoinsScale * 1.4f, zoom);

        // The Min cap makes the timer land exactly on 2.0, so this test ends the pulse and the
        // resting scale is restored.
        if (m_ZoomTimer == 2.0f)
        {
            TotalCoins.transform.localScale = m_CoinsScale;
            m_Zooming = false;
        }
    }

    /// <summary>
    /// The extras and bought lives last one run.
    /// </summary>
    public void ResetConsumables()
    {
        // The extras and BoughtLives last only one run.
        HUDManager.Instance.ExtraLives = 0;
        HUDManager.Instance.ExtraBombs = 0;
        BoughtLives = 0;
    }

    /// <summary>
    /// The unlock arrives through OnMarketPurchase, or through a successful restore.
    /// </summary>
    public void BuyPro()
    {
        InitStore();
        StoreInventory.BuyItem(StoreItems.PRO_UPGRADE.ItemId);
    }

    private void InitStore()
    {
        // Initializes the Soomla store only once, however many purchases call this.
        if (!SoomlaStore.Initialized)
        {
            SoomlaStore.Initialize(new StoreItems());
        }
    }

    /// <summary>
    /// The store's answer to a paid purchase: the pro upgrade unlocks the game, a pack adds its
    /// coins.
    /// </summary>
    private static void OnMarketPurchase(PurchasableVirtualItem item, string payload)
    {
        // The pro upgrade is checked first. Items that are neither the pro upgrade nor a currency
        // pack are ignored.
        if (item.ItemId == StoreItems.PRO_UPGRADE.ItemId)
        {
            Instance.SetPro();
            return;
        }

        VirtualCurrencyPack pack = item as VirtualCurrencyPack;

        if (pack != null)
        {
            AudioManager.Instance.Play(AudioManager.GameAudio.Purchase, 0);
            Account.Instance.AddMoney(pack.CurrencyAmount);
            Account.Instance.Save();
            Instance.RefreshMoney();
            Instance.HandleTransactionHud(pack.CurrencyAmount);
        }
    }

    private static void OnRestoreTransactionsFinished(bool success)
    {
        // A restore unlocks pro only if it succeeded and the pro item's balance is above zero.
        if (success && StoreInventory.GetItemBalance(StoreItems.PRO_UPGRADE.ItemId) > 0)
        {
            Instance.SetPro();
        }
    }

    /// <summary>
    /// Marks the account pro, then refreshes the menu locks and the ads button.
    /// </summary>
    private void SetPro()
    {
        Account.Instance.SetPro();
        MenuManager.Instance.CheckLocks();
        AdsManager.Instance.ReplaceButton();
    }
}
