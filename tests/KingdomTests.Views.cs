/*
 * Tests the kingdom create, search and deck-setting views against local servers. Each test builds
 * its views and popups as numbered parts, as the Lobby scene holds them, and adds ContentsUIRoot
 * and PopupRoot last. A canned local HTTP server, pointed to as the game server, answers every
 * request by path. The test then clicks through the views and steps frames until the recorded
 * requests, the stored user and kingdom data or the shown items show the outcome. The helpers
 * MakeChild, MakePart, LogIn, PointGameServerAt and StepUntil come from the other part of this
 * partial class.
 */
using System.Collections.Generic;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using Xunit;
using static LobbyScene;

// The kingdom views as the Lobby scene holds them, against a local game server.
public partial class KingdomTests
{
    [Fact]
    public void TheCreateViewsPopupMakesThePlayerTheNewKingdomsMemberAndJoinsItsChatChannel()
    {
        GameObject views = new GameObject("ContentsUIRoot");
        // The create view's parts are named 1 to 4 and 99 under 12_KingdomCreateView;
        // KingdomCreateView is added only after all of them exist.
        GameObject createView = MakeChild(views, "12_KingdomCreateView");
        UIButton createButton = MakePart<UIButton>(createView, "1_Create");
        MakePart<UILabel>(createView, "2_Level");
        MakePart<UILabel>(createView, "3_Tier");
        UILabel requiredGoldLabel = MakePart<UILabel>(createView, "4_Gold");
        MakePart<UIButton>(createView, "99_Back");
        createView.AddComponent<KingdomCreateView>();
        GameObject mainView = MakeChild(views, "11_KingdomMainView");
        MakePart<KingdomMarkItem>(mainView, "1_Mark");
        UILabel kingdomNameLabel = MakePart<UILabel>(mainView, "2_Name");
        MakePart<UILabel>(mainView, "3_Level");
        foreach (string button in new[] { "10_BattleInfo", "11_Members", "12_Approve", "99_Back" })
        {
            MakePart<UIButton>(mainView, button);
        }
        mainView.AddComponent<KingdomMainView>();
        // ContentsUIRoot is added after both kingdom views are built, so both are under it when it
        // attaches.
        views.AddComponent<ContentsUIRoot>();

        GameObject popups = new GameObject("PopupRoot");
        GameObject createPopup = MakeChild(popups, "102_CreateKingdomPopup");
        UIInput kingdomNameInput = MakePart<UIInput>(createPopup, "1_Name");
        UIButton popupCreateButton = MakePart<UIButton>(createPopup, "2_Create");
        UILabel coinLabel = MakePart<UILabel>(createPopup, "3_Coin");
        createPopup.AddComponent<CreateKingdomPopup>();
        popups.AddComponent<PopupRoot>();

        // The player is the new kingdom's king.
        string kingdom = "{\"kingdom\":{\"kingdomNo\":41,\"kingdomName\":\"south\",\"members\":[{\"userNo\":710,\"nick\":\"me\",\"type\":6}]}}";
        // The using blocks dispose in reverse order: game-server pointer, HTTP server, message
        // server, then the login.
        using (LogIn(710, "\"nick\":\"me\""))
        using (LocalSocketIOServer messageServer = new LocalSocketIOServer())
        using (NetworkTests.LocalHttpServer server = new NetworkTests.LocalHttpServer(path => kingdom))
        using (PointGameServerAt(server.port))
        {
            // One frame runs before the message server manager connects to the local socket
            // server; the test then steps until the connection is up.
            UnityEngine.PlayerLoop.Step();
            NetSingleton<MessageServerManager_Clone>.instance.Initialize("http://127.0.0.1:" + messageServer.port + "/socket.io/");
            StepUntil(() => messageServer.isConnected);

            // 501_Kingdom row 1: a kingdom costs 100 gold.
            ContentsUIBase.GetView(UIViewNo.kKingdomCreateView).OpenView();
            // The required gold label shows 100 as soon as the view opens, and the create popup's
            // coin label repeats it.
            Assert.Equal("100", requiredGoldLabel.text);
            createButton.OnClick();
            Assert.Equal("100", coinLabel.text);
            kingdomNameInput.value = "south";
            popupCreateButton.OnClick();
            // Waits for the create reply to be handled, which ends with the main view current.
            StepUntil(() => ContentsUIBase.currentView is KingdomMainView);

            // Each recorded request is a pair of path (Key) and body (Value); the first one must
            // be kingdom/create carrying the typed name.
            Assert.Equal("kingdom/create", server.requests[0].Key);
            Assert.Contains("\"kingdomName\":\"south\"", server.requests[0].Value);
            Assert.Equal(41UL, GSingleton<StorageUser>.instance.userData.GetUserKingdomNo());
            Assert.Equal(KingdomMemberType.King, GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType);
            Assert.Equal("south", kingdomNameLabel.text);
            StepUntil(() =>
            {
                // The socket server's request list is read under a lock on the list itself.
                lock (messageServer.requests)
                {
                    // Looks for a group join aimed at the KINGDOM target with number 41, the chat
                    // channel of the kingdom just created.
                    return messageServer.requests.Exists(request => request.JoinField != null && request.JoinField.JoinGroup.Target == MessageProtocol.Target.KINGDOM && request.JoinField.JoinGroup.No == 41);
                }
            });

            // The message connection is closed before the using blocks dispose the socket server.
            NetSingleton<MessageNetHandler_Clone>.instance.DisconnectFromServer(true);
        }
    }

    [Fact]
    public void TheSearchViewListsTheKingdomsFoundAndAsksToJoinOne()
    {
        GameObject kingdomEntry = new GameObject("KingdomSimpleInfo");
        kingdomEntry.AddComponent<UIButton>();
        MakePart<KingdomMarkItem>(kingdomEntry, "1_Mark");
        MakePart<UILabel>(kingdomEntry, "2_Name");
        MakePart<UILabel>(kingdomEntry, "3_Level");
        MakePart<UILabel>(kingdomEntry, "4_Members");
        kingdomEntry.AddComponent<KingdomSimpleInfo>();
        // The entry object is registered as the asset at SimpleInfo/KingdomSimpleInfo, and
        // ResourceLoader's loaded resources are released, so nothing loaded earlier is reused.
        Resources.hostAssets["SimpleInfo/KingdomSimpleInfo"] = kingdomEntry;
        ResourceLoader.ReleaseAllResource();

        GameObject views = new GameObject("ContentsUIRoot");
        GameObject searchView = MakeChild(views, "13_KingdomSearchView");
        GameObject searchTypes = MakeChild(searchView, "1_SearchTypes");
        MakePart<UIButton>(searchTypes, "1_KingdomName");
        UIButton kingNameButton = MakePart<UIButton>(searchTypes, "2_KingName");
        UIInput searchInput = MakePart<UIInput>(searchView, "2_Input");
        UIButton searchButton = MakePart<UIButton>(searchView, "3_Search");
        MakePart<UIButton>(searchView, "99_Back");
        GameObject list = MakeChild(searchView, "999_List");
        list.AddComponent<UIPanel>();
        list.AddComponent<UIScrollView>();
        searchView.AddComponent<KingdomSearchView>();
        views.AddComponent<ContentsUIRoot>();

        // Kingdom 51 approves its members, so the join is a request for its king.
        using (LogIn(711, "\"nick\":\"me\""))
        using (NetworkTests.LocalHttpServer server = new NetworkTests.LocalHttpServer(path => path != "kingdom/search" ? "{}"
            : "{\"kingdoms\":[{\"kingdomNo\":51,\"kingdomName\":\"east\",\"kingdomLevel\":2,\"memberCount\":9,\"joinType\":2},"
            + "{\"kingdomNo\":52,\"kingdomName\":\"west\",\"kingdomLevel\":1,\"memberCount\":3,\"joinType\":1}]}"))
        using (PointGameServerAt(server.port))
        {
            ContentsUIBase.GetView(UIViewNo.kKingdomSearchView).OpenView();
            // Choosing the king-name type sends searchType 2 with the typed text, as the request
            // check below confirms.
            kingNameButton.OnClick();
            searchInput.value = "king";
            searchButton.OnClick();
            // Waits until both search results are built as entries under the list.
            StepUntil(() => list.GetComponentsInChildren<KingdomSimpleInfo>().Length == 2);

            KingdomSimpleInfo[] entries = list.GetComponentsInChildren<KingdomSimpleInfo>();
            // The first UILabel under each entry is its 2_Name part, and the names come out in
            // reply order, east then west.
            Assert.Equal(new[] { "east", "west" }, System.Array.ConvertAll(entries, entry => entry.GetComponentsInChildren<UILabel>()[0].text));
            Assert.Contains("\"searchText\":\"king\",\"searchType\":2", server.requests[0].Value);

            // Clicking the first entry sends kingdom/join with kingdom 51 and the joinType 2 from
            // the search reply.
            entries[0].GetComponent<UIButton>().OnClick();
            StepUntil(() => server.requests.Count == 2);

            Assert.Equal("kingdom/join", server.requests[1].Key);
            Assert.Contains("\"kingdomNo\":51,\"joinType\":2", server.requests[1].Value);
            PlayerLoop.Step();
            // After the "{}" reply the user's kingdom number stays 0, so a request to a kingdom
            // that approves its members does not make the player a member.
            Assert.Equal(0UL, GSingleton<StorageUser>.instance.userData.GetUserKingdomNo());
        }
    }

    [Fact]
    public void TheDeckSettingViewPutsAKingdomCardIntoTheDeckAndKeepsTheKingdomTheServerAnswers()
    {
        SupplyCardPrefabs();
        GameObject views = new GameObject("ContentsUIRoot");
        GameObject deckSettingView = MakeChild(views, "15_KingdomDeckSettingView");
        UIGrid deckGrid = MakePart<UIGrid>(deckSettingView, "1_DeckGrid");
        UIGrid cardGrid = MakePart<UIGrid>(deckSettingView, "2_CardGrid");
        MakePart<UIButton>(deckSettingView, "99_Back");
        deckSettingView.AddComponent<KingdomDeckSettingView>();
        views.AddComponent<ContentsUIRoot>();

        // The player's kingdom 31 as the battle info view has fetched it: card 77 is in the deck;
        // 78 and 79 are liked 5 and 3 times, 77 once.
        string cards = "\"cards\":[{\"no\":77,\"tableNo\":11,\"level\":1,\"like\":1},{\"no\":78,\"tableNo\":12,\"level\":1,\"like\":5},{\"no\":79,\"tableNo\":13,\"level\":1,\"like\":3}]";
        // The server's deck holds card 79, while the local pool below starts with 77, so the final
        // deck shows which answer was kept.
        string reply = "{\"kingdom\":{\"kingdomNo\":31," + cards + ",\"decks\":[{\"idx\":1,\"cards\":[{\"cardNo\":79}]}]}}";
        using (LogIn(712, "\"nick\":\"me\",\"kingdomNo\":31"))
        using (NetworkTests.LocalHttpServer server = new NetworkTests.LocalHttpServer(path => reply))
        using (PointGameServerAt(server.port))
        {
            // The local pool is seeded before the view opens, so the view first shows 77 in the
            // deck and the other two cards, 78 (5 likes) before 79 (3), in the card grid.
            GSingleton<KingdomDataPoolManager>.instance.AddKingdomData(KingdomData.ConvertToData(HTTPResponse.Parse("{\"kingdomNo\":31," + cards + ",\"decks\":[{\"idx\":1,\"cards\":[{\"cardNo\":77}]}]}")));
            ContentsUIBase.GetView(UIViewNo.kKingdomDeckSettingView).OpenView();
            Assert.Equal(new List<ulong> { 77 }, ShownCards(deckGrid));
            Assert.Equal(new List<ulong> { 78, 79 }, ShownCards(cardGrid));

            // The second card-grid item, 79, is tapped, then the deck slot, which swaps 79 into
            // deck slot 0 and sends deck 1, card index 0, card 79.
            Tap(cardGrid.GetComponentsInChildren<CardInfoItem>()[1]);
            Tap(deckGrid.GetComponentInChildren<CardInfoItem>());
            KingdomData kingdomData = GSingleton<KingdomDataPoolManager>.instance.GetKingdomData(31);
            // Waits until the stored deck 01 starts with 79, taken from the server's reply.
            StepUntil(() => kingdomData.kingdomDeckDataDictionary[(int)KingdomDeckNo.kDeck_01].cardUnitNoList[0] == 79);

            Assert.Equal("kingdom/deck/change", server.requests[0].Key);
            Assert.Contains("\"kingdomNo\":31,\"deckIdx\":1,\"cardIdx\":0,\"cardNo\":79", server.requests[0].Value);
            Assert.Equal(new List<ulong> { 79 }, ShownCards(deckGrid));
            // Card 77 goes back to the card grid after 78, in like order: 5, then 1.
            Assert.Equal(new List<ulong> { 78, 77 }, ShownCards(cardGrid));
        }
    }
}
