using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using Xunit;

/// <summary>
/// What the lobby's view tests build as the scene and its prefabs hold it, the player as my-info
/// gives them, and the game server's settings pointed at a local listener.
/// </summary>
internal static class LobbyScene
{
    public static GameObject MakeChild(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    public static T MakePart<T>(GameObject parent, string name) where T : Component
    {
        return MakeChild(parent, name).AddComponent<T>();
    }

    /// <summary>
    /// The card tile prefabs: the card (UIUnitCard/SummonCard) and a tile of each kind with the
    /// parts CardInfoItem takes: card parent, level, gauge, buttons (info, upgrade with its cost,
    /// use), disable, unlock label and not-found mark.
    /// </summary>
    public static void SupplyCardPrefabs()
    {
        GameObject summonCard = new GameObject("SummonCard");
        summonCard.AddComponent<UIButton>();
        summonCard.AddComponent<InGameCard>();
        Resources.hostAssets["UIUnitCard/SummonCard"] = summonCard;
        Resources.hostAssets["ListItem/DeckCardInfo"] = MakeCardTile<DeckInfoItem>();
        Resources.hostAssets["ListItem/DeckCardInfoForKingdom"] = MakeCardTile<KingdomCardInfoItem>();
        ResourceLoader.ReleaseAllResource();
    }

    private static GameObject MakeCardTile<T>() where T : CardInfoItem
    {
        GameObject tile = new GameObject(typeof(T).Name);
        MakeChild(tile, "1_CardParent");
        MakePart<UILabel>(tile, "2_Level");
        GameObject gauge = MakeChild(tile, "3_Gauge");
        MakePart<UIProgressBar>(gauge, "1_Bar");
        MakePart<UILabel>(gauge, "2_Quantity");
        MakeChild(gauge, "3_UpgradeMark");
        GameObject buttons = MakeChild(tile, "4_Buttons");
        MakePart<UIButton>(buttons, "10_Info");
        GameObject upgradeButton = MakeChild(buttons, "11_Upgrade");
        upgradeButton.AddComponent<UIButton>();
        MakePart<UILabel>(upgradeButton, "1_Cost");
        MakePart<UIButton>(buttons, "12_Use");
        MakeChild(tile, "5_Disable");
        MakePart<UILabel>(tile, "6_Unlock");
        MakeChild(tile, "7_NotFound");
        tile.AddComponent<T>();
        return tile;
    }

    public static void Tap(CardInfoItem tile)
    {
        tile.GetComponentInChildren<InGameCard>().GetComponent<UIButton>().OnClick();
    }

    public static void PressButton(CardInfoItem tile, int buttonNo)
    {
        TREE.GetChildList<UIButton>(tile.transform.Find("4_Buttons").gameObject)[buttonNo].OnClick();
    }

    /// <summary>
    /// The cards of the tiles the grid shows, in order.
    /// </summary>
    public static List<ulong> ShownCards(UIGrid grid)
    {
        return grid.GetComponentsInChildren<CardInfoItem>().Select(tile => tile.cardData.cardNo).ToList();
    }

    /// <summary>
    /// The player as my-info gives them (the fields given over empty lists), until disposed; then
    /// no one is, as the other tests expect.
    /// </summary>
    public static IDisposable LogIn(ulong userNo, string fields)
    {
        string myInfo = "{\"cards\":[],\"emoticons\":[],\"packs\":[],\"adsPacks\":[],\"freeHugePacks\":[],\"freePacks\":[],\"tilePacks\":[],"
                      + "\"wealth\":[],\"costumes\":[],\"items\":[],\"quests\":[],\"decks\":[],\"userNo\":" + userNo + "," + fields + "}";
        GSingleton<StorageUser>.instance.SetUserData(HTTPResponse.Parse(myInfo));
        return new Restore(() => GSingleton<StorageUser>.instance.userNo = 0);
    }

    /// <summary>
    /// Points the game server's settings at the port until disposed.
    /// </summary>
    public static IDisposable PointGameServerAt(int port)
    {
        PJConfigHandler.ConfigData configData = GSingleton<PJConfigHandler>.instance.configData;
        int devMode = configData.devMode;
        string manualIP = configData.manualIP;
        int gameServerPort = configData.gameServerPort;
        configData.devMode = (int)PJConfigHandler.DEV_MODE.MANUAL;
        configData.manualIP = "127.0.0.1";
        configData.gameServerPort = port;
        return new Restore(() =>
        {
            configData.devMode = devMode;
            configData.manualIP = manualIP;
            configData.gameServerPort = gameServerPort;
        });
    }

    private sealed class Restore : IDisposable
    {
        private readonly Action _restore;

        public Restore(Action restore)
        {
            _restore = restore;
        }

        public void Dispose()
        {
            _restore();
        }
    }

    // Steps frames until done() holds; 10 s at most.
    public static void StepUntil(Func<bool> done)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(10);
        while (done() == false && DateTime.UtcNow < end)
        {
            PlayerLoop.Step();
            Thread.Sleep(5);
        }

        Assert.True(done(), "not done in time");
    }
}
