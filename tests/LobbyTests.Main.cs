/*
 * Builds the lobby, its main view with the numbered parts, and the notice popup, then logs in a
 * player at the tutorial's last row. It opens the main view three times against a local server
 * that answers every path with one notice and one patch note. The first opening plays the tutorial
 * row to its end and shows no notice. The second sends one notice_patchnote request, opens the
 * popup and stores the numbers 7 and 3 as seen; the third sends nothing and opens nothing.
 * Console.Error is captured meanwhile so that any exception logged during set-up fails the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using Xunit;
using static LobbyScene;

// The lobby's main view as the Lobby scene holds it, against a local game server.
public partial class LobbyTests
{
    [Fact]
    public void TheLobbyOpensFromItsPartsPlaysTheTutorialsLastRowOnceThenShowsTheServersNoticesOnce()
    {
        // The error writer in place before the test, put back once the checks have passed.
        TextWriter error = Console.Error;
        StringWriter log = new StringWriter();
        // A player at the tutorial's last row (702_Tutorial 2000); the server's notice and patch note
        // numbers are newer than the ones this device has seen.
        using (LogIn(710, "\"tier\":1,\"nick\":\"Finn\",\"selectedDeckIdx\":1,\"decks\":[{\"idx\":1,\"cards\":[{\"cardNo\":1}]}],"
                        + "\"cards\":[{\"no\":1,\"tableNo\":11,\"level\":1,\"quantity\":1}],\"leagueInfo\":{\"leagueTier\":0,\"rank\":0,\"seasonScore\":0,"
                        + "\"prevLeagueTier\":0,\"prevRank\":0,\"prevSeasonScore\":0,\"maxLeagueTier\":0,\"maxRank\":0,\"maxSeasonScore\":0,"
                        + "\"currLeagueNo\":0,\"prevLeagueNo\":0,\"lastRewardLeagueNo\":0,\"ableToRequestReward\":false}"))
        using (NetworkTests.LocalHttpServer server = new NetworkTests.LocalHttpServer(path =>
            "{\"notice\":{\"title\":\"Season two\",\"contents\":\"New maps\"},\"patchNote\":{\"title\":\"1.2\",\"contents\":\"Fixes\"}}"))
        using (PointGameServerAt(server.port))
        {
            // What the views log while they are built and opened (exceptions from a part's set-up included).
            Console.SetError(log);
            // Marks row 2000 complete; after the row plays to its end the current row is 3000, as
            // checked after the first opening.
            MonoSingleton<TutorialProcessInfo>.instance.SetTutorialCompleteTableNo(2000);
            // These storage numbers, 7 and 3, are what end up in the prefs; with the stored notice
            // number set to 0, the notice counts as not yet seen.
            GSingleton<StorageNotice>.instance.currNoticeNo = 7;
            GSingleton<StorageNotice>.instance.currPatchNoteNo = 3;
            PJPlayerPrefs.SetInt(PJConst.NOTICE_NO, 0);

            GameObject lobby = new GameObject("LobbyMain");
            // The lobby gets parts 0 (with a LoadingImageChangerComponent), 1, 2, 10 and 11 (each
            // with a Camera) and 20; then part 0 gets 1_Part with a UISprite and 2_Part with a
            // UITexture.
            MakeParts(MakeParts(lobby, "0:LoadingImageChangerComponent 1 2 10:Camera 11:Camera 20")[0], "1:UISprite 2:UITexture");
            lobby.AddComponent<LobbyMain>();
            GameObject lobbyPanel = new GameObject("LobbyPanel");
            lobbyPanel.AddComponent<UIPanel>();
            lobbyPanel.AddComponent<AnimationController>();
            // The lobby prefab for tier 1, the player's tier, is the bare panel with a UIPanel and
            // an AnimationController.
            Resources.hostAssets["LobbyPrefab/" + TableLadderTier.GetLobbyResourcePrefab(1)] = lobbyPanel;
            // The deck's card stands in the lobby as its units.
            GameObject unit = new GameObject("Unit");
            unit.AddComponent<DirectingController>();
            unit.AddComponent<FennodexUnitController>();
            // Every unit linked to card table 11, the deck's only card, gets the same Unit object
            // under its resource name.
            foreach (int unitNo in TableCard.GetData(11).unitLinkList)
            {
                Resources.hostAssets["ingameunit/" + TableUnit.GetData(unitNo).resourceName] = unit;
            }
            // MakePart returns the component, so .gameObject is the Directing child that serves as
            // the prefab, not its unnamed parent.
            Resources.hostAssets["Directing/TileGainWealthUIDirectingObject"] = MakePart<GainWealthUIDirectingObject>(new GameObject(), "Directing").gameObject;
            ResourceLoader.ReleaseAllResource();

            GameObject views = new GameObject("ContentsUIRoot");
            GameObject mainView = MakeChild(views, "99_ContentsMainView");
            // An entry with two components, such as 500:MapInfoPage:UIPlayTween, puts both on one
            // part; a bare number makes an empty part.
            Dictionary<int, GameObject> parts = MakeParts(mainView, "1:UIButton 7 20:PlayTweenWhenEnable 51:UIButton 52 99 101:UILabel 102:UILabel "
                                                                  + "200 300 400 450 500:MapInfoPage:UIPlayTween 501:LeagueInfoPage 1000:UIButton 1003 2001:DailyRewardBuff 3000 9999");
            // The booster page under part 7; free pack buttons 10 to 12 each get a label 1 and a
            // plain part 2 below.
            Dictionary<int, GameObject> boosterPage = MakeParts(parts[7], "1 10:UIButton 11:UIButton 12:UIButton 13:UIButton 98:UIButton 99:UIButton");
            foreach (int freePack in new[] { 10, 11, 12 })
            {
                MakeParts(boosterPage[freePack], "1:UILabel 2");
            }
            // BoosterPackPage is added only after its parts exist, as are the other page
            // components.
            parts[7].AddComponent<BoosterPackPage>();
            // The battle page: its mode buttons, the info, and the ladder-change and close buttons on their own parts.
            Dictionary<int, GameObject> battlePage = MakeParts(parts[20], "1 21:UIButton 22:UIButton 23:UIButton 24:UIButton 25:UIButton 26:UIButton 31 32:UIButton 99:UIButton");
            foreach (int modeButton in new[] { 21, 22, 23, 24, 25, 26 })
            {
                // Each mode button gets a 30_Part button holding a 1_Part label.
                MakeParts(MakeParts(battlePage[modeButton], "30:UIButton")[30], "1:UILabel");
            }
            // Mode button 26 also carries the league buttons 31 and 32, and 31 gets a label.
            Dictionary<int, GameObject> leagueButton = MakeParts(battlePage[26], "31:UIButton 32:UIButton");
            MakeParts(leagueButton[31], "1:UILabel");
            MakeParts(battlePage[31], "1:UISprite 2:UILabel 3:TrophyUIComponent");
            MakeParts(parts[52], "1:UIButton 2:UIButton 99:UIButton");
            // Each of the seven buttons 0 to 6 under part 200 gets a NewMark child, as do the four
            // buttons under part 450 below.
            foreach (GameObject button in MakeParts(parts[200], "0:UIButton 1:UIButton 2:UIButton 3:UIButton 4:UIButton 5:UIButton 6:UIButton").Values)
            {
                MakeChild(button, "NewMark");
            }
            MakeParts(MakeParts(parts[300], "5:UIButton 6")[5], "1 2 3 4 5");
            MakeParts(MakeParts(parts[400], "1:UIPanel")[1], "2:UIButton 3 11:UIButton 12");
            foreach (GameObject button in MakeParts(parts[450], "1:UIButton 2:UIButton 3:UIButton 4:UIButton").Values)
            {
                MakeChild(button, "NewMark");
            }
            // Found by the name MakeParts gives it, 4_Part.
            MakeChild(parts[450].transform.Find("4_Part").gameObject, "TempNewSpecialMark");
            MakeParts(parts[500], "1:UIButton 2:UIButton 10:UILabel 11:TrophyUIComponent 12:UISprite 13:UITexture 20:UIGrid 21:UILabel 22:UILabel 30:UIButton 31:UIButton 90:UIButton 98:UIButton 99:UIButton");
            MakeParts(parts[501], "1:UIButton 2:UIButton 10:UILabel 11:TrophyUIComponent 13:UITexture 14:UITexture:UIButton 15:TrophyUIComponent 16:UIButton 30:UIButton 98:UIButton 99:UIButton");
            MakeParts(MakeParts(parts[2001], "1:UILabel 2:UILabel 3 10:UIButton")[3], "1:UISprite 2:UILabel");
            mainView.AddComponent<ContentsMainView>();
            views.AddComponent<ContentsUIRoot>();

            GameObject popups = new GameObject("PopupRoot");
            GameObject noticePopup = MakeChild(popups, "12_LobbyNoticePopup");
            // Two notes, 1 and 2, each with a button, a title label, and a scroll view holding a
            // Contents label.
            foreach (GameObject note in MakeParts(noticePopup, "1 2").Values)
            {
                Dictionary<int, GameObject> noteParts = MakeParts(note, "2:UIButton 3:UILabel 4:UIScrollView");
                MakePart<UILabel>(noteParts[4], "Contents");
            }
            LobbyNoticePopup notices = noticePopup.AddComponent<LobbyNoticePopup>();
            popups.AddComponent<PopupRoot>();

            // The first opening plays the last row, and the player then stands past it.
            ContentsUIBase.GetView(UIViewNo.kContentsMainView).OpenView();
            // The tutorial is already playing when OpenView returns, before any frame is stepped.
            Assert.True(MonoSingleton<TutorialProcessInfo>.instance.isPlayTutorial);
            StepUntil(() => MonoSingleton<TutorialProcessInfo>.instance.isPlayTutorial == false);
            Assert.Equal(3000, MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo);
            // No notice opens while the tutorial plays.
            Assert.False(notices.isOpen);

            // The next plays no tutorial and opens the notices.
            ContentsUIBase.GetView(UIViewNo.kContentsMainView).OpenView();
            Assert.False(MonoSingleton<TutorialProcessInfo>.instance.isPlayTutorial);
            StepUntil(() => notices.isOpen);
            // Any exception the views wrote to the error stream while being built and opened would
            // show up here.
            Assert.DoesNotContain("Exception:", log.ToString());
            // Only the second opening asked the server, and only once.
            Assert.Equal("notice_patchnote", server.requests.Single().Key);
            // In depth-first order the first label under the popup is note 1's 3_Part, where the
            // notice title goes.
            Assert.Equal("Season two", noticePopup.GetComponentsInChildren<UILabel>()[0].text);
            // The numbers are now stored as seen, and the third opening compares against them.
            Assert.Equal(7, PJPlayerPrefs.GetInt(PJConst.NOTICE_NO, 0));
            Assert.Equal(3, PJPlayerPrefs.GetInt(PJConst.PATCH_NO, 0));

            // The one after finds the numbers seen and opens no notice.
            notices.ClosePopup();
            // Reopened after closing the popup; the request list still holds the one request.
            ContentsUIBase.GetView(UIViewNo.kContentsMainView).OpenView();
            Assert.False(notices.isOpen);
            Assert.Single(server.requests);
            Console.SetError(error);
        }
    }

    // Numbered parts under the parent, written "no:Component:Component" (a number alone is a plain part).
    private static Dictionary<int, GameObject> MakeParts(GameObject parent, string parts)
    {
        Dictionary<int, GameObject> made = new Dictionary<int, GameObject>();
        // Each space-separated entry is split on colons: "500:MapInfoPage:UIPlayTween" gives the
        // child 500_Part with MapInfoPage and UIPlayTween, stored under 500, and "7" gives a bare
        // 7_Part.
        foreach (string[] part in parts.Split(' ').Select(part => part.Split(':')))
        {
            GameObject child = MakeChild(parent, part[0] + "_Part");
            foreach (string component in part.Skip(1))
            {
                // The type is looked up by its simple name in every loaded assembly, taking the
                // first assembly that holds one; First throws when none does, so a misspelt name
                // fails the test at set-up.
                child.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetTypes().FirstOrDefault(type => type.Name == component))
                                                                           .First(type => type != null));
            }
            // int.Parse throws on an entry that does not start with a number; a repeated number
            // makes a second child and the dictionary keeps the later one.
            made[int.Parse(part[0])] = child;
        }
        return made;
    }
}
