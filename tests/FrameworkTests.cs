/*
 * Checks the UI framework and the stored settings with hand-built object trees. Children are named
 * "<number>_<name>" as in the prefabs, and the root component (PopupRoot, ContentsUIRoot) is added
 * only after its parts exist. The tests then act through button OnClick calls, the BackButton
 * singleton and PlayerLoop frames, and read the results from static state such as
 * PopupBase.current and ContentsUIBase.currentView. The prefs tests write through PJPlayerPrefs or
 * EncryptedPlayerPrefs, then call PlayerPrefs.Reload, so a value must survive the reload and not
 * only a cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using Xunit;

// The engine stand-in (player loop, objects, resources, PlayerPrefs) is one per process, so the
// test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The framework under the game's screens: popups and views with the back button, a list entry,
/// the prefs and the shipped settings.
/// </summary>
[Collection("Tables")]
public class FrameworkTests
{
    /// <summary>
    /// Runs once, before the class is first used. An existing PERSISTENT_DATA_PATH is kept;
    /// otherwise a new folder name under the temp directory is used, "frameworktests-" followed by
    /// the Guid's 32 hex digits.
    /// </summary>
    static FrameworkTests()
    {
        // A clean PlayerPrefs when this class is the first to read Application.persistentDataPath.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")))
        {
            string path = Path.Combine(Path.GetTempPath(), "frameworktests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", path);
        }
    }

    public FrameworkTests()
    {
        // Each test gets its own instance, so the player loop is reset before every test in this
        // class.
        PlayerLoop.Reset();
    }

    /// <summary>
    /// The false argument to SetParent is Unity's worldPositionStays, so the child keeps its local
    /// position, rotation and scale.
    /// </summary>
    private static GameObject MakeChild(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    // A UIMultiPurposePopup as its prefab holds it: part 1 the multi-purpose object with a label,
    // part 98 the OK button.
    private static UIButton MakeMultiPurposePopup(GameObject popupRoot, string name, out UILabel label)
    {
        GameObject popupObject = MakeChild(popupRoot, name);
        // The label sits two levels below the popup, at 1_Contents/Text, under the
        // UIMultiPurposeObject, where SetTexts is expected to write.
        label = MakeChild(MakeChild(popupObject, "1_Contents").AddComponent<UIMultiPurposeObject>().gameObject, "Text").AddComponent<UILabel>();
        UIButton okButton = MakeChild(popupObject, "98_OkButton").AddComponent<UIButton>();
        // The popup component is attached after its contents and OK button, so both children
        // already exist when it is added.
        popupObject.AddComponent<UIMultiPurposePopup>();
        return okButton;
    }

    [Fact]
    public void BackButtonClosesTheTopPopupFirstAndEachCloseRunsItsAfterFunc()
    {
        GameObject popupRoot = new GameObject("PopupRoot");
        UILabel buyLabel;
        UIButton buyOkButton = MakeMultiPurposePopup(popupRoot, "96_BuyPopup", out buyLabel);
        UILabel kingdomLabel;
        MakeMultiPurposePopup(popupRoot, "196_KingdomBuyPopup", out kingdomLabel);
        // PopupRoot is added after both popup objects are built, so both are present under it when
        // it is attached.
        popupRoot.AddComponent<PopupRoot>();
        List<string> order = new List<string>();

        UIMultiPurposePopup buyPopup = PopupBase.GetPopup<UIMultiPurposePopup>(UIPopupNo.kBuyPopup);
        // Popups found under the root start inactive until one of the Open calls.
        Assert.False(buyPopup.gameObject.activeSelf);
        buyPopup.OpenDefaultPopup();
        buyPopup.SetTexts("Buy the pack?");
        buyPopup.SetOkButtonAction(() => order.Add("ok"));
        buyPopup.SetCloseAfterFunc(() => order.Add("buy closed"));
        buyPopup.SetUI();
        Assert.Equal("Buy the pack?", buyLabel.text);
        // Clicking OK runs the OK action and records "ok", but the popup stays open:
        // buyPopup.isOpen is still true below.
        buyOkButton.OnClick();

        UIMultiPurposePopup kingdomBuyPopup = PopupBase.GetPopup<UIMultiPurposePopup>(UIPopupNo.kKingdomBuyPopup);
        // A separate popup opens on top of the buy popup instead of replacing it, so it becomes
        // current while the buy popup stays open.
        kingdomBuyPopup.OpenSeparatePopup();
        kingdomBuyPopup.SetCloseAfterFunc(() => order.Add("kingdom buy closed"));
        Assert.Same(kingdomBuyPopup, PopupBase.current);
        Assert.True(buyPopup.isOpen);

        // The first back press closes only the top popup and runs its close-after function;
        // current falls back to the buy popup, and the second press closes that one.
        MonoSingleton<BackButton>.instance.RunBackButton();
        Assert.Same(buyPopup, PopupBase.current);
        MonoSingleton<BackButton>.instance.RunBackButton();

        Assert.Equal(new[] { "ok", "kingdom buy closed", "buy closed" }, order);
        Assert.False(buyPopup.isOpen);
        Assert.False(buyPopup.gameObject.activeSelf);
        Assert.False(kingdomBuyPopup.gameObject.activeSelf);
    }

    [Fact]
    public void ADefaultPopupTakesThePlaceOfTheOpenOneAndALockedBackButtonDoesNothing()
    {
        GameObject popupRoot = new GameObject("PopupRoot");
        UILabel label;
        MakeMultiPurposePopup(popupRoot, "96_BuyPopup", out label);
        MakeMultiPurposePopup(popupRoot, "196_KingdomBuyPopup", out label);
        popupRoot.AddComponent<PopupRoot>();
        List<string> order = new List<string>();

        UIMultiPurposePopup buyPopup = PopupBase.GetPopup<UIMultiPurposePopup>(UIPopupNo.kBuyPopup);
        buyPopup.OpenDefaultPopup();
        buyPopup.SetCloseAfterFunc(() => order.Add("buy closed"));
        UIMultiPurposePopup kingdomBuyPopup = PopupBase.GetPopup<UIMultiPurposePopup>(UIPopupNo.kKingdomBuyPopup);
        // Opened this way, the kingdom popup closes the open buy popup at once, and the buy
        // popup's close-after function has run before any back press.
        kingdomBuyPopup.OpenPopup(false, true, false);
        Assert.Equal(new[] { "buy closed" }, order);

        MonoSingleton<BackButton>.instance.SetLock(true);
        // While the back button is locked, a press changes nothing; after unlocking, the same
        // press closes the popup.
        MonoSingleton<BackButton>.instance.RunBackButton();
        Assert.True(kingdomBuyPopup.isOpen);

        MonoSingleton<BackButton>.instance.SetLock(false);
        MonoSingleton<BackButton>.instance.RunBackButton();
        Assert.False(kingdomBuyPopup.isOpen);
    }

    // A ListViewerBase view: part 999 holds its scroll view and panel.
    private static ListViewerBase MakeListView(GameObject viewRoot, string name)
    {
        GameObject viewObject = MakeChild(viewRoot, name);
        // The list parts carry both UIPanel and UIScrollView on the 999_List child, which
        // ListViewerBase is added over afterwards.
        GameObject listObject = MakeChild(viewObject, "999_List");
        listObject.AddComponent<UIPanel>();
        listObject.AddComponent<UIScrollView>();
        return viewObject.AddComponent<ListViewerBase>();
    }

    [Fact]
    public void TheRootOpensTheMainViewAndBackReturnsToIt()
    {
        GameObject viewRoot = new GameObject("Views");
        ListViewerBase mainView = MakeListView(viewRoot, "99_ContentsMainView");
        ListViewerBase recordView = MakeListView(viewRoot, "81_RecordRoomView");
        viewRoot.AddComponent<ContentsUIRoot>();
        // The main view is not shown when the root is attached; one player-loop frame is needed
        // before it becomes current and active.
        Assert.False(mainView.gameObject.activeSelf);

        PlayerLoop.Step();
        Assert.Same(mainView, ContentsUIBase.currentView);
        Assert.Equal(UIViewNo.kContentsMainView, ContentsUIBase.currentView.viewNo);

        // Opening another view hides the current one; the back button then shows the main view
        // again and hides the record view.
        ContentsUIBase.GetView(UIViewNo.kRecordRoomView).OpenView();
        Assert.Same(recordView, ContentsUIBase.currentView);
        Assert.False(mainView.gameObject.activeSelf);

        MonoSingleton<BackButton>.instance.RunBackButton();
        Assert.Same(mainView, ContentsUIBase.currentView);
        Assert.True(mainView.gameObject.activeSelf);
        Assert.False(recordView.gameObject.activeSelf);

        // The first view stays.
        MonoSingleton<BackButton>.instance.RunBackButton();
        Assert.Same(mainView, ContentsUIBase.currentView);
    }

    [Fact]
    public void TheLogoRootStartsItsMusicFadingIn()
    {
        // A logo root on a bare object is enough: after one frame the BGM controller plays
        // game_start_bgm once, not looping, at a volume below 1.
        new GameObject("Logo").AddComponent<LogoUIRoot>();

        PlayerLoop.Step();
        BGMController bgmController = MonoSingleton<BGMController>.instance;
        AudioSource audioSource = bgmController.GetComponent<AudioSource>();
        Assert.Equal("game_start_bgm", bgmController.currentPlayingBGM);
        Assert.True(audioSource.isPlaying);
        Assert.False(audioSource.loop);
        Assert.True(audioSource.volume < 1f);

        // Within 45 more frames the fade has reached exactly full volume.
        PlayerLoop.Run(45);
        Assert.Equal(1f, audioSource.volume);
    }

    [Fact]
    public void ACutsceneBlocksInputBrieflyAtEachCutAndPlaysTheCutsMusic()
    {
        GameObject blocker = new GameObject("GlobalUIEventBlocker");
        GameObject cover = MakeChild(blocker, "0_Cover");
        blocker.AddComponent<GlobalUIEventBlocker>();
        // The blocker's 0_Cover child starts inactive; SetData on the cutscene turns it on at
        // once.
        Assert.False(cover.activeSelf);

        GameObject cutscene = new GameObject("Cutscene");
        MakeChild(cutscene, "Animator").AddComponent<Animator>();
        SynopsisControlComponent control = cutscene.AddComponent<SynopsisControlComponent>();
        // Two cuts of 1 s each; only the first names a BGM, and the second's empty name is read as
        // no music to play.
        control._cutDataList.Add(new SynopsisControlComponent.CutData { waitTime = 1f, bgmSoundName = "synopsis_bgm" });
        control._cutDataList.Add(new SynopsisControlComponent.CutData { waitTime = 1f, bgmSoundName = string.Empty });
        bool isEnd = false;
        control.SetData("intro", 1, () => isEnd = true);

        Assert.True(cover.activeSelf);
        Assert.Equal("synopsis_bgm", MonoSingleton<BGMController>.instance.currentPlayingBGM);

        // Fifteen frames in, the cover is off again while the cutscene is still running, so input
        // is blocked only briefly at the start of a cut.
        PlayerLoop.Run(15);
        Assert.False(cover.activeSelf);
        Assert.False(isEnd);

        // Sixty more frames are enough for both 1 s cuts to finish and the end callback to run.
        PlayerLoop.Run(60);
        Assert.True(isEnd);
    }

    [Fact]
    public void ASimpleInfoClickMakesItCurrentAndRunsTheListFunction()
    {
        GameObject infoObject = new GameObject("EndedSeason");
        UIButton button = infoObject.AddComponent<UIButton>();
        EndedSeasonSimpleInfo info = infoObject.AddComponent<EndedSeasonSimpleInfo>();
        EndedSeasonSimpleData data = new EndedSeasonSimpleData();
        int clickCount = 0;

        info.SetSimpleInfo(data);
        info.SetSimpleInfoFuncUnit(() => clickCount++);
        // The click reaches EndedSeasonSimpleInfo through the UIButton on the same object; it
        // counts one call and sets the static current.
        button.OnClick();

        Assert.Equal(1, clickCount);
        Assert.Same(info, EndedSeasonSimpleInfo.current);
        // The data passed to SetSimpleInfo is held as the same object in both
        // _endedSeasonSimpleData and infoData.
        Assert.Same(data, info._endedSeasonSimpleData);
        Assert.Same(data, info.infoData);
    }

    [Fact]
    public void APJPlayerPrefsListSurvivesAReloadOfPlayerPrefs()
    {
        // Lists are kept per key prefix: "7" plus RECORD_DATA_LIST is written here, and "8" plus
        // the same constant, never written, reads as an empty list.
        string key = "7" + PJConst.RECORD_DATA_LIST;
        PJPlayerPrefs.SetList(key, new List<string> { "record_1", "record_2" });
        PJPlayerPrefs.AddList(key, "record_3");
        // Adding "record_1" again leaves the list at three entries in first-added order, so
        // AddList skips a value already present.
        PJPlayerPrefs.AddList(key, "record_1");

        PlayerPrefs.Reload();

        Assert.Equal(new[] { "record_1", "record_2", "record_3" }, PJPlayerPrefs.GetList(key));
        Assert.Empty(PJPlayerPrefs.GetList("8" + PJConst.RECORD_DATA_LIST));
    }

    [Fact]
    public void EncryptedPlayerPrefsKeepValuesAcrossAReloadWithoutPlainText()
    {
        EncryptedPlayerPrefs.SetString(PJConst.LOGIN_PLATFORM_KEY, "Guest");
        EncryptedPlayerPrefs.SetInt("DevMode", (int)PJConfigHandler.DEV_MODE.QA);
        EncryptedPlayerPrefs.SetFloat("BGM_SOUND", 0.25f);

        PlayerPrefs.Reload();

        // The raw PlayerPrefs string under the same key is not "Guest", so the stored form differs
        // from the value that EncryptedPlayerPrefs gives back.
        Assert.NotEqual("Guest", PlayerPrefs.GetString(PJConst.LOGIN_PLATFORM_KEY));
        Assert.Equal("Guest", EncryptedPlayerPrefs.GetString(PJConst.LOGIN_PLATFORM_KEY));
        Assert.Equal((int)PJConfigHandler.DEV_MODE.QA, EncryptedPlayerPrefs.GetInt("DevMode", 0));
        Assert.Equal(0.25f, EncryptedPlayerPrefs.GetFloat("BGM_SOUND", 1f));
        // A key never written returns the default passed in, here 5.
        Assert.Equal(5, EncryptedPlayerPrefs.GetInt("NoSuchKey", 5));
    }

    [Fact]
    public void TheShippedSettingsPointEveryServerAtThisMachine()
    {
        PJConfigHandler config = GSingleton<PJConfigHandler>.instance;

        // The settings shipped with the program must be in debug mode, with the login, game and
        // billing servers all on the loopback address.
        Assert.True(config.IsDebug());
        Assert.StartsWith("http://127.0.0.1:", config.loginServerURL);
        Assert.StartsWith("http://127.0.0.1:", config.gameServerURL);
        Assert.StartsWith("http://127.0.0.1:", config.billingServerURL);
    }
}
