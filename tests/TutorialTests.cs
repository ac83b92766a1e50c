using System;
using System.IO;
using System.Threading;
using FENNODEX;
using QUADABEX;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static LobbyScene;

/// <summary>
/// The tutorial as the shipped tutorial tables lay it out: the StartUp scene's choice of the next
/// scene, and a tutorial battle started from the SingleInGame scene. The game servers are a local
/// listener (NetworkTests.LocalHttpServer).
/// </summary>
[Collection("Tables")]
public class TutorialTests : IDisposable
{
    private const ulong UserNo = 7;

    private readonly PJConfigHandler.ConfigData _settings = GSingleton<PJConfigHandler>.instance.configData;
    private readonly int[] _savedSettings;
    private readonly string _savedIP;
    private readonly LocalizingNations _savedLanguage = StringTableLoader.instance.localizing;

    static TutorialTests()
    {
        // A clean PlayerPrefs when this class is the first to read Application.persistentDataPath.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")))
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "tutorialtests-" + Guid.NewGuid().ToString("N")));
        }
    }

    public TutorialTests()
    {
        PlayerLoop.Reset();
        _savedSettings = new int[] { _settings.devMode, _settings.loginServerPort, _settings.gameServerPort };
        _savedIP = _settings.manualIP;
    }

    public void Dispose()
    {
        PlayerLoop.Reset();
        _settings.devMode = _savedSettings[0];
        _settings.loginServerPort = _savedSettings[1];
        _settings.gameServerPort = _savedSettings[2];
        _settings.manualIP = _savedIP;
        StringTableLoader.instance.ChangeLocalizeNation(_savedLanguage);
        GSingleton<StorageUser>.instance.userNo = 0;
    }

    private void PointServersAt(int port)
    {
        _settings.devMode = (int)PJConfigHandler.DEV_MODE.MANUAL;
        _settings.manualIP = "127.0.0.1";
        _settings.loginServerPort = port;
        _settings.gameServerPort = port;
    }

    /// <summary>
    /// The my-info reply of a user with five cards in the deck, at the given tutorial row.
    /// </summary>
    private static string MyInfo(int completedTutorial)
    {
        string cards = string.Empty;
        string deck = string.Empty;
        for (int no = 1; no <= 5; ++no)
        {
            cards += (no > 1 ? "," : "") + "{\"no\":" + no + ",\"tableNo\":" + (10 + no) + ",\"level\":1,\"quantity\":1}";
            deck += (no > 1 ? "," : "") + "{\"cardNo\":" + no + "}";
        }

        return "{\"userNo\":" + UserNo + ",\"nick\":\"new\",\"level\":1,\"tier\":1,\"completedTutorial\":" + completedTutorial
            + ",\"cards\":[" + cards + "],\"selectedDeckIdx\":0,\"decks\":[{\"idx\":0,\"cards\":[" + deck + "]}],\"emoticons\":[],\"packs\":[],"
            + "\"adsPacks\":[],\"freeHugePacks\":[],\"freePacks\":[],\"tilePacks\":[],\"wealth\":[],\"costumes\":[],\"items\":[],\"quests\":[]}";
    }

    private static int SectionStart(TutorialSkipType section)
    {
        return TableCustomDataManager.GetTableCustomData<TableCustomDataManager.TutorialSectionTableNoData>(TableCustomDataManager.TableCustomDataType.kTutorialSectionTableNoData)
            .GetTutorialStartTableNo(section);
    }

    /// <summary>
    /// The StartUp scene with its view's parts, against a server whose bundle list is empty and
    /// whose my-info gives the user's tutorial row: a new user goes to the tutorial battle, one at
    /// the SkipBattleTutorial row to the lobby (the intro story already seen).
    /// </summary>
    [Theory]
    [InlineData(false, SceneList.SingleInGame, BattleModeType.TutorialBattle)]
    [InlineData(true, SceneList.Lobby, BattleModeType.NONE)]
    public void StartUpSendsAUserToTheTutorialBattleUntilItIsPassed(bool passedBattleTutorial, SceneList expectedScene, BattleModeType expectedMode)
    {
        int completed = passedBattleTutorial ? SectionStart(TutorialSkipType.SkipBattleTutorial) : 0;
        string bundleList = null;
        Action<int> hostSceneLoad = SceneManager.onSceneLoad;
        bool isSceneChanging = false;
        using (NetworkTests.LocalHttpServer server = new NetworkTests.LocalHttpServer(path => path == "version/bundle" ? "{\"url\":\"" + bundleList + "\"}" : path == "bundles" ? "" : MyInfo(completed)))
        {
            bundleList = "http://127.0.0.1:" + server.port + "/bundles";
            PointServersAt(server.port);
            PJPlayerPrefs.SetBool(UserNo + "_SYNOPSIS", true);
            GSingleton<StorageBattle>.instance.SetBattleModeType(BattleModeType.NONE);

            GameObject root = new GameObject("StartUpUIRoot");
            GameObject view = MakeChild(root, "0_StartUpView");
            GameObject loadingImage = MakeChild(view, "0_LoadingImage");
            loadingImage.AddComponent<UIPanel>();
            MakeChild(loadingImage, "1_Background").AddComponent<UISprite>();
            MakeChild(loadingImage, "2_Texture").AddComponent<UITexture>();
            loadingImage.AddComponent<LoadingImageChangerComponent>();
            MakeChild(view, "1_WaitCheck");
            GameObject downloadAllow = MakeChild(view, "2_DownloadAllow");
            MakeChild(downloadAllow, "1_Size").AddComponent<UILabel>();
            GameObject allowButtons = MakeChild(downloadAllow, "100_Buttons");
            MakeChild(allowButtons, "1_Ok").AddComponent<UIButton>();
            MakeChild(allowButtons, "2_Cancel").AddComponent<UIButton>();
            GameObject downloadProgress = MakeChild(view, "10_DownloadProgress");
            MakeChild(downloadProgress, "1_Slider").AddComponent<UISlider>();
            MakeChild(downloadProgress, "2_Label").AddComponent<UILabel>();
            MakeChild(downloadProgress, "3_Alert");
            GameObject tutorialSkip = MakeChild(view, "100_TutorialSkip");
            MakeChild(tutorialSkip, "1_Proceed").AddComponent<UIButton>();
            MakeChild(tutorialSkip, "2_Skip").AddComponent<UIButton>();
            MakeChild(tutorialSkip, "10_Input").AddComponent<UIInput>();
            view.AddComponent<StartUpView>();
            root.AddComponent<StartUpUIRoot>();

            SceneManager.onSceneLoad = buildIndex => isSceneChanging = true;
            try
            {
                StepUntil(() => isSceneChanging);
            }
            finally
            {
                SceneManager.onSceneLoad = hostSceneLoad;
            }
        }

        Assert.Equal(expectedScene, SceneChanger.nextScene);
        Assert.Equal(expectedMode, GSingleton<StorageBattle>.instance.battleMode);
    }

    /// <summary>
    /// A user at the lobby's battle step starts a tutorial battle from the SingleInGame scene, as
    /// it holds the parts the field root reads: the UI root's hand and progress root, and the map
    /// and tile prefabs' parts. The units' own prefabs are not here, so drawing a unit fails; the
    /// battle goes on without it. The battle plays its tutorial steps, and the destroyed enemy
    /// camp ends it with the tutorial battle result request.
    /// </summary>
    [Fact]
    public void TutorialBattlePlaysItsStepsAndSendsItsResult()
    {
        using (NetworkTests.LocalHttpServer server = new NetworkTests.LocalHttpServer(path => "{\"shopItemNo\":3,\"tilePoint\":2,\"gold\":10}"))
        {
            PointServersAt(server.port);
            GSingleton<StorageUser>.instance.SetUserData(HTTPResponse.Parse(MyInfo(0)));
            MonoSingleton<TutorialProcessInfo>.instance.SetTutorialCompleteTableNo((int)TutorialProcessInfo.TutorialProcessTableNum.BattleModeSelect);
            GSingleton<StorageBattle>.instance.SetBattleModeType(BattleModeType.TutorialBattle);

            new GameObject("Main Camera").AddComponent<Camera>();
            GameObject uiRoot = new GameObject("UI Root");
            MakeChild(MakeChild(uiRoot, "1_InGameUIRoot"), (int)UIInGameViewNo.kUserHands + "_UserHand").AddComponent<InGameUIUserHand>();
            MakeChild(uiRoot, "2_ProgressRoot").AddComponent<UIPanel>();
            TableStageData stage = TableStage.GetData((int)LadderTier.Prologue);
            GameObject map = Resources.Load<GameObject>("InGameBG/" + stage.mapResourceName);
            if (map.transform.childCount == 0)
            {
                MakeChild(map, "0_Background");
                GameObject tileParent = MakeChild(map, "1_TileParent");
                GameObject buildingTileParent = MakeChild(map, "11_BuildingTileParent");
                for (LineType line = LineType.Top; line < LineType.Count; ++line)
                {
                    MakeChild(tileParent, (int)line + "_" + line);
                    MakeChild(buildingTileParent, (int)line + "_" + line);
                }
                MakeChild(map, "2_ObjParent");
                MakeChild(map, "20_Land").AddComponent<Animator>();
                MakeChild(MakeChild(map, "99_CameraParent"), "Camera").AddComponent<Camera>().gameObject.AddComponent<Animator>();
                foreach (string tileName in new string[] { "_upper_0", "_upper_1", "_lower_0", "_lower_1" })
                {
                    GameObject tile = Resources.Load<GameObject>("InGameTile/" + stage.mapLineResourceName + tileName);
                    tile.AddComponent<InGameTile>();
                    tile.AddComponent<BoxCollider>();
                }
            }
            new GameObject("SingleBattleFieldRoot").AddComponent<SingleBattleFieldRoot>();

            SingleBattleManager manager = (SingleBattleManager)BattleController.instance.battleManager;
            int gainShopItemNo = 0;
            manager.gameResultCallBack = (result, endTime, ladderPoint, shopItemNo, tilePoint, gold, battleMode) => gainShopItemNo = shopItemNo;

            // The second battle's steps run from row 650 to the next section's first row.
            StepUntil(() => MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo == SectionStart(TutorialSkipType.Section7));
            Assert.False(MonoSingleton<TutorialProcessInfo>.instance.isPlayTutorial);
            Assert.Equal(BattleModeType.TutorialBattle, GSingleton<StorageBattle>.instance.battleMode);

            foreach (InGameSummonDataBase unit in manager.fieldUnitList.Values)
            {
                if (unit.summonType == UnitSummonType.Camp && unit.isAlly == false)
                {
                    ((InGameObjDataBase)unit).ForceDead();
                }
            }
            StepUntil(() => gainShopItemNo != 0);

            Assert.Equal(3, gainShopItemNo);
            Assert.Contains(server.requests, request => request.Key == "tutorial/battle/result" && request.Value.Contains("\"resultType\":" + (int)GameResult.Win));
        }
    }
}
