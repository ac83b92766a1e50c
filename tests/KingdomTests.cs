/*
 * Checks that a PvP replay saved by StorageReplay reads back field for field through a second,
 * fresh StorageReplay. It also checks that record and battle files cut to ten bytes are left out
 * of the list or read as null. The static constructor points PERSISTENT_DATA_PATH at a new temp
 * folder only when nothing has set it yet, so whichever test class runs first picks the folder for
 * the whole process. The test builds a RecordData and a ReplayBattleData, wraps them in a
 * ReplayData and saves it, then reloads it by owner number and file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FENNODEX;
using QUADABEX;
using Xunit;

/// <summary>
/// Kingdoms, chat and replays through the game's own code: the message server's packets reaching
/// the chat storage, a kingdom reply read into KingdomData, a replay file saved and read back, and
/// an event quest's reward state.
/// </summary>
[Collection("Tables")]
public partial class KingdomTests : IDisposable
{
    /// <summary>
    /// Runs once before the first test of this class, so the prefs and replay files this class
    /// writes land under the temp folder.
    /// </summary>
    static KingdomTests()
    {
        // The variable is left as is when already set, so a folder chosen by another test class or
        // by the runner is shared rather than replaced; the GUID gives each process a folder no
        // earlier run has written to.
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")))
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "kingdomtests-" + Guid.NewGuid().ToString("N")));
        }
    }

    /// <summary>
    /// The player loop is static and shared; resetting it at the start and end of each test keeps
    /// work that one test queued from being stepped in another.
    /// </summary>
    public KingdomTests()
    {
        UnityEngine.PlayerLoop.Reset();
    }

    public void Dispose()
    {
        UnityEngine.PlayerLoop.Reset();
    }

    /// <summary>
    /// Only the number, nick and team differ between users; the 120 ladder points come back as the
    /// replay user's point in Ladder mode, which the load check reads for user 0.
    /// </summary>
    private static Protocol.User MakeBattleUser(ulong userNo, string nick, Protocol.TeamDirection team)
    {
        Protocol.User user = new Protocol.User();
        user.UserNo = userNo;
        user.Nick = nick;
        user.Level = 3;
        user.Tier = 2;
        user.LadderPoint = 120;
        user.Team = team;
        user.KingdomNo = 0;
        user.Cards = new List<Protocol.Card>();
        return user;
    }

    [Fact]
    public void SavedPvPReplayLoadsBackEqual()
    {
        // A user number no earlier run has used, as the record list is kept per user in the prefs.
        ulong owner = (ulong)DateTime.UtcNow.Ticks;

        RecordData recordData = new RecordData();
        recordData.SetOwner(owner);
        recordData.SetBattleMode(BattleModeType.Ladder);
        recordData.SetBattleResult(GameResult.Win);
        recordData.SetAcquiredPoint(21);
        // Allies first, then enemies: 2 and 1 here, read back as alliesCampDestroyCount and
        // enemiesCampDestroyCount.
        recordData.SetCampDestroyCount(2, 1);
        recordData.SetTileScore(5, 3);
        recordData.SetUserList(new Dictionary<int, ReplayUserData>
        {
            { 0, new ReplayUserData(MakeBattleUser(owner, "me", Protocol.TeamDirection.TEAM_LEFT), null, BattleModeType.Ladder) },
            { 1, new ReplayUserData(MakeBattleUser(owner + 1, "them", Protocol.TeamDirection.TEAM_RIGHT), null, BattleModeType.Ladder) },
        });
        recordData.SetRecordTime(DateTime.UtcNow.ToString());
        // This name also names the .dat files under the owner's folder, which the cut-short step
        // rebuilds by hand.
        recordData.SetBattleDataFileName("20260101120000");

        ReplayBattleData battleData = new ReplayBattleData();
        battleData.SetMana(4.5f);
        battleData.SetSeedID(99);
        battleData.SetUnitSpawnDataList(new Dictionary<int, List<ReplayUnitSpawnData>>
        {
            { 0, new List<ReplayUnitSpawnData> { new ReplayUnitSpawnData(1000, LineType.Top, 2, 101) } },
        });
        battleData.SetEmoticonDataList(new Dictionary<int, List<ReplayEmoticonData>>
        {
            { 1, new List<ReplayEmoticonData> { new ReplayEmoticonData(2000, 1, 3) } },
        });

        ReplayData replayData = new ReplayData();
        replayData.SetRecordData(recordData);
        replayData.SetBattleData(battleData);
        // Saved through one storage and loaded through another, so the check covers what was
        // written to the prefs and files, not what one instance still holds.
        new StorageReplay().SaveReplayData(replayData);

        // A fresh storage reads the list from the prefs and the files, as the record room does.
        StorageReplay storage = new StorageReplay();
        storage.LoadLocalDataList(owner);
        // Exactly one record is expected, which holds only because the owner number is new to the
        // prefs.
        ReplayData loaded = Assert.Single(storage.recordDataList);
        Assert.True(loaded.hasBattleData);

        RecordData loadedRecord = loaded.recordData;
        Assert.Equal(owner, loadedRecord.owner);
        Assert.Equal(BattleModeType.Ladder, loadedRecord.battleMode);
        Assert.Equal(GameResult.Win, loadedRecord.result);
        Assert.Equal(21, loadedRecord.acquiredPoint);
        Assert.Equal((byte)2, loadedRecord.alliesCampDestroyCount);
        Assert.Equal((byte)1, loadedRecord.enemiesCampDestroyCount);
        Assert.Equal((byte)5, loadedRecord.alliesTileScore);
        Assert.Equal((byte)3, loadedRecord.enemiesTileScore);
        Assert.Equal(recordData.recordTime, loadedRecord.recordTime);
        Assert.Equal("them", loadedRecord.userList[1].nick);
        Assert.Equal(owner + 1, loadedRecord.userList[1].userNo);
        Assert.Equal(120, loadedRecord.userList[0].point);

        // The battle data is a separate file, read by owner and file name rather than coming with
        // the record list.
        ReplayBattleData loadedBattle = storage.LoadReplayBattleDataLocal(owner, loadedRecord.dataFileName);
        Assert.Equal(4.5f, loadedBattle.mana);
        Assert.Equal(99UL, loadedBattle.seedID);
        Assert.Equal(battleData.unitSpawnDataList[0], loadedBattle.unitSpawnDataList[0]);
        Assert.Equal(battleData.emoticonDataList[1], loadedBattle.emoticonDataList[1]);

        // Files cut short (the app killed while saving) leave the record out and the battle unread.
        foreach (string folder in new[] { "ReplayRecord", "ReplayBattle" })
        {
            // For example persistentDataPath/ReplayRecord/<owner>/20260101120000.dat; both files
            // share the owner folder and the file name.
            string path = UnityEngine.Application.persistentDataPath + "/" + folder + "/" + owner + "/" + loadedRecord.dataFileName + ".dat";
            // Keeps only the first 10 bytes; the range would throw if a saved file were shorter
            // than that.
            File.WriteAllBytes(path, File.ReadAllBytes(path)[..10]);
        }
        StorageReplay cutStorage = new StorageReplay();
        cutStorage.LoadLocalDataList(owner);
        // A new storage again, so the cut record file is read from disk rather than from memory.
        Assert.Empty(cutStorage.recordDataList);
        Assert.Null(cutStorage.LoadReplayBattleDataLocal(owner, loadedRecord.dataFileName));
    }
}
