/*
 * Caches kingdom battle data received from the server and answers lookups over it, ending in the
 * check of whether the local user still has a round or season reward to collect. Each Set method
 * turns an HTTPResponse array into data objects through the type's ConvertToData and merges them
 * into a keyed dictionary of lists. When an entry already matches, it calls UpdateData on that
 * entry instead of adding a second one. Schedules are kept by battle schedule type, ranking info
 * by kingdom number, kingdom rewards by kingdom number and member rewards by user number. The
 * reward check reads the previous rankings, previous schedules and both reward stores, so those
 * Set calls must have run first for it to find anything.
 */
namespace FENNODEX {
    using System.Collections.Generic;

    using QUADABEX;

    /// <summary>
    /// [AT] 세력전 데이터 풀링 매니저입니다.
    /// </summary>
    public class KingdomDataPoolManager : GSingleton<KingdomDataPoolManager> {
        /// <summary>
        /// Count passed to the DataPoolingDictionary constructor on the next field; this class
        /// never checks it itself.
        /// </summary>
        private const int KINGDOM_DATA_MAX_COUNT = 10;

        //현재 세력 데이터 리스트
        private DataPoolingDictionary<KingdomData> _kingdomDataPoolingDictionary = new DataPoolingDictionary<KingdomData>(KINGDOM_DATA_MAX_COUNT);

        //현재 케핑(세력전) 처리 관련 데이터입니다.
        private Dictionary<KingdomBattleScheduleType, List<KingdomScheduleData>> _kingdomScheduleDataListDictionary = new Dictionary<KingdomBattleScheduleType, List<KingdomScheduleData>>();

        //현재 및 이전 케핑(세력전) 처리 관련 데이터입니다. for 보상류
        private Dictionary<KingdomBattleScheduleType, List<KingdomScheduleData>> _kingdomPrevScheduleDataListDictionary = new Dictionary<KingdomBattleScheduleType, List<KingdomScheduleData>>();

        //이전 케핑(세력전) 처리 랭킹 정보 데이터입니다. ex. 라운드 종료 시 기여도 측정하는 처리
        private Dictionary<ulong, List<KingdomRankingInfoData>> _previousKingdomRankingInfoDataListDictionary = new Dictionary<ulong, List<KingdomRankingInfoData>>();
        //현재 케핑(세력전) 처리 랭킹 정보 데이터입니다. ex. 라운드 중에서 실시간으로 정보 갱신함
        private Dictionary<ulong, List<KingdomRankingInfoData>> _currentKingdomRankingInfoDataListDictionary = new Dictionary<ulong, List<KingdomRankingInfoData>>();

        //케핑(세력전) 리워드(세력원) 데이터입니다. for info
        private Dictionary<ulong, List<KingdomRankingRewardData>> _kingdomRankingRewardDataListDictionary = new Dictionary<ulong, List<KingdomRankingRewardData>>();

        //케핑(세력전) 리워드(세력원) 데이터입니다.
        private Dictionary<ulong, List<KingdomRankingMemberRewardData>> _kingdomRankingMemberRewardDataListDictionary = new Dictionary<ulong, List<KingdomRankingMemberRewardData>>();

        /// <summary>
        /// 전체 데이터 초기화(클리어) 합니다.
        /// </summary>
        public void ClearAllData() {
            // Empties every store this class holds, so afterwards each schedule, ranking and
            // reward getter returns null or false until the matching Set method runs again.
            _kingdomDataPoolingDictionary.ClearData();
            _kingdomScheduleDataListDictionary.Clear();
            _kingdomPrevScheduleDataListDictionary.Clear();

            _previousKingdomRankingInfoDataListDictionary.Clear();
            _currentKingdomRankingInfoDataListDictionary.Clear();

            _kingdomRankingRewardDataListDictionary.Clear();
            _kingdomRankingMemberRewardDataListDictionary.Clear();
        }

        /// <summary>
        /// 세력 데이터를 추가합니다. -추가로 중복제거 용도로 사용합니다.
        /// </summary>
        /// <param name="kingdomData"></param>
        public void AddKingdomData(KingdomData kingdomData) {
            // A null entry is dropped without touching the pool.
            if(kingdomData == null) {
                return;
            }

            ulong kingdomNo = kingdomData.kingdomNo;
            // The flag is true only when the entry is the local user's own kingdom, compared with
            // the number in the user's stored data; the pool receives it together with the key.
            bool isImportant = (kingdomNo == GSingleton<StorageUser>.instance.userData.GetUserKingdomNo());
            _kingdomDataPoolingDictionary.AddData(kingdomNo, kingdomData, isImportant);
        }

        /// <summary>
        /// 특정 세력 데이터를 제거합니다.
        /// </summary>
        /// <param name="kingdomNo"></param>
        public void RemoveKingdomData(ulong kingdomNo) {
            // Only the kingdom number is passed on; the important flag given in AddKingdomData is
            // not supplied here.
            _kingdomDataPoolingDictionary.RemoveData(kingdomNo);
        }

        /// <summary>
        /// 특정 세력 데이터를 반환합니다.
        /// </summary>
        /// <param name="kingdomNo"></param>
        /// <returns></returns>
        public KingdomData GetKingdomData(ulong kingdomNo) {
            // Reads only the pool filled by AddKingdomData; none of the schedule, ranking or
            // reward stores below are involved.
            return _kingdomDataPoolingDictionary.GetData(kingdomNo);
        }

        /// <summary>
        /// 세력전 리스트를 만듭니다.
        /// -지금으로부터 이전 및 다음은 앱에서 계산처리하기로.
        /// </summary>
        /// <param name="responseArray"></param>
        public void SetKingdomScheduleDataDictionay(HTTPResponse[] responseArray) {
            // A null array leaves the existing schedules untouched, while any non-null array, even
            // an empty one, first wipes them, so an empty response clears all current schedules.
            if(responseArray == null) {
                return;
            }

            _kingdomScheduleDataListDictionary.Clear();

            HTTPResponse response = null;
            KingdomScheduleData kingdomScheduleData = null;
            KingdomBattleScheduleType kingdomBattleScheduleType = KingdomBattleScheduleType.NONE;
            //데이터 만들기
            for(int i = 0; i < responseArray.Length; ++i) {
                response = responseArray[i];
                // Each response becomes a fresh KingdomScheduleData whose battleScheduleType picks
                // the list it joins.
                kingdomScheduleData = KingdomScheduleData.ConvertToData(response);
                kingdomBattleScheduleType = kingdomScheduleData.battleScheduleType;

                //리스트가 없으면 생성
                if(_kingdomScheduleDataListDictionary.ContainsKey(kingdomBattleScheduleType) == false) {
                    _kingdomScheduleDataListDictionary.Add(kingdomBattleScheduleType, new List<KingdomScheduleData>());
                }

                bool isUpdated = false;
                //업데이트 처리
                for(int count = 0; count < _kingdomScheduleDataListDictionary[kingdomBattleScheduleType].Count; ++count) {
                    // Entries are matched by schedule number within one type's list; a match is
                    // refreshed in place through UpdateData and the newly built object is dropped.
                    // Because the store was cleared above, this only merges duplicates within the
                    // same array: numbers 5, 7, 5 of one type give a list of two entries in the
                    // order 5, 7, with entry 5 updated from the third response.
                    if(_kingdomScheduleDataListDictionary[kingdomBattleScheduleType][count].no == kingdomScheduleData.no) {
                        _kingdomScheduleDataListDictionary[kingdomBattleScheduleType][count].UpdateData(kingdomScheduleData);
                        isUpdated = true;
                        break;
                    }
                }
                //업데이트 안됐으면 추가한다.
                if(isUpdated == false) {
                    // New numbers are appended, so list order follows the order of first
                    // appearance in the response array, which GetKingdomSchedule and
                    // GetKingdomScheduleData rely on when they read index 0.
                    _kingdomScheduleDataListDictionary[kingdomBattleScheduleType].Add(kingdomScheduleData);
                }
            }
        }

        /// <summary>
        /// 현재 진행중인 세력전 스케쥴 데이터 리스트를 반환합니다.
        /// </summary>
        /// <param name="kingdomBattleScheduleType"></param>
        /// <returns></returns>
        public bool GetKingdomSchedule(KingdomBattleScheduleType kingdomBattleScheduleType, out System.DateTime? startTime, out System.DateTime? endTime) {
            // Both outputs start as null, so every false return, and every true return with a
            // missing time string, leaves them null.
            startTime = null;
            endTime = null;

            // Checking here logs this method's warning and returns before
            // GetKingdomScheduleDataList would log its own.
            if(_kingdomScheduleDataListDictionary.ContainsKey(kingdomBattleScheduleType) == false) {
                Debug.LogWarning("[KingdomDataPoolManager] GetKingdomSchedule, _kingdomScheduleDataListDictionary not contain type. type= " + kingdomBattleScheduleType);
                return false;
            }

            List<KingdomScheduleData> kingdomScheduleDataList = GetKingdomScheduleDataList(kingdomBattleScheduleType);
            if(kingdomScheduleDataList == null) {
                return false;
            }
            if(kingdomScheduleDataList.Count <= 0) {
                Debug.LogWarning("[KingdomDataPoolManager] GetKingdomSchedule, _kingdomScheduleDataListDictionary[kingdomBattleScheduleType].Count <= 0. type= " + kingdomBattleScheduleType);
                return false;
            }

            // Takes the first entry of the list, the first schedule of this type in the last
            // response array, without looking at the current time or any schedule number.
            KingdomScheduleData kingdomScheduleData = kingdomScheduleDataList[0];

            // An empty or null time string leaves that output null while the method still returns
            // true, so callers must handle a true result with a null start or end.
            if(string.IsNullOrEmpty(kingdomScheduleData.startTime) == false) {
                startTime = Util.ConvertUnixTimeToDateTime(kingdomScheduleData.startTime);
            }
            if(string.IsNullOrEmpty(kingdomScheduleData.endTime) == false) {
                endTime = Util.ConvertUnixTimeToDateTime(kingdomScheduleData.endTime);
            }

            return true;
        }

        /// <summary>
        /// 현재 진행중인 세력전 스케쥴 데이터 리스트를 반환합니다.(매칭 시 정보 사용)
        /// </summary>
        /// <param name="kingdomBattleScheduleType"></param>
        /// <returns></returns>
        public bool GetKingdomSchedule(KingdomBattleScheduleType kingdomBattleScheduleType, ulong rankingNo, out System.DateTime? startTime, out System.DateTime? endTime) {
            startTime = null;
            endTime = null;

            if(_kingdomScheduleDataListDictionary.ContainsKey(kingdomBattleScheduleType) == false) {
                Debug.LogWarning("[KingdomDataPoolManager] GetKingdomSchedule, _kingdomScheduleDataListDictionary not contain type. type= " + kingdomBattleScheduleType);
                return false;
            }

            List<KingdomScheduleData> kingdomScheduleDataList = GetKingdomScheduleDataList(kingdomBattleScheduleType);
            if(kingdomScheduleDataList == null) {
                return false;
            }

            KingdomScheduleData kingdomScheduleData = null;
            KingdomScheduleData tempKingdomScheduleData = null;
            // Linear search for the entry whose schedule number equals rankingNo; the first match
            // wins, and no match returns false with both outputs null. Unlike the other overload,
            // an empty list is not logged and simply finds nothing.
            for(int i = 0; i < kingdomScheduleDataList.Count; ++i) {
                tempKingdomScheduleData = kingdomScheduleDataList[i];

                if(tempKingdomScheduleData.no != rankingNo) {
                    continue;
                }

                kingdomScheduleData = tempKingdomScheduleData;
                break;
            }

            if(kingdomScheduleData == null) {
                return false;
            }

            // Same rule as the other overload: a missing time string gives a null output with a
            // true result.
            if(string.IsNullOrEmpty(kingdomScheduleData.startTime) == false) {
                startTime = Util.ConvertUnixTimeToDateTime(kingdomScheduleData.startTime);
            }
            if(string.IsNullOrEmpty(kingdomScheduleData.endTime) == false) {
                endTime = Util.ConvertUnixTimeToDateTime(kingdomScheduleData.endTime);
            }

            return true;
        }

        /// <summary>
        /// 현재 진행중인 세력전 스케쥴 데이터를 반환합니다.
        /// </summary>
        /// <param name="kingdomBattleScheduleType"></param>
        /// <returns></returns>
        public KingdomScheduleData GetKingdomScheduleData(KingdomBattleScheduleType kingdomBattleScheduleType) {
            // Null when the type was never received or its list is empty; otherwise the first
            // entry, chosen the same way as in GetKingdomSchedule without a number.
            List<KingdomScheduleData> kingdomScheduleDataList = GetKingdomScheduleDataList(kingdomBattleScheduleType);
            if(kingdomScheduleDataList == null) {
                return null;
            }
            if(kingdomScheduleDataList.Count <= 0) {
                return null;
            }

            return kingdomScheduleDataList[0];
        }

        /// <summary>
        /// 현재 진행중인 세력전 스케쥴 리스트를 반환합니다.
        /// </summary>
        /// <param name="kingdomBattleScheduleType"></param>
        /// <returns></returns>
        public List<KingdomScheduleData> GetKingdomScheduleDataList(KingdomBattleScheduleType kingdomBattleScheduleType) {
            // The list returned is the stored one itself, so adding to or removing from it changes
            // the store that the schedule getters read.
            if(_kingdomScheduleDataListDictionary.ContainsKey(kingdomBattleScheduleType) == false) {
                Debug.LogWarning("[KingdomDataPoolManager] GetKingdomScheduleDataList, _kingdomScheduleDataListDictionary not contain type. type= " + kingdomBattleScheduleType);
                return null;
            }

            return _kingdomScheduleDataListDictionary[kingdomBattleScheduleType];
        }


        /// <summary>
        /// 세력전 리스트를 만듭니다.
        /// -지금으로부터 이전 및 다음은 앱에서 계산처리하기로.
        /// </summary>
        /// <param name="responseArray"></param>
        public void SetKingdomPrevScheduleDataDictionay(HTTPResponse[] responseArray) {
            // Same merge as SetKingdomScheduleDataDictionay but into the separate
            // previous-schedule store, so refreshing one never clears the other;
            // GetPrevKingdomSchedule and the reward check read from this store.
            if(responseArray == null) {
                return;
            }

            _kingdomPrevScheduleDataListDictionary.Clear();

            HTTPResponse response = null;
            KingdomScheduleData kingdomScheduleData = null;
            KingdomBattleScheduleType kingdomBattleScheduleType = KingdomBattleScheduleType.NONE;
            //데이터 만들기
            for(int i = 0; i < responseArray.Length; ++i) {
                response = responseArray[i];
                kingdomScheduleData = KingdomScheduleData.ConvertToData(response);
                kingdomBattleScheduleType = kingdomScheduleData.battleScheduleType;

                //리스트가 없으면 생성
                if(_kingdomPrevScheduleDataListDictionary.ContainsKey(kingdomBattleScheduleType) == false) {
                    _kingdomPrevScheduleDataListDictionary.Add(kingdomBattleScheduleType, new List<KingdomScheduleData>());
                }

                bool isUpdated = false;
                //업데이트 처리
                for(int count = 0; count < _kingdomPrevScheduleDataListDictionary[kingdomBattleScheduleType].Count; ++count) {
                    // Matches by schedule number within a type, as in the current-schedule merge;
                    // duplicates in one response collapse into the first entry.
                    if(_kingdomPrevScheduleDataListDictionary[kingdomBattleScheduleType][count].no == kingdomScheduleData.no) {
                        _kingdomPrevScheduleDataListDictionary[kingdomBattleScheduleType][count].UpdateData(kingdomScheduleData);
                        isUpdated = true;
                        break;
                    }
                }
                //업데이트 안됐으면 추가한다.
                if(isUpdated == false) {
                    _kingdomPrevScheduleDataListDictionary[kingdomBattleScheduleType].Add(kingdomScheduleData);
                }
            }
        }

        /// <summary>
        /// 이전 진행중인 세력전 스케쥴 데이터 리스트를 반환합니다.(시간 상 Current info 에서 받지 못하는 이전 정보 받기 위해서)
        /// -라운드 정적 데이터를 GET할 때 이전 스케쥴 데이 + 그 때의 스케쥴 데이터 받습니다.
        /// -서버로부터 정보 받는 시점이 매칭, 라운드 세력점수 가산, 보상 액션에서
        /// </summary>
        /// <param name="kingdomBattleScheduleType"></param>
        /// <returns></returns>
        public bool GetPrevKingdomSchedule(KingdomBattleScheduleType kingdomBattleScheduleType, ulong rankingNo, out System.DateTime? startTime, out System.DateTime? endTime) {
            startTime = null;
            endTime = null;

            // A missing type is logged with Debug.Log rather than a warning, so during the reward
            // check a kingdom with no previous schedule of a type just yields false here.
            if(_kingdomPrevScheduleDataListDictionary.ContainsKey(kingdomBattleScheduleType) == false) {
                Debug.Log("[KingdomDataPoolManager] GetPrevKingdomSchedule, _kingdomPrevScheduleDataListDictionary not contain type. type= " + kingdomBattleScheduleType);
                return false;
            }

            List<KingdomScheduleData> kingdomScheduleDataList = GetKingdomPrevScheduleDataList(kingdomBattleScheduleType);
            if(kingdomScheduleDataList == null) {
                return false;
            }

            KingdomScheduleData kingdomScheduleData = null;
            KingdomScheduleData tempKingdomScheduleData = null;
            // Finds the previous schedule whose number equals the ranking number taken from the
            // previous ranking info; this is how GetReceivAbleKingdomRankingInfoData links a
            // ranking to the time its round or season ended.
            for(int i = 0; i < kingdomScheduleDataList.Count; ++i) {
                tempKingdomScheduleData = kingdomScheduleDataList[i];

                if(tempKingdomScheduleData.no != rankingNo) {
                    continue;
                }

                kingdomScheduleData = tempKingdomScheduleData;
                break;
            }

            if(kingdomScheduleData == null) {
                return false;
            }

            // A null end time here makes the reward check's end-time comparison false, so that
            // ranking is not treated as eligible.
            if(string.IsNullOrEmpty(kingdomScheduleData.startTime) == false) {
                startTime = Util.ConvertUnixTimeToDateTime(kingdomScheduleData.startTime);
            }
            if(string.IsNullOrEmpty(kingdomScheduleData.endTime) == false) {
                endTime = Util.ConvertUnixTimeToDateTime(kingdomScheduleData.endTime);
            }

            return true;
        }

        /// <summary>
        /// 이전 진행중인 세력전 스케쥴 리스트를 반환합니다.
        /// </summary>
        /// <param name="kingdomBattleScheduleType"></param>
        /// <returns></returns>
        public List<KingdomScheduleData> GetKingdomPrevScheduleDataList(KingdomBattleScheduleType kingdomBattleScheduleType) {
            if(_kingdomPrevScheduleDataListDictionary.ContainsKey(kingdomBattleScheduleType) == false) {
                Debug.LogWarning("[KingdomDataPoolManager] GetKingdomPrevScheduleDataList, _kingdomPrevScheduleDataListDictionary not contain type. type= " + kingdomBattleScheduleType);
                return null;
            }

            // Returns the stored list itself, or null with a warning when the type has no previous
            // schedules.
            return _kingdomPrevScheduleDataListDictionary[kingdomBattleScheduleType];
        }


        /// <summary>
        /// 세력전 이전 랭킹 리스트를 만듭니다.
        /// </summary>
        /// <param name="responseArray"></param>
        public void SetPreviousKingdomRankingInfoDataListDictionary(HTTPResponse[] responseArray) {
            // Shares the merge logic with the current store by passing the field by ref; the
            // helper never reassigns the parameter, so ref only makes it work on this exact
            // dictionary.
            SetKingdomRankingInfoDataListDictionary(ref _previousKingdomRankingInfoDataListDictionary, responseArray);
        }

        /// <summary>
        /// 세력전 랭킹 리스트를 만듭니다.
        /// </summary>
        /// <param name="responseArray"></param>
        public void SetCurrentKingdomRankingInfoDataListDictionary(HTTPResponse[] responseArray) {
            // Refreshes only the current ranking store, leaving the previous one used by the
            // reward check untouched.
            SetKingdomRankingInfoDataListDictionary(ref _currentKingdomRankingInfoDataListDictionary, responseArray);
        }

        /// <summary>
        /// 세력전 랭킹 리스트를 만듭니다.
        /// </summary>
        /// <param name="responseArray"></param>
        private void SetKingdomRankingInfoDataListDictionary(ref Dictionary<ulong, List<KingdomRankingInfoData>> kingdomRankingInfoDataListDictionary, HTTPResponse[] responseArray) {
            // A null array keeps the old rankings; any non-null array clears the target dictionary
            // first.
            if(responseArray == null) {
                return;
            }
            if(kingdomRankingInfoDataListDictionary == null) {
                Debug.LogWarning("[KingdomDataPoolManager] SetKingdomRankingInfoDataListDictionary, kingdomRankingInfoDataListDictionary is null.");
                return;
            }

            kingdomRankingInfoDataListDictionary.Clear();

            HTTPResponse response = null;
            KingdomRankingInfoData kingdomRankingInfoData = null;
            ulong kingdomNo = 0;
            //데이터 만들기
            for(int i = 0; i < responseArray.Length; ++i) {
                response = responseArray[i];
                kingdomRankingInfoData = KingdomRankingInfoData.ConvertToData(response);
                // Rankings are grouped by kingdom number, and inside one kingdom's list an entry
                // is identified by the pair of schedule type and ranking number, so one kingdom
                // can hold a round and a season entry, or several rankings of the same type.
                kingdomNo = kingdomRankingInfoData.kingdomNo;

                //리스트가 없으면 생성
                if(kingdomRankingInfoDataListDictionary.ContainsKey(kingdomNo) == false) {
                    kingdomRankingInfoDataListDictionary.Add(kingdomNo, new List<KingdomRankingInfoData>());
                }

                bool isUpdated = false;
                //업데이트 처리
                for(int count = 0; count < kingdomRankingInfoDataListDictionary[kingdomNo].Count; ++count) {
                    // Both type and ranking number must match for an in-place update: a Round
                    // entry with ranking number 3 is updated by another Round 3, but a Round 4 is
                    // appended beside it.
                    if(kingdomRankingInfoDataListDictionary[kingdomNo][count].kingdomBattleScheduleType == kingdomRankingInfoData.kingdomBattleScheduleType
                        && kingdomRankingInfoDataListDictionary[kingdomNo][count].rankingNo == kingdomRankingInfoData.rankingNo) {
                        kingdomRankingInfoDataListDictionary[kingdomNo][count].UpdateData(kingdomRankingInfoData);
                        isUpdated = true;
                        break;
                    }
                }
                //업데이트 안됐으면 추가한다.
                if(isUpdated == false) {
                    kingdomRankingInfoDataListDictionary[kingdomNo].Add(kingdomRankingInfoData);
                }
            }
        }

        /// <summary>
        /// 세력전 이전 랭킹 정보 데이터를 반환합니다.
        /// </summary>
        /// <param name="kingdomNo"></param>
        /// <param name="kingdomBattleScheduleType"></param>
        /// <returns></returns>
        public KingdomRankingInfoData GetPreviousKingdomRankingInfoDataByBattleScheduleType(ulong kingdomNo, KingdomBattleScheduleType kingdomBattleScheduleType) {
            // No ranking number is passed, so the helper's default of 0 applies and the first
            // previous entry of that type in the kingdom's list is returned.
            return GetKingdomRankingInfoDataByBattleScheduleType(kingdomNo, kingdomBattleScheduleType, ref _previousKingdomRankingInfoDataListDictionary);
        }

        /// <summary>
        /// 세력전 랭킹 정보 데이터를 반환합니다.
        /// </summary>
        /// <param name="kingdomNo"></param>
        /// <param name="kingdomBattleScheduleType"></param>
        /// <returns></returns>
        public KingdomRankingInfoData GetCurrentKingdomRankingInfoDataByBattleScheduleType(ulong kingdomNo, KingdomBattleScheduleType kingdomBattleScheduleType, ulong rankingNo = 0) {
            // The default rankingNo of 0 means any ranking of the type; a non-zero value asks for
            // that exact ranking.
            return GetKingdomRankingInfoDataByBattleScheduleType(kingdomNo, kingdomBattleScheduleType, ref _currentKingdomRankingInfoDataListDictionary, rankingNo);
        }

        /// <summary>
        /// 세력전 랭킹 정보 데이터를 반환합니다.
        /// </summary>
        /// <param name="kingdomNo"></param>
        /// <param name="kingdomBattleScheduleType"></param>
        /// <returns></returns>
        private KingdomRankingInfoData GetKingdomRankingInfoDataByBattleScheduleType(ulong kingdomNo, KingdomBattleScheduleType kingdomBattleScheduleType, ref Dictionary<ulong, List<KingdomRankingInfoData>> kingdomRankingInfoDataListDictionary, ulong rankingNo = 0) {
            if(kingdomRankingInfoDataListDictionary == null) {
                Debug.LogWarning("[KingdomDataPoolManager] GetKingdomRankingIndoDataByBattleScheduleType, kingdomRankingInfoDataListDictionary is null");
                return null;
            }

            // An unknown kingdom gives null without logging.
            if(kingdomRankingInfoDataListDictionary.ContainsKey(kingdomNo) == false) {
                return null;
            }

            KingdomRankingInfoData kingdomRankingInfoData = null;
            for(int i = 0; i < kingdomRankingInfoDataListDictionary[kingdomNo].Count; ++i) {
                kingdomRankingInfoData = kingdomRankingInfoDataListDictionary[kingdomNo][i];

                if(kingdomRankingInfoData.kingdomBattleScheduleType == kingdomBattleScheduleType) {
                    // A rankingNo of 0 works as a wildcard and returns the first entry of the type
                    // in list order; any other value must equal the entry's ranking number. For a
                    // list holding Round 3 then Round 4, asking for 0 gives Round 3, asking for 4
                    // gives Round 4 and asking for 5 gives null.
                    if(rankingNo == 0) {
                        return kingdomRankingInfoData;
                    } else {
                        if(kingdomRankingInfoData.rankingNo == rankingNo) {
                            return kingdomRankingInfoData;
                        }
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// 케핑(세력전) 리워드(세력원) 리스트를 만듭니다.
        /// </summary>
        /// <param name="responseArray"></param>
        public void SetKingdomRankingRewardDataListDictionary(HTTPResponse[] responseArray)
        {
            // A null array is ignored. Unlike the schedule and ranking setters, this one does not
            // clear its store first, so reward records from earlier calls stay and are only
            // updated or added to.
            if(responseArray == null) {
                return;
            }

            HTTPResponse response = null;
            KingdomRankingRewardData kingdomRankingRewardData = null;
            ulong kingdomNo = 0;
            //데이터 만들기
            for(int i = 0; i < responseArray.Length; ++i) {
                response = responseArray[i];
                kingdomRankingRewardData = KingdomRankingRewardData.ConvertToData(response);
                // Reward records are grouped by kingdom number and, within a kingdom, kept one per
                // battle schedule type, since the match below looks at the type only.
                kingdomNo = kingdomRankingRewardData.kingdomNo;

                //리스트가 없으면 생성
                if(_kingdomRankingRewardDataListDictionary.ContainsKey(kingdomNo) == false) {
                    _kingdomRankingRewardDataListDictionary.Add(kingdomNo, new List<KingdomRankingRewardData>());
                }

                bool isUpdated = false;
                //업데이트 처리
                for(int count = 0; count < _kingdomRankingRewardDataListDictionary[kingdomNo].Count; ++count) {
                    // A second record of the same type for the kingdom is passed to UpdateData on
                    // the existing entry instead of being added, so two Round records leave a
                    // single Round entry.
                    if(_kingdomRankingRewardDataListDictionary[kingdomNo][count].kingdomBattleScheduleType == kingdomRankingRewardData.kingdomBattleScheduleType) {
                        _kingdomRankingRewardDataListDictionary[kingdomNo][count].UpdateData(kingdomRankingRewardData);
                        isUpdated = true;
                        break;
                    }
                }
                //업데이트 안됐으면 추가한다.
                if(isUpdated == false) {
                    _kingdomRankingRewardDataListDictionary[kingdomNo].Add(kingdomRankingRewardData);
                }
            }
        }

        /// <summary>
        /// 케핑(세력전) 리워드(세력원) 데이터를 반환합니다.
        /// </summary>
        /// <param name="kingdomNo"></param>
        /// <param name="kingdomBattleScheduleType"></param>
        /// <returns></returns>
        public KingdomRankingRewardData GetRankingRewardDataByKingdomBattleScheduleType(ulong kingdomNo, KingdomBattleScheduleType kingdomBattleScheduleType) {
            // Returns the single record for the kingdom and type, or null when either is missing;
            // the reward check treats a null here as a reward still to collect.
            if(_kingdomRankingRewardDataListDictionary == null) {
                return null;
            }

            if(_kingdomRankingRewardDataListDictionary.ContainsKey(kingdomNo) == false) {
                return null;
            }

            KingdomRankingRewardData kingdomRankingRewardData = null;
            for(int i = 0; i < _kingdomRankingRewardDataListDictionary[kingdomNo].Count; ++i) {
                kingdomRankingRewardData = _kingdomRankingRewardDataListDictionary[kingdomNo][i];
                if(kingdomRankingRewardData.kingdomBattleScheduleType == kingdomBattleScheduleType) {
                    return kingdomRankingRewardData;
                }
            }

            return null;
        }

        /// <summary>
        /// 케핑(세력전) 리워드(세력원) 리스트를 만듭니다. for info
        /// </summary>
        /// <param name="responseArray"></param>
        public void SetKingdomRankingMemberRewardDataListDictionary(HTTPResponse[] responseArray)
        {
            // Works like the kingdom reward setter but keys records by user number, and it also
            // never clears its store, so records for other users from earlier calls remain.
            if(responseArray == null) {
                return;
            }

            HTTPResponse response = null;
            KingdomRankingMemberRewardData kingdomRankingMemberRewardData = null;
            ulong userNo = 0;
            //데이터 만들기
            for(int i = 0; i < responseArray.Length; ++i) {
                response = responseArray[i];
                kingdomRankingMemberRewardData = KingdomRankingMemberRewardData.ConvertToData(response);
                userNo = kingdomRankingMemberRewardData.userNo;

                //리스트가 없으면 생성
                if(_kingdomRankingMemberRewardDataListDictionary.ContainsKey(userNo) == false) {
                    _kingdomRankingMemberRewardDataListDictionary.Add(userNo, new List<KingdomRankingMemberRewardData>());
                }

                bool isUpdated = false;
                //업데이트 처리
                for(int count = 0; count < _kingdomRankingMemberRewardDataListDictionary[userNo].Count; ++count) {
                    // One record per user and schedule type; a repeated type updates the existing
                    // record.
                    if(_kingdomRankingMemberRewardDataListDictionary[userNo][count].kingdomBattleScheduleType == kingdomRankingMemberRewardData.kingdomBattleScheduleType) {
                        _kingdomRankingMemberRewardDataListDictionary[userNo][count].UpdateData(kingdomRankingMemberRewardData);
                        isUpdated = true;
                        break;
                    }
                }
                //업데이트 안됐으면 추가한다.
                if(isUpdated == false) {
                    _kingdomRankingMemberRewardDataListDictionary[userNo].Add(kingdomRankingMemberRewardData);
                }
            }
        }

        /// <summary>
        /// 케핑(세력전) 리워드(세력원) 데이터를 반환합니다.
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="kingdomBattleScheduleType"></param>
        /// <returns></returns>
        public KingdomRankingMemberRewardData GetRankingMemberRewardDataByKingdomBattleScheduleType(ulong userNo, KingdomBattleScheduleType kingdomBattleScheduleType)
        {
            // Null when the user or type is unknown, which the reward check reads as a member
            // reward not yet collected.
            if(_kingdomRankingMemberRewardDataListDictionary == null) {
                return null;
            }

            if(_kingdomRankingMemberRewardDataListDictionary.ContainsKey(userNo) == false) {
                return null;
            }

            KingdomRankingMemberRewardData kingdomRankingMemberRewardData = null;
            for(int i = 0; i < _kingdomRankingMemberRewardDataListDictionary[userNo].Count; ++i) {
                kingdomRankingMemberRewardData = _kingdomRankingMemberRewardDataListDictionary[userNo][i];
                if(kingdomRankingMemberRewardData.kingdomBattleScheduleType == kingdomBattleScheduleType) {
                    return kingdomRankingMemberRewardData;
                }
            }

            return null;
        }


        /// <summary>
        /// 현재 받을수 있는 세력전 보상 데이터 정보
        /// </summary>
        /// <param name="kingdomNo"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public KingdomRankingInfoData GetReceivAbleKingdomRankingInfoData(ulong kingdomNo, ulong userNo, string kingdomCreatedTime)
        {
            // kingdomNo is unsigned, so this only rejects 0 and returns null for it.
            if(kingdomNo <= 0) {
                return null;
            }

            // Both candidates come from the previous ranking store through the wildcard lookup, so
            // only the kingdom's first previous Round entry and first previous Season entry are
            // ever considered.
            KingdomRankingInfoData kingdomRankingInfoData_previousRound = KingdomDataPoolManager.instance.GetPreviousKingdomRankingInfoDataByBattleScheduleType(kingdomNo, KingdomBattleScheduleType.Round);
            KingdomRankingInfoData kingdomRankingInfoData_previousSeason = KingdomDataPoolManager.instance.GetPreviousKingdomRankingInfoDataByBattleScheduleType(kingdomNo, KingdomBattleScheduleType.Season);
            bool isAbleKingdomCreatedTime = false;

            // A king is first checked for kingdom-level rewards, where eligibility uses the
            // kingdom's creation time. If none is found, the code falls through and checks the
            // same rankings again as a member, using the user's join time. Each stage checks Round
            // before Season, and the first claimable ranking is returned.
            if(GSingleton<StorageUser>.instance.userData.kingdomUserData.memberType == KingdomMemberType.King) {
                KingdomRankingRewardData kingdomRankingRewardData = null;

                //Round
                isAbleKingdomCreatedTime = false;
                if(kingdomRankingInfoData_previousRound != null) {
                    System.DateTime? startTime_previousRound = null;
                    System.DateTime? endTime_previousRound = null;

                    // The previous ranking's number is looked up in the previous schedules; if
                    // that schedule type is missing or lacks the number, the round stays
                    // ineligible.
                    if(KingdomDataPoolManager.instance.GetPrevKingdomSchedule(KingdomBattleScheduleType.Round, kingdomRankingInfoData_previousRound.rankingNo, out startTime_previousRound, out endTime_previousRound) == true) {
                        System.DateTime kingdomCreatedTime_Round = Util.ConvertUnixTimeToDateTime(kingdomCreatedTime);

                        // Comparing with a nullable DateTime is false when the end time is null,
                        // so a schedule without an end time makes the round ineligible; otherwise
                        // the round must have ended strictly after the kingdom was created.
                        if(endTime_previousRound > kingdomCreatedTime_Round) {
                            isAbleKingdomCreatedTime = true;
                        }
                    }
                }
                if(isAbleKingdomCreatedTime == true && kingdomRankingInfoData_previousRound != null) {
                    //보상 체크
                    kingdomRankingRewardData = KingdomDataPoolManager.instance.GetRankingRewardDataByKingdomBattleScheduleType(kingdomNo, KingdomBattleScheduleType.Round);
                    if(kingdomRankingRewardData != null) {
                        // A ranking counts as claimable when its number differs from the record's
                        // lastRankingNo: previous round 12 against lastRankingNo 11 returns the
                        // round, while 12 against 12 moves on to the season check.
                        if(kingdomRankingInfoData_previousRound.rankingNo != kingdomRankingRewardData.lastRankingNo) {
                            return kingdomRankingInfoData_previousRound;
                        }
                    } else {
                        // No reward record for this kingdom and type also counts as claimable.
                        return kingdomRankingInfoData_previousRound;
                    }
                }

                //Season
                isAbleKingdomCreatedTime = false;
                if(kingdomRankingInfoData_previousSeason != null) {
                    System.DateTime? startTime_previousSeason = null;
                    System.DateTime? endTime_previousSeason = null;

                    // The season check mirrors the round check, using the season schedule and the
                    // same kingdom creation time.
                    if(KingdomDataPoolManager.instance.GetPrevKingdomSchedule(KingdomBattleScheduleType.Season, kingdomRankingInfoData_previousSeason.rankingNo, out startTime_previousSeason, out endTime_previousSeason) == true) {
                        System.DateTime kingdomCreatedTime_Season = Util.ConvertUnixTimeToDateTime(kingdomCreatedTime);

                        if(endTime_previousSeason > kingdomCreatedTime_Season) {
                            isAbleKingdomCreatedTime = true;
                        }
                    }
                }
                if(isAbleKingdomCreatedTime == true && kingdomRankingInfoData_previousSeason != null) {
                    //보상 체크
                    kingdomRankingRewardData = KingdomDataPoolManager.instance.GetRankingRewardDataByKingdomBattleScheduleType(kingdomNo, KingdomBattleScheduleType.Season);
                    if(kingdomRankingRewardData != null) {
                        if(kingdomRankingInfoData_previousSeason.rankingNo != kingdomRankingRewardData.lastRankingNo) {
                            return kingdomRankingInfoData_previousSeason;
                        }
                    } else {
                        return kingdomRankingInfoData_previousSeason;
                    }
                }
            }

            // Member checks run for every user, including kings whose kingdom checks found
            // nothing, and compare against member reward records keyed by userNo.
            KingdomRankingMemberRewardData kingdomRankingMemberRewardData = null;

            //Round
            isAbleKingdomCreatedTime = false;
            if(kingdomRankingInfoData_previousRound != null) {
                System.DateTime? startTime_previousRound = null;
                System.DateTime? endTime_previousRound = null;

                if(KingdomDataPoolManager.instance.GetPrevKingdomSchedule(KingdomBattleScheduleType.Round, kingdomRankingInfoData_previousRound.rankingNo, out startTime_previousRound, out endTime_previousRound) == true) {
                    // Eligibility here uses the join time from the user's stored kingdom data
                    // instead of the kingdomCreatedTime argument, so a round that ended no later
                    // than the join time gives no member reward.
                    System.DateTime kingdomJoinTime_Round = Util.ConvertUnixTimeToDateTime(GSingleton<StorageUser>.instance.userData.kingdomUserData.kingdomJoinTime);

                    if(endTime_previousRound > kingdomJoinTime_Round) {
                        isAbleKingdomCreatedTime = true;
                    }
                }
            }
            if(isAbleKingdomCreatedTime == true && kingdomRankingInfoData_previousRound != null) {
                //보상 체크
                kingdomRankingMemberRewardData = KingdomDataPoolManager.instance.GetRankingMemberRewardDataByKingdomBattleScheduleType(userNo, KingdomBattleScheduleType.Round);
                if(kingdomRankingMemberRewardData != null) {
                    // Same lastRankingNo rule as the kingdom check, but against the user's own
                    // record.
                    if(kingdomRankingInfoData_previousRound.rankingNo != kingdomRankingMemberRewardData.lastRankingNo) {
                        return kingdomRankingInfoData_previousRound;
                    }
                } else {
                    return kingdomRankingInfoData_previousRound;
                }
            }
            //Season
            isAbleKingdomCreatedTime = false;
            if(kingdomRankingInfoData_previousSeason != null) {
                System.DateTime? startTime_previousSeason = null;
                System.DateTime? endTime_previousSeason = null;

                // The season member check is identical to the round one except for the schedule
                // type.
                if(KingdomDataPoolManager.instance.GetPrevKingdomSchedule(KingdomBattleScheduleType.Season, kingdomRankingInfoData_previousSeason.rankingNo, out startTime_previousSeason, out endTime_previousSeason) == true) {
                    System.DateTime kingdomJoinTime_Season = Util.ConvertUnixTimeToDateTime(GSingleton<StorageUser>.instance.userData.kingdomUserData.kingdomJoinTime);

                    if(endTime_previousSeason > kingdomJoinTime_Season) {
                        isAbleKingdomCreatedTime = true;
                    }
                }
            }
            if(isAbleKingdomCreatedTime == true && kingdomRankingInfoData_previousSeason != null) {
                //보상 체크
                kingdomRankingMemberRewardData = KingdomDataPoolManager.instance.GetRankingMemberRewardDataByKingdomBattleScheduleType(userNo, KingdomBattleScheduleType.Season);
                if(kingdomRankingMemberRewardData != null) {
                    if(kingdomRankingInfoData_previousSeason.rankingNo != kingdomRankingMemberRewardData.lastRankingNo) {
                        return kingdomRankingInfoData_previousSeason;
                    }
                } else {
                    return kingdomRankingInfoData_previousSeason;
                }
            }

            // Null means nothing is claimable: no previous ranking, no matching previous schedule,
            // an end time not after the creation or join time, or a lastRankingNo equal to the
            // ranking number.
            return null;
        }


        /// <summary>
        /// 현재 받을수 있는 세력전 보상이 있는지 여부
        /// </summary>
        /// <param name="kingdomNo"></param>
        /// <param name="userNo"></param>
        /// <returns></returns>
        public bool IsReceivAbleKingdomBattleReward(ulong kingdomNo, ulong userNo, string kingdomCreatedTime)
        {
            // Only tests the result for null, so it runs the full check of
            // GetReceivAbleKingdomRankingInfoData and has the same need for previously loaded
            // rankings, schedules and reward records.
            if(GetReceivAbleKingdomRankingInfoData(kingdomNo, userNo, kingdomCreatedTime) == null) {
                return false;
            } else {
                return true;
            }
        }

        
    }
}
