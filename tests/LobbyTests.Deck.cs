/*
 * Builds the deck view and the popup root from numbered parts, logs in player 700 with two decks,
 * and drives the view against a local HTTP server whose reply depends on the path. A deck/select
 * request gets both decks back with deck 2 selected; any other path gets only deck 2, now holding
 * card 4. The test switches tabs, moves card 4 into deck 2's first slot, opens the card's popup
 * and names the deck. It waits with StepUntil wherever a server reply has to arrive. The using
 * blocks restore the server settings, stop the server and log the player out, in reverse order,
 * when the block ends.
 */
using System.Collections.Generic;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using Xunit;
using static LobbyScene;

// The deck view as the Lobby scene holds it, against a local game server.
public partial class LobbyTests
{
    [Fact]
    public void TheDeckViewSelectsADeckPutsACardIntoItAndKeepsTheDecksTheServerAnswers()
    {
        // The grids build their tiles from these registered prefabs, so they must be in place
        // before the view opens.
        SupplyCardPrefabs();

        GameObject views = new GameObject("ContentsUIRoot");
        GameObject deckView = MakeChild(views, "1_DeckView");
        GameObject deckTabs = MakeChild(deckView, "1_DeckTabs");
        MakePart<UIButton>(deckTabs, "1_Deck");
        UIButton deck2Tab = MakePart<UIButton>(deckTabs, "2_Deck");
        UIInput deckNameInput = MakePart<UIInput>(deckView, "2_DeckName");
        UIGrid deckGrid = MakePart<UIGrid>(deckView, "3_DeckGrid");
        UIGrid cardGrid = MakePart<UIGrid>(deckView, "4_CardGrid");
        MakePart<UIButton>(deckView, "5_Sort");
        MakePart<UIButton>(deckView, "99_Back");
        // The view and root components are added only after every child part exists, the view
        // before the root above it.
        deckView.AddComponent<DeckView>();
        views.AddComponent<ContentsUIRoot>();

        GameObject popups = new GameObject("PopupRoot");
        GameObject cardPopup = MakeChild(popups, "21_UserCardInfoPopup");
        MakeChild(cardPopup, "1_CardParent");
        UILabel cardNameLabel = MakePart<UILabel>(cardPopup, "2_Name");
        cardPopup.AddComponent<UserCardInfoPopup>();
        popups.AddComponent<PopupRoot>();

        // Deck 1 holds cards 1 and 2, deck 2 card 3; card 4 is in no deck. The select's reply
        // holds both decks, the change's only the changed one.
        string deck1 = "{\"idx\":1,\"cards\":[{\"cardNo\":1},{\"cardNo\":2}]}";
        // Cards 1 to 4 map to card tables 11, 12, 13 and 15, each owned at level 1 with one copy;
        // deck 1 starts selected.
        using (LogIn(700, "\"selectedDeckIdx\":1,\"decks\":[" + deck1 + ",{\"idx\":2,\"cards\":[{\"cardNo\":3}]}],"
                        + "\"cards\":[{\"no\":1,\"tableNo\":11,\"level\":1,\"quantity\":1},{\"no\":2,\"tableNo\":12,\"level\":1,\"quantity\":1},"
                        + "{\"no\":3,\"tableNo\":13,\"level\":1,\"quantity\":1},{\"no\":4,\"tableNo\":15,\"level\":1,\"quantity\":1}]"))
        using (NetworkTests.LocalHttpServer server = new NetworkTests.LocalHttpServer(path => path == "deck/select"
            ? "{\"selectedDeckIdx\":2,\"decks\":[" + deck1 + ",{\"idx\":2,\"cards\":[{\"cardNo\":3}]}]}"
            : "{\"selectedDeckIdx\":2,\"decks\":[{\"idx\":2,\"cards\":[{\"cardNo\":4}]}]}"))
        using (PointGameServerAt(server.port))
        {
            ContentsUIBase.GetView(UIViewNo.kDeckView).OpenView();
            Assert.Equal(new List<ulong> { 1, 2 }, ShownCards(deckGrid));
            // The player's other cards, then the three the player has not found (card tables 1, 2 and 14).
            Assert.Equal(new List<ulong> { 3, 4, 0, 0, 0 }, ShownCards(cardGrid));

            // The tab sends deck/select; the selection changes only when the reply is applied, so
            // frames are stepped until the stored deck number is 2.
            deck2Tab.OnClick();
            PrivateUserData privateUserData = GSingleton<StorageUser>.instance.userData.privateUserData;
            StepUntil(() => privateUserData.selectedDeckNo == 2);
            Assert.Equal(new List<ulong> { 3 }, ShownCards(deckGrid));

            // Card 4's use button, then the deck's first slot.
            DeckInfoItem card4 = System.Array.Find(cardGrid.GetComponentsInChildren<DeckInfoItem>(), tile => tile.cardData.cardNo == 4);
            Assert.Equal(DeckInfoItem.CardInfoItemType.kOwned, card4.currentItemType);
            // Tapping the tile, then 12_Use, then the deck grid's only tile puts card 4 into slot
            // 0 in place of card 3.
            Tap(card4);
            PressButton(card4, 12);
            Tap(deckGrid.GetComponentInChildren<DeckInfoItem>());
            StepUntil(() => privateUserData.deckDataDictionary[2].cardUnitNoList[0] == 4);

            // Request 0 was the deck/select sent by the tab, so the change is the second request.
            Assert.Equal("deck/change", server.requests[1].Key);
            Assert.Contains("\"deckIdx\":2,\"cardIdx\":0,\"cardNo\":4", server.requests[1].Value);
            Assert.Equal(2, privateUserData.selectedDeckNo);
            // The change reply listed deck 2 alone, yet deck 1 keeps its cards: the reply's decks
            // update the stored ones rather than replacing the whole set.
            Assert.Equal(new List<ulong> { 1, 2 }, privateUserData.deckDataDictionary[1].cardUnitNoList);
            Assert.Equal(new List<ulong> { 4 }, ShownCards(deckGrid));
            // Card 3, swapped out of the deck, goes back to the card grid.
            Assert.Contains(3UL, ShownCards(cardGrid));

            // The deck's card opens its upgrade popup.
            DeckInfoItem deckCard = deckGrid.GetComponentInChildren<DeckInfoItem>();
            Tap(deckCard);
            // Button 10 is 10_Info; the popup shows the name of card table 15, the table behind
            // card 4.
            PressButton(deckCard, 10);
            UserCardInfoPopup popup = PopupBase.GetPopup<UserCardInfoPopup>(UIPopupNo.kUserCardInfoPopup);
            Assert.True(popup.isOpen);
            Assert.Equal("Swift unit", cardNameLabel.text);

            // A name the player gives the deck is kept for the matching screen.
            deckNameInput.value = "Rush";
            // Submitting stores the name in the encrypted prefs under the prefix plus the selected
            // deck's number, 2.
            deckNameInput.Submit();
            Assert.Equal("Rush", EncryptedPlayerPrefs.GetString(PJConst.DECK_NAME_PREFIX + 2));
        }
    }
}
