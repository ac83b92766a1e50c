/*
 * Keeps each user's battle history on the device. Each battle is saved as two GZip-compressed
 * BinaryFormatter files named after its record's dataFileName: a small RecordData under
 * ReplayRecord/<userNo> and the ReplayBattleData under ReplayBattle/<userNo>. The list of file
 * names is kept in PJPlayerPrefs. LoadLocalDataList builds the in-memory recordDataList once from
 * that name list and drops battle files 48 hours old or older. SaveReplayData puts a new battle at
 * the front of both lists, trims each to 40 entries and writes the files. In this class battle
 * data is read back only by LoadReplayBattleDataLocal, and the replay chosen for playback is held
 * apart in playBattleReplayData.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using Ionic.Zlib;

namespace FENNODEX
{
    public class StorageReplay : GSingleton<StorageReplay>
    {
        /// <summary>
        /// Age in hours at which LoadLocalDataList deletes a battle data file; read there through
        /// StorageReplay.instance.
        /// </summary>
        public readonly int RECORD_BATTLE_DATA_SAVE_HOURS = 48;
        /// <summary>
        /// Cap for both the file name list and recordDataList: when a save makes a list 41 long,
        /// the entry at index 40 is dropped.
        /// </summary>
        private readonly int RECORD_SAVE_MAX_COUNT = 40;
        private readonly string BATTLE_DATA_FILE_PATH = "ReplayBattle";
        private readonly string RECORD_DATA_FILE_PATH = "ReplayRecord";

        private ReplayData _playBattleReplayData;
        /// <summary>
        /// The newest save sits at index 0, since SaveReplayData inserts at the front.
        /// </summary>
        private List<ReplayData> _recordDataList = new List<ReplayData>();    
        /// <summary>
        /// Null until LoadLocalDataList or the first SaveReplayData fills it from PJPlayerPrefs.
        /// </summary>
        private List<string> _recordDataFileNameList;

        /// <summary>
        /// Nothing in this class clears this flag, so once loading has finished, later calls with
        /// any userNo return without reading the disk again.
        /// </summary>
        private bool _isLocalDataLoad;
        /// <summary>
        /// Set by each SaveReplayData; only callers reset it through the setter.
        /// </summary>
        private bool _isNewRecord;

        public ReplayData playBattleReplayData
        {
            get { return _playBattleReplayData; }
        }

        public void SetPlayBattleReplayData(ReplayData replayData)
        {
            _playBattleReplayData = replayData; 
        }

        public void ResetPlayBattleReplayData()
        {
            _playBattleReplayData = null;
        }

        public List<ReplayData> recordDataList
        {
            get { return _recordDataList; }
        }
        
        public bool isNewRecord
        {
            get { return _isNewRecord; }
            set { _isNewRecord = value; }
        }

        public void LoadLocalDataList(ulong userNo)
        {
            if (_isLocalDataLoad)
            {
                return;
            }

            _recordDataList.Clear();
            // The preference key joins the user number with the RECORD_DATA_LIST constant, giving
            // each user a separate name list.
            _recordDataFileNameList = QUADABEX.PJPlayerPrefs.GetList(userNo.ToString() + QUADABEX.PJConst.RECORD_DATA_LIST);

            //최신순
            _recordDataFileNameList.Sort(delegate(string a, string b) {
                // Swapping the arguments of the culture-sensitive string.CompareTo sorts
                // descending, so names "a" and "b" come out as "b", "a".
                return b.CompareTo(a);
            });

            ReplayData replayData = null;
            RecordData recordData = null;

            for (int i = 0; i < _recordDataFileNameList.Count; ++i)
            {
                replayData = new ReplayData();

                // A missing or unreadable record file gives null and that name is skipped, so
                // recordDataList can be shorter than the name list.
                recordData = LoadRecordDataLocal(userNo, _recordDataFileNameList[i]);
                if (recordData == null)
                {
                    continue;
                }
                replayData.SetRecordData(recordData);
                // Only the battle file's existence is checked here; its contents are not read.
                replayData.SetHasBattleData(FindReplayBattleDataLocal(userNo, recordData.dataFileName));

                // The parsed time is subtracted from DateTime.UtcNow as it is, so the stored
                // string is treated as UTC; Convert.ToDateTime throws FormatException for a string
                // it cannot parse, and nothing here catches it.
                DateTime recordDt = Convert.ToDateTime(recordData.recordTime);
                TimeSpan timeSpan = DateTime.UtcNow - recordDt;
                
                // Example: a record 50 hours old gives 50 >= 48, so its battle file is deleted and
                // hasBattleData set false while the record stays listed; at 47.9 hours both
                // remain.
                if (timeSpan.TotalHours >= StorageReplay.instance.RECORD_BATTLE_DATA_SAVE_HOURS)
                {
                    StorageReplay.instance.DeleteReplayBattleDataFile(recordData.owner, recordData.dataFileName);
                    replayData.SetHasBattleData(false);
                }

                _recordDataList.Add(replayData);
            }

            // Set only after the loop, so an exception part way through leaves the flag false and
            // the next call starts again from a cleared list.
            _isLocalDataLoad = true;
        }

        public void DeleteAllReplayBattleDataFile()
        {
            string directoryPath = string.Empty;
            // Only subdirectories of ReplayBattle are removed, each recursively, which covers the
            // per-user folders; files lying directly in ReplayBattle, all record files and the
            // in-memory hasBattleData flags are left unchanged.
            directoryPath = Application.persistentDataPath + "/" +  BATTLE_DATA_FILE_PATH;

            if (!Directory.Exists(directoryPath))
            {
                // When the folder is missing it is created instead, so ReplayBattle exists
                // afterwards either way.
                Directory.CreateDirectory(directoryPath);
            }
            else
            {
                DirectoryInfo path = new DirectoryInfo(directoryPath);
                DirectoryInfo[] dirs = path.GetDirectories();

                for (int i = 0; i < dirs.Length; ++i)
                {
                    dirs[i].Delete(true);
                }
            }
        }

        #region save replay data
        public void SaveReplayData(ReplayData replayData)
        {
            // The record's owner decides which user's folders and name list are used.
            ulong userNo = replayData.recordData.owner;
            if (_recordDataFileNameList == null)
            {
                // If LoadLocalDataList has not run yet, the name list is loaded here on the first
                // save.
                _recordDataFileNameList = QUADABEX.PJPlayerPrefs.GetList(userNo.ToString() + QUADABEX.PJConst.RECORD_DATA_LIST);
                //오래된 순
                _recordDataFileNameList.Sort(delegate(string a, string b) {
                    return a.CompareTo(b);
                });
            }
            // The new name goes to index 0, in step with the insert into recordDataList below.
            _recordDataFileNameList.Insert(0, replayData.recordData.dataFileName);
            
            // 리스트 사이즈를 제한하여 넘어갔을 경우 가장 오래된 아이템을 지워준다
            if(_recordDataFileNameList.Count > RECORD_SAVE_MAX_COUNT)
            {
                // Example: with 40 names stored, the insert makes 41, so the name at index 40 has
                // its battle and record files deleted and is then removed, leaving 40; the deletes
                // come first because they read the name at that index.
                DeleteReplayBattleDataFile(userNo, _recordDataFileNameList[RECORD_SAVE_MAX_COUNT]);
                DeleteRecordDataFile(userNo, _recordDataFileNameList[RECORD_SAVE_MAX_COUNT]);
                _recordDataFileNameList.RemoveAt(RECORD_SAVE_MAX_COUNT);
            }

            // Kept in step with the name list: inserted at the front and trimmed at the same
            // index.
            _recordDataList.Insert(0, replayData);

            // 리스트 사이즈를 제한하여 넘어갔을 경우 가장 오래된 아이템을 지워준다
            if(_recordDataList.Count > RECORD_SAVE_MAX_COUNT)
            {
                _recordDataList.RemoveAt(RECORD_SAVE_MAX_COUNT);
            }

            // The battle file is written before the record file, and its result is not checked, so
            // a null battleData just leaves no battle file.
            SaveReplayBattleDataLocal(userNo, replayData.recordData.dataFileName, replayData.battleData);
            // If the record cannot be written because of an empty name or a null record, the new
            // entry is undone: its battle file is deleted and index 0 removed from both lists.
            // Trimming has already happened, so a failed save at 40 entries leaves 39.
            if (!SaveRecordDataLocal(userNo, replayData.recordData.dataFileName, replayData.recordData))
            {
                DeleteReplayBattleDataFile(userNo, _recordDataFileNameList[0]);
                _recordDataList.RemoveAt(0);
                _recordDataFileNameList.RemoveAt(0);
            }

            // The name list is written back even after a failed record save, so the stored
            // preference matches the in-memory list.
            QUADABEX.PJPlayerPrefs.SetList<string>(userNo.ToString() + QUADABEX.PJConst.RECORD_DATA_LIST, _recordDataFileNameList);
            _isNewRecord = true;
        }

        /// <summary>
        /// A name with no file on disk is ignored.
        /// </summary>
        private void DeleteRecordDataFile(ulong userNo, string fileName)
        {
            string path = string.Empty;
            path = Util.StringFormat(Application.persistentDataPath,
                                  "/", RECORD_DATA_FILE_PATH,
                                  "/", userNo.ToString(), "/");

            string filePath = path + fileName + ".dat";

            FileInfo fileInfo = new FileInfo(filePath);
            if (fileInfo.Exists)
            {   
                //파일 삭제
                fileInfo.Delete();
            }
        }

        /// <summary>
        /// Called by LoadLocalDataList for expired files and by SaveReplayData when trimming or
        /// undoing a save; a missing file is ignored.
        /// </summary>
        public void DeleteReplayBattleDataFile(ulong userNo, string fileName)
        {
            string path = string.Empty;
            path = Util.StringFormat(Application.persistentDataPath,
                                  "/", BATTLE_DATA_FILE_PATH,
                                  "/", userNo.ToString(), "/");

            string filePath = path + fileName + ".dat";

            FileInfo fileInfo = new FileInfo(filePath);
            if (fileInfo.Exists)
            {   
                //파일 삭제
                fileInfo.Delete();
            }
        }

        /// <summary>
        /// Returns false without touching the disk for an empty name or a null record, and true
        /// after writing; exceptions from the file streams are not caught here.
        /// </summary>
        public bool SaveRecordDataLocal(ulong userNo, string fileName, RecordData recordData)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            if (recordData == null)
            {
                return false;
            }

            string path = string.Empty;
            path = Util.StringFormat(Application.persistentDataPath,
                                  "/", RECORD_DATA_FILE_PATH,
                                  "/", userNo.ToString(), "/");

            // The per-user directory is created on demand, so the first save for a user does not
            // fail for lack of a folder.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            byte[] memoryStreamToBytes;

            BinaryFormatter formatter = new BinaryFormatter();

            using(MemoryStream memoryStream = new MemoryStream())
            {
                // The whole object is serialized to memory first, so the file is opened only after
                // serialization succeeds.
                formatter.Serialize(memoryStream, recordData);
                memoryStreamToBytes = memoryStream.ToArray();
            }

            // FileMode.Create overwrites an earlier file of the same name; the GZipStream is
            // disposed inside the FileStream's using, which writes its last compressed block
            // before the file closes.
            using(FileStream fileStream = new FileStream(path + fileName + ".dat", FileMode.Create))
            {
                using(GZipStream zipStream = new GZipStream(fileStream, CompressionMode.Compress))
                {
                    zipStream.Write(memoryStreamToBytes, 0, memoryStreamToBytes.Length);
                }
            }

            return true;
        }

        /// <summary>
        /// Same steps and return rules as SaveRecordDataLocal, applied to the battle data folder.
        /// </summary>
        public bool SaveReplayBattleDataLocal(ulong userNo, string fileName, ReplayBattleData battleData)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            if (battleData == null)
            {
                return false;
            }

            string path = string.Empty;
            path = Util.StringFormat(Application.persistentDataPath,
                                  "/", BATTLE_DATA_FILE_PATH,
                                  "/", userNo.ToString(), "/");

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            
            byte[] memoryStreamToBytes;

            BinaryFormatter formatter = new BinaryFormatter();

            using(MemoryStream memoryStream = new MemoryStream())
            {
                formatter.Serialize(memoryStream, battleData);
                memoryStreamToBytes = memoryStream.ToArray();
            }
            
            using(FileStream fileStream = new FileStream(path + fileName + ".dat", FileMode.Create))
            {
                using(GZipStream zipStream = new GZipStream(fileStream, CompressionMode.Compress))
                {
                    zipStream.Write(memoryStreamToBytes, 0, memoryStreamToBytes.Length);
                }
            }

            return true;
        }
        #endregion

        #region load replay data
        /// <summary>
        /// Returns null when the file is missing, when it cannot be decompressed or deserialized,
        /// or when it holds something other than a RecordData, since the as-cast yields null.
        /// </summary>
        private RecordData LoadRecordDataLocal(ulong userNo, string fileName)
        {
            string path = string.Empty;
            path = Util.StringFormat(Application.persistentDataPath,
                                  "/", RECORD_DATA_FILE_PATH,
                                  "/", userNo.ToString(), "/");

            string filePath = path + fileName + ".dat";

            FileInfo fileInfo = new FileInfo(filePath);
            if (!fileInfo.Exists)
            {
                return null;
            }

            RecordData recordData = null;
            byte[] buffer = new byte[1024];
            
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream memoryStream = new MemoryStream();

            try
            {
                using(FileStream fileStream = new FileStream(path + fileName + ".dat", FileMode.Open))
                {
                    using(GZipStream zipStream = new GZipStream(fileStream, CompressionMode.Decompress))
                    {
                        int nRead = 0;
                        // Copies decompressed bytes 1024 at a time until Read returns 0 at the end
                        // of the stream.
                        while((nRead = zipStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            memoryStream.Write(buffer, 0, nRead);
                        }
                        // Writing left the position at the end, so the stream is rewound before
                        // Deserialize reads it; the Seek repeats the same rewind.
                        memoryStream.Position = 0;
                        memoryStream.Seek(0, SeekOrigin.Begin);
                        recordData = formatter.Deserialize(memoryStream) as RecordData;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return recordData;
        }

        /// <summary>
        /// Checks existence only, so a damaged file still reports true, and a later
        /// LoadReplayBattleDataLocal on it returns null.
        /// </summary>
        private bool FindReplayBattleDataLocal(ulong userNo, string fileName)
        {
            string path = string.Empty;
            path = Util.StringFormat(Application.persistentDataPath,
                                  "/", BATTLE_DATA_FILE_PATH,
                                  "/", userNo.ToString(), "/");
            
            string filePath = path + fileName + ".dat";

            FileInfo fileInfo = new FileInfo(filePath);
            return fileInfo.Exists;
        }

        /// <summary>
        /// Loads one battle's data for playback with the same steps and null results as
        /// LoadRecordDataLocal, using the battle data folder.
        /// </summary>
        public ReplayBattleData LoadReplayBattleDataLocal(ulong userNo, string fileName)
        {
            string path = string.Empty;
            path = Util.StringFormat(Application.persistentDataPath,
                                  "/", BATTLE_DATA_FILE_PATH,
                                  "/", userNo.ToString(), "/");
            
            string filePath = path + fileName + ".dat";

            FileInfo fileInfo = new FileInfo(filePath);
            if (!fileInfo.Exists)
            {
                return null;
            }

            ReplayBattleData battleData = null;
            byte[] buffer = new byte[1024];
            
            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream memoryStream = new MemoryStream();

            try
            {
                using(FileStream fileStream = new FileStream(path + fileName + ".dat", FileMode.Open))
                {
                    using(GZipStream zipStream = new GZipStream(fileStream, CompressionMode.Decompress))
                    {
                        int nRead = 0;
                        while((nRead = zipStream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            memoryStream.Write(buffer, 0, nRead);
                        }
                        memoryStream.Position = 0;
                        memoryStream.Seek(0, SeekOrigin.Begin);
                        battleData = formatter.Deserialize(memoryStream) as ReplayBattleData;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return battleData;
        }
        #endregion

        public void ShareReplayData(ReplayData replayData)
        {
        }
    }
}
