using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's card and shop rules as the game's own code works them out over the tables: a
/// card's upgrade, a booster pack's contents and the candy to open one at once, and a purchase
/// that the store does not take.
/// </summary>
[Collection("Tables")]
public partial class LobbyTests
{
    static LobbyTests()
    {
        // A clean PlayerPrefs when this class is the first to read Application.persistentDataPath.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")))
        {
            string path = Path.Combine(Path.GetTempPath(), "lobbytests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", path);
        }
    }

    public LobbyTests()
    {
        PlayerLoop.Reset();
    }

    /// <summary>
    /// The user's card popup with its screen left out: SetData works out the upgrade state and
    /// the test reads it.
    /// </summary>
    private class UpgradeStatePopup : UserCardInfoPopup
    {
        protected override void SetUI()
        {
        }

        public int nextLevelExp { get { return _nextLevelExp; } }
        public int nextLevelUpgradeCost { get { return _nextLevelUpgradeCost; } }
        public int gainExp { get { return _gainExp; } }
        public bool isExpEnough { get { return _isExpEnoughToUpgrade; } }
        public bool isGoldEnough { get { return _isWhealthEnoughToUpgrade; } }
        public bool isPossibleToUpgrade { get { return _isPossibleToUpgrade; } }
        public bool isUpgradeButtonShown { get { return _isPossibleToUpgradeNextLevel; } }
    }

    private static UpgradeStatePopup SetCard(int level, int quantity, ulong gold, DeckInfoItem.CardInfoItemType itemType = DeckInfoItem.CardInfoItemType.kOwned)
    {
        GSingleton<StorageUser>.instance.SetGoldInfo(gold);
        UpgradeStatePopup popup = new GameObject("21_UserCardInfoPopup").AddComponent<UpgradeStatePopup>();
        popup.SetData(new CardData(1, 11, level, quantity, 0), itemType);
        return popup;
    }

    [Fact]
    public void ACardUpgradesWithTheCopiesAndGoldItsRarityAsks()
    {
        // Card 11 is a Normal card. For Normal cards the tables ask 2 copies and 20 gold from
        // level 1 (109_CardExp, 108_CardUpgradeCost) and 4 copies and 50 gold from level 2, and
        // the card's max level is 3.
        UpgradeStatePopup popup = SetCard(1, 2, 20);
        Assert.Equal(2, popup.nextLevelExp);
        Assert.Equal(20, popup.nextLevelUpgradeCost);
        Assert.Equal(2, popup.gainExp);
        Assert.True(popup.isExpEnough);
        Assert.True(popup.isGoldEnough);
        Assert.True(popup.isPossibleToUpgrade);

        popup = SetCard(2, 4, 50);
        Assert.Equal(4, popup.nextLevelExp);
        Assert.Equal(50, popup.nextLevelUpgradeCost);
        Assert.True(popup.isPossibleToUpgrade);

        // One copy or one gold short: the button shows, blocked.
        popup = SetCard(1, 1, 20);
        Assert.False(popup.isExpEnough);
        Assert.True(popup.isGoldEnough);
        Assert.False(popup.isPossibleToUpgrade);
        Assert.True(popup.isUpgradeButtonShown);

        popup = SetCard(1, 2, 19);
        Assert.True(popup.isExpEnough);
        Assert.False(popup.isGoldEnough);
        Assert.False(popup.isPossibleToUpgrade);
    }

    [Fact]
    public void AMaxLevelCardOrACardOnlyShownHasNoUpgrade()
    {
        UpgradeStatePopup popup = SetCard(3, 10, 1000);
        Assert.Equal(0, popup.nextLevelExp);
        Assert.False(popup.isPossibleToUpgrade);
        Assert.False(popup.isUpgradeButtonShown);

        popup = SetCard(1, 2, 20, DeckInfoItem.CardInfoItemType.kInfo);
        Assert.Equal(0, popup.nextLevelUpgradeCost);
        Assert.False(popup.isPossibleToUpgrade);
        Assert.False(popup.isUpgradeButtonShown);
    }

    private static GameObject MakeChild(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    [Fact]
    public void BoosterPacksAddUpTheirGoldAndCardsByRarity()
    {
        // 402_TierPack: pack 1 gives 10-20 gold and 5 cards (3 Normal, 2 Rare); pack 2 gives 5-15
        // gold and 3 cards (one each of Normal, Rare and Unique).
        int minimumGold;
        int maximumGold;
        int totalCardQuantity;
        Dictionary<CardRarity, int> rarityCount;
        FENNODEXUtil.GetPacksContainInfo(new List<int>() { 1, 1, 2 }, out minimumGold, out maximumGold, out totalCardQuantity, out rarityCount);

        Assert.Equal(25, minimumGold);
        Assert.Equal(55, maximumGold);
        Assert.Equal(13, totalCardQuantity);
        Assert.Equal(7, rarityCount[CardRarity.Normal]);
        Assert.Equal(5, rarityCount[CardRarity.Rare]);
        Assert.Equal(1, rarityCount[CardRarity.Unique]);
        Assert.False(rarityCount.ContainsKey(CardRarity.Hero));

        // The shop's booster popup shows the same through its contents panel: the gold range, the
        // card count and one rarity row per rarity, as many rows as the panel has.
        GameObject panel = new GameObject("4_BoosterPackContainInfo");
        UILabel goldLabel = MakeChild(panel, "1_Gold").AddComponent<UILabel>();
        UILabel cardLabel = MakeChild(panel, "2_CardQuantity").AddComponent<UILabel>();
        GameObject rows = MakeChild(panel, "3_Rarities");
        List<UISprite> rarityIcons = new List<UISprite>();
        for (int i = 1; i <= 5; ++i)
        {
            GameObject row = MakeChild(rows, i + "_Row");
            rarityIcons.Add(MakeChild(row, "1_Icon").AddComponent<UISprite>());
            MakeChild(row, "2_Value").AddComponent<UILabel>();
        }

        BoosterPackContainInfo containInfo = panel.AddComponent<BoosterPackContainInfo>();
        containInfo.SetData(new List<int>() { 1, 1, 2 });

        Assert.Equal("25 - 55", goldLabel.text);
        Assert.Equal("x 13", cardLabel.text);
        List<string> shownRarities = new List<string>();
        for (int i = 0; i < rarityIcons.Count; ++i)
        {
            if (rarityIcons[i].transform.parent.gameObject.activeSelf)
            {
                shownRarities.Add(rarityIcons[i].spriteName);
            }
        }
        shownRarities.Sort(StringComparer.Ordinal);
        Assert.Equal(new List<string>() { "card_tier_normal", "card_tier_rare", "card_tier_unique" }, shownRarities);
    }

    [Fact]
    public void OpeningAPackAtOnceCostsCandyPerStartedBlockOfTimeLeft()
    {
        // 902_InitTable row 1: 5 candy for each started 30 minutes.
        Assert.Equal(15, FENNODEXUtil.GetPackImmediatelyOpenCost(61));
        Assert.Equal(10, FENNODEXUtil.GetPackImmediatelyOpenCost(60));
        Assert.Equal(5, FENNODEXUtil.GetPackImmediatelyOpenCost(0.5));
        Assert.Equal(0, FENNODEXUtil.GetPackImmediatelyOpenCost(0));
    }

    /// <summary>
    /// Answers on 127.0.0.1 the game server's purchase token and the billing server's order ID,
    /// anything else with an empty reply, and keeps the paths asked for.
    /// </summary>
    [Fact]
    public void APurchaseTheStoreDoesNotTakeStopsWithItsMessageAndGivesNothing()
    {
        PJConfigHandler.ConfigData configData = GSingleton<PJConfigHandler>.instance.configData;
        int devMode = configData.devMode;
        string manualIP = configData.manualIP;
        int gameServerPort = configData.gameServerPort;
        int billingServerPort = configData.billingServerPort;
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();

        using (NetworkTests.LocalHttpServer server = new NetworkTests.LocalHttpServer(path => path == "shop/token" ? "{\"token\":\"t1\"}" : path == "order/id" ? "{\"orderID\":\"o1\"}" : "{}"))
        {
            try
            {
                configData.devMode = (int)PJConfigHandler.DEV_MODE.MANUAL;
                configData.manualIP = "127.0.0.1";
                configData.gameServerPort = server.port;
                configData.billingServerPort = server.port;
                Console.SetOut(log);

                GSingleton<StorageUser>.instance.SetGoldInfo(100);
                ulong candy = GSingleton<StorageUser>.instance.candy;

                // The store lists the product the pack table names for Android (pack 3).
                IAPManager iapManager = MonoSingleton<IAPManager>.instance;
                bool? initialized = null;
                iapManager.ReadyForInitialize();
                iapManager.SetInitializationFinishAction(isInitialized => initialized = isInitialized);
                iapManager.Initialize();
                Assert.True(initialized);

                bool delivered = false;
                iapManager.SetShopGetItemPackDirectionAction((shopItemPackTableNo, productDataList, productDataListFromPack) => delivered = true);
                iapManager.BuyProduct(3);
                string refusal = "Caution: " + TableUIString.GetUIString(959);
                for (int i = 0; i < 1000 && log.ToString().Contains(refusal) == false; ++i)
                {
                    PlayerLoop.Step();
                    System.Threading.Thread.Sleep(10);
                }

                // The order reaches the store, which takes no payment: no receipt is verified,
                // nothing is delivered, and the user has what they had.
                Assert.Equal(new List<string>() { "shop/token", "order/id" }, server.requests.Select(request => request.Key));
                Assert.False(delivered);
                Assert.Equal(100UL, GSingleton<StorageUser>.instance.gold);
                Assert.Equal(candy, GSingleton<StorageUser>.instance.candy);
                Assert.Contains(refusal, log.ToString());
            }
            finally
            {
                Console.SetOut(console);
                configData.devMode = devMode;
                configData.manualIP = manualIP;
                configData.gameServerPort = gameServerPort;
                configData.billingServerPort = billingServerPort;
                PlayerLoop.Reset();
            }
        }
    }
}
