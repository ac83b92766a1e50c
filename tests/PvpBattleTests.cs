/*
 * Runs the client's ladder battle against a loopback TCP server that this class plays by hand.
 * Every packet is a 10-byte header carrying type and body size, followed by the body. A background
 * Serve loop answers pings itself and queues every other request. The test thread steps frames
 * through Expect until the client sends the request it waits for, then answers with Reply. The
 * constructor must start the listener and Serve before the test connects, and Reply works only
 * once Serve has accepted the client.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using FENNODEX;
using IxviLio;
using Protocol;
using QUADABEX;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static LobbyScene;

/// <summary>
/// A ladder battle against a PvP server on 127.0.0.1, through PVPNetHandler_Clone and
/// MultiBattleManager as the MultiInGame field root joins them: the join reply's two players set up
/// the battle, the clock starts on GameStart, a summon plays at the server's spawn time, the
/// GameResult ends it and the replay is saved; the record room's load of that file plays it back
/// after the change to the ReplayInGame scene.
/// </summary>
[Collection("Tables")]
public class PvpBattleTests : IDisposable
{
    /// <summary>
    /// MyUserNo is also set as StorageUser's userNo, so the client finds itself by number in the
    /// join reply's Users list.
    /// </summary>
    private const ulong MyUserNo = 18001;
    private const ulong EnemyUserNo = 18002;
    /// <summary>
    /// Player numbers these eight cards CardNo 1 to 8, table numbers 11 to 15 with 11, 12 and 13
    /// repeated.
    /// </summary>
    private static readonly int[] Deck = { 11, 12, 13, 14, 15, 11, 12, 13 };

    static PvpBattleTests()
    {
        // A clean PlayerPrefs when this class is the first to read Application.persistentDataPath.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")))
        {
            // The "N" GUID gives a fresh folder on each run, so PlayerPrefs left by earlier runs
            // are not read.
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "pvptests-" + Guid.NewGuid().ToString("N")));
        }
    }

    /// <summary>
    /// Port 0 lets the OS pick a free port; the test reads it back from LocalEndpoint when it
    /// starts the game.
    /// </summary>
    private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
    /// <summary>
    /// Hands requests from Serve's thread to the test thread.
    /// </summary>
    private readonly BlockingCollection<KeyValuePair<PacketType, Request>> _requests = new BlockingCollection<KeyValuePair<PacketType, Request>>();
    /// <summary>
    /// Set on Serve's thread after the accept and read by Reply and Dispose.
    /// </summary>
    private TcpClient _connection;

    public PvpBattleTests()
    {
        PlayerLoop.Reset();
        _listener.Start();
        // Runs in the background so the blocking accept does not hold up the constructor.
        Task.Run(Serve);
    }

    public void Dispose()
    {
        // Disconnecting and closing the sockets makes Serve's blocking read or accept throw, which
        // ends its loop through the empty catch.
        PVPNetHandler_Clone.instance.DisconnectServer();
        _connection?.Close();
        _listener.Stop();
        PlayerLoop.Reset();
    }

    #region The PvP server's side
    /// <summary>
    /// NetworkStream.Read may return fewer bytes than asked, so the loop reads until size bytes
    /// arrive; 0 means the peer closed.
    /// </summary>
    private static byte[] ReadExactly(NetworkStream stream, int size)
    {
        byte[] buffer = new byte[size];
        for (int read = 0; read < size;)
        {
            int count = stream.Read(buffer, read, size - read);
            if (count <= 0)
            {
                throw new IOException("closed");
            }
            read += count;
        }

        return buffer;
    }

    // Answers the pings; every other request waits for the test.
    private void Serve()
    {
        // Any exception, including the closed socket at Dispose, silently ends this thread.
        try
        {
            _connection = _listener.AcceptTcpClient();
            NetworkStream stream = _connection.GetStream();
            while (true)
            {
                // The header's Size gives the body length to read next.
                PacketHeader header = PacketHeader.Deserialize(ReadExactly(stream, 10));
                Request request = Request.Deserialize(ReadExactly(stream, header.Size));
                if (header.Type == PacketType.Ping)
                {
                    // The ping reply echoes the request's HandShake with the server's current time
                    // in Unix milliseconds.
                    Reply(header.Type, new Response { Time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), Ping = new Response.PingRes { HandShake = request.Ping.HandShake } });
                    continue;
                }
                _requests.Add(new KeyValuePair<PacketType, Request>(header.Type, request));
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Serve's ping replies and the test's replies write from two threads, so the lock keeps each
    /// header right before its own body.
    /// </summary>
    private void Reply(PacketType packetType, Response response)
    {
        byte[] body = Response.SerializeToBytes(response);
        byte[] header = PacketHeader.SerializeToBytes(new PacketHeader { Type = packetType, Size = body.Length });
        lock (_listener)
        {
            _connection.GetStream().Write(header.Concat(body).ToArray());
        }
    }

    // Plays frames until the client sends a request of this type (others, such as destroys, pass).
    private Request Expect(PacketType packetType)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(10);
        KeyValuePair<PacketType, Request> request;
        while (DateTime.UtcNow < end)
        {
            // Each pass steps one frame so the client can send. It then drains the queue with 5 ms
            // waits. Requests of other types are dropped, not kept for a later Expect.
            PlayerLoop.Step();
            while (_requests.TryTake(out request, 5))
            {
                if (request.Key == packetType)
                {
                    return request.Value;
                }
            }
        }

        throw new TimeoutException(packetType + " not sent");
    }

    private static List<Line> Lines()
    {
        return Enumerable.Range(0, 3).Select(i => new Line { LineIdx = i, TileIdxs = new List<int>() }).ToList();
    }

    // The stage's camp and guardians; the battle takes them in falling UnitSeq order, top line first.
    private static List<Unit> Camps(ulong lastSeq)
    {
        // Each camp's UnitSeq counts down from lastSeq: with the three placement cards, Camps(3)
        // gives 3, 2, 1 and Camps(6) gives 6, 5, 4, so ally and enemy sequences do not clash.
        List<Unit> camps = new List<Unit>();
        foreach (int cardTableNo in TableStage.GetPlacementUnitList((int)LadderTier.Prologue))
        {
            TableCardData card = TableCard.GetData(cardTableNo);
            // Uses the card's first unit link and first stat link, as the summoned unit below
            // does.
            camps.Add(new Unit { UnitSeq = lastSeq - (ulong)camps.Count, TableNo = card.unitLinkList[0], Level = 1, SummonType = (int)card.unitSummonType, UnitLinkStat = card.unitLinkStatList[0] });
        }

        return camps;
    }

    private static Protocol.User Player(ulong userNo, TeamDirection team)
    {
        return new Protocol.User
        {
            UserNo = userNo, Nick = "p" + userNo, Level = 1, Tier = (int)LadderTier.Prologue, Team = team, UserType = UserType.PLAYER,
            Cards = Deck.Select((tableNo, i) => new Protocol.Card { CardNo = (ulong)(i + 1), TableNo = tableNo, Level = 1, Qty = 1 }).ToList(),
            PlacementUnits = Camps(3),
        };
    }
    #endregion

    private static void LoadingComplete(BattleManagerBase manager)
    {
        // No view exists, so the loading callbacks do nothing.
        manager.LoadingComplete((unit, resourceName, offset, isRandPosY) => { }, (isAlly, spawnType, summonType, line, tileNo) => { },
            (line, scoreTiles, fixedTiles) => { }, (line, tileNo, direction) => { }, (line, tileNo, direction) => { }, null);
        // Reads the stage that InitStage set, so InitStage must come before this call.
        TableStageData stage = GSingleton<StageManager>.instance.curStageData;
        manager.SetBattleMana(stage.increaseMana, stage.burningIncreaseMana);
    }

    [Fact]
    public void LadderBattleRunsOnTheServersRepliesAndItsSavedReplayPlaysBack()
    {
        GSingleton<StorageUser>.instance.userNo = MyUserNo;
        StorageBattle.instance.SetBattleModeType(BattleModeType.Ladder);
        Response joined = null;
        // The callback receives the join reply; joined stays null until the client handles the
        // Matching response.
        PVPNetHandler_Clone.instance.StartInGame(new ServerInfo { serverHost = "127.0.0.1", serverPort = ((IPEndPoint)_listener.LocalEndpoint).Port }, "battle18", res => joined = res);

        Assert.Equal("battle18", Expect(PacketType.Matching).Matching.BattleToken);
        Reply(PacketType.Matching, new Response { Matching = new Response.MatchingRes { Status = GameStatus.SUCCEED, RoomNo = 5, LadderTier = (int)LadderTier.Prologue,
            Users = new List<Protocol.User> { Player(EnemyUserNo, TeamDirection.TEAM_RIGHT), Player(MyUserNo, TeamDirection.TEAM_LEFT) } } });
        StepUntil(() => joined != null);
        Assert.Equal(TeamDirection.TEAM_LEFT, StorageBattle.instance.alliesTeamDirection);
        Assert.Equal(EnemyUserNo, StorageBattle.instance.GetEnemiesList()[0].userNo);

        // The MultiInGame field root's steps, its view left out.
        GSingleton<StageManager>.instance.InitStage((int)StorageBattle.instance.ladderTier);
        BattleController.instance.SetBattleManager(PlayMode.MULTI);
        MultiBattleManager manager = Assert.IsType<MultiBattleManager>(BattleController.instance.battleManager);
        GameResult result = GameResult.NONE;
        manager.gameResultCallBack = (gameResult, endTime, ladderPoint, shopItemNo, tilePoint, gold, battleMode) => result = gameResult;
        LoadingComplete(manager);

        Expect(PacketType.GameStart);
        long startTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        // StartTime is now, so the battle clock starts from zero; ally camps get sequences 3 to 1
        // and enemy camps 6 to 4.
        Reply(PacketType.GameStart, new Response { Seq = 1, GameStart = new Response.GameStartRes { Status = GameStatus.SUCCEED, StartTime = startTime, Mana = 10, Team = TeamDirection.TEAM_LEFT,
            AlliesLines = Lines(), AlliesFixedLines = Lines(), EnemiesLines = Lines(), EnemiesFixedLines = Lines(), AlliesUnits = Camps(3), EnemiesUnits = Camps(6) } });
        // A Playing timer with ticks above zero shows the clock runs from the server's StartTime.
        StepUntil(() => manager.battleTimer.timerState == BattleTimer.TimerState.Playing && manager.battleTimer.playTimeTicks > 0);

        manager.selectedCardData = StorageBattle.instance.GetMyUserData().inGameUserData.inGameDeckData.GetCardBySlotInOrderDeck(0);
        TableCardData summoned = manager.selectedCardData.cardTableData;
        // Returns true once the request is sent; the unit appears only when the server's reply
        // below is handled.
        Assert.True(manager.RequestSummon(LineType.Middle, 1));
        Request.UnitSummonReq summon = Expect(PacketType.UnitSummon).UnitSummon;
        // SpawnTime is in battle milliseconds from StartTime, half a second ahead. For example,
        // 2000 ms after the start gives 2500. The unit's sequence of 100 sets it apart from the
        // camps.
        Reply(PacketType.UnitSummon, new Response { Seq = 2, UnitSummon = new Response.UnitSummonRes { UserNo = MyUserNo, CardNo = summon.CardNo, CurrMana = 5,
            SpawnTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - startTime + 500, LineIdx = summon.LineIdx, TileIdx = summon.TileIdx,
            Units = new List<Unit> { new Unit { UnitSeq = 100, TableNo = summoned.unitLinkList[0], Level = 1, SummonType = (int)summoned.unitSummonType, UnitLinkStat = summoned.unitLinkStatList[0] } } } });
        StepUntil(() => manager.fieldUnitList.ContainsKey(100));

        // The left team matches the client's side, so the callback reports Win. LadderPointDelta
        // 12 returns later as the record's acquiredPoint.
        Reply(PacketType.GameResult, new Response { Seq = 3, GameResult = new Response.GameResultRes { Status = GameStatus.SUCCEED, BattleType = (int)BattleModeType.Ladder,
            WinTeamDir = TeamDirection.TEAM_LEFT, LadderPointDelta = 12, EndTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), EndType = GameEndType.COLDGAME } });
        StepUntil(() => result != GameResult.NONE);
        Assert.Equal(GameResult.Win, result);

        // The record room lists the saved record and reads its battle from the file.
        string fileName = StorageReplay.instance.recordDataList[0].recordData.dataFileName;
        // The file name is taken before this reload, so the record found below is the one read
        // back from storage.
        StorageReplay.instance.LoadLocalDataList(MyUserNo);
        ReplayData listed = StorageReplay.instance.recordDataList.Find(replayData => replayData.recordData.dataFileName == fileName);
        Assert.Equal(12, listed.recordData.acquiredPoint);
        Assert.Equal(GameResult.Win, listed.recordData.result);
        listed.SetBattleData(StorageReplay.instance.LoadReplayBattleDataLocal(MyUserNo, fileName));
        StorageReplay.instance.SetPlayBattleReplayData(listed);
        // The replay manager is set before the scene change; the assert after it shows the change
        // keeps it.
        BattleController.instance.SetBattleManager(PlayMode.REPLAY);
        SceneManager.LoadScene((int)SceneList.ReplayInGame);

        // The ReplayInGame field root's steps: the manager set before the change is still there.
        ReplayBattleManager replay = Assert.IsType<ReplayBattleManager>(BattleController.instance.battleManager);
        // The stage tier comes from the saved battle, not from StorageBattle.
        GSingleton<StageManager>.instance.InitStage((int)listed.battleData.roomStageTier);
        LoadingComplete(replay);
        replay.SetPlacementUnitList();
        bool playedBack = false;
        // The replay passes once an ally unit with the summoned card's unit table number and
        // summon type appears within 90 frames.
        for (int frame = 0; frame < 90 && playedBack == false; ++frame)
        {
            PlayerLoop.Step();
            playedBack = replay.fieldUnitList.Values.Any(unit => unit.isAlly && unit.tableUnitData.no == summoned.unitLinkList[0] && unit.summonType == summoned.unitSummonType);
        }

        Assert.True(playedBack);
    }
}
