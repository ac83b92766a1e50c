/*
 * Holds league season schedules received from the server and answers start and end time lookups by
 * season number. LeagueScheduleData wraps one schedule, built from an HTTPResponse by
 * ConvertToData and refreshed in place by UpdateData. LeagueDataManager keeps two separate lists,
 * a current one filled by SetLeagueScheduleDataDictionay and a previous one filled by
 * SetLeaguePrevScheduleDataDictionay. Both are merged by season number, and GetLeagueSchedule and
 * GetPrevLeagueSchedule search them.
 */
namespace FENNODEX {
    using System.Collections.Generic;

    using QUADABEX;

    /// <summary>
    /// Exposes read-only properties; the times change only through UpdateData, and the number never
    /// changes after construction.
    /// </summary>
    public class LeagueScheduleData {
        private ulong _no;
        /// <summary>
        /// Times are kept as the strings received; the manager getters convert them through
        /// Util.ConvertUnixTimeToDateTime when they are not empty.
        /// </summary>
        private string _startTime = string.Empty;
        private string _endTime = string.Empty;

        /// <summary>
        /// Arguments are stored as given, so a null time argument overrides the empty default; the
        /// getters' IsNullOrEmpty checks handle both cases.
        /// </summary>
        public LeagueScheduleData(ulong no_, string startTime_, string endTime_) {
            this._no = no_;
            this._startTime = startTime_;
            this._endTime = endTime_;
        }

        public ulong no {
            get {
                return this._no;
            }
        }

        public string startTime {
            get {
                return this._startTime;
            }
        }

        public string endTime {
            get {
                return this._endTime;
            }
        }


        /// <summary>
        /// A null response returns null; otherwise the three fields are read by name from the
        /// response and passed to the constructor.
        /// </summary>
        public static LeagueScheduleData ConvertToData(HTTPResponse res) {
            if(res == null) {
                return null;
            }

            //시즌 번호
            ulong no = res.DecodeUInt64("no");

            //시작 시간
            string startTime = res.DecodeStr("startTime");

            //종료 시간
            string endTime = res.DecodeStr("endTime");

            LeagueScheduleData leagueScheduleData = new LeagueScheduleData(no, startTime, endTime);
            return leagueScheduleData;
        }

        public void UpdateData(LeagueScheduleData leagueScheduleData) {
            // A mismatched number is logged as an error and nothing changes; the managers below
            // call this only after matching numbers, so from them it always copies both times.
            if(_no != leagueScheduleData.no) {
                Debug.LogError("[LeagueScheduleData] UpdateData, _no is not equal.");
                return;
            }

            _startTime = leagueScheduleData.startTime;
            _endTime = leagueScheduleData.endTime;
        }
    }

    /// <summary>
    /// [AT] 리그 데이터 매니저 입니다.
    /// </summary>
    public class LeagueDataManager : GSingleton<LeagueDataManager> {
        //현재 리그전 스케쥴 데이터입니다.
        private List<LeagueScheduleData> _leagueScheduleDataList = new List<LeagueScheduleData>();

        //현재 및 이전 리그전 스케쥴 데이터입니다. for 보상류
        private List<LeagueScheduleData> _prevLeagueScheduleDataList = new List<LeagueScheduleData>();

        /// <summary>
        /// 전체 데이터 초기화(클리어) 합니다.
        /// </summary>
        public void ClearAllData() {
            // Empties both lists, so both schedule getters return false until the matching Set
            // method runs again.
            _leagueScheduleDataList.Clear();
            _prevLeagueScheduleDataList.Clear();
        }

        /// <summary>
        /// 리그전 리스트를 만듭니다.
        /// -지금으로부터 이전 및 다음은 앱에서 계산처리하기로.
        /// </summary>
        /// <param name="responseArray"></param>
        public void SetLeagueScheduleDataDictionay(HTTPResponse[] responseArray)
        {
            // A null array keeps the old list; any other array, even an empty one, clears it
            // first.
            if(responseArray == null) {
                return;
            }

            _leagueScheduleDataList.Clear();

            HTTPResponse response = null;
            LeagueScheduleData leagueScheduleData = null;

            //데이터 만들기
            for(int i = 0; i < responseArray.Length; ++i) {
                response = responseArray[i];
                leagueScheduleData = LeagueScheduleData.ConvertToData(response);

                bool isUpdated = false;
                //업데이트 처리
                for(int count = 0; count < _leagueScheduleDataList.Count; ++count) {
                    if(_leagueScheduleDataList[count].no == leagueScheduleData.no) {
                        _leagueScheduleDataList[count].UpdateData(leagueScheduleData);
                        isUpdated = true;
                        break;
                    }
                }
                //업데이트 안됐으면 추가한다.
                if(isUpdated == false) {
                    _leagueScheduleDataList.Add(leagueScheduleData);
                }
            }
        }

        /// <summary>
        /// 현재 진행중 리그전 스케쥴 데이터 리스트를 반환합니다.
        /// </summary>
        /// <param name="seasonNo"></param>
        /// <returns></returns>
        public bool GetLeagueSchedule(ulong seasonNo, out System.DateTime? startTime, out System.DateTime? endTime)
        {
            startTime = null;
            endTime = null;

            if(_leagueScheduleDataList == null) {
                return false;
            }
            // An empty list is logged as a warning and returns false with both outputs null.
            if(_leagueScheduleDataList.Count <= 0) {
                Debug.LogWarning("[LeagueDataManager] GetLeagueSchedule, _leagueScheduleDataList.Count <= 0.");
                return false;
            }

            LeagueScheduleData leagueScheduleData = null;
            LeagueScheduleData tempLeagueScheduleData = null;
            // The first entry whose number equals seasonNo is used; no match returns false.
            for(int i = 0; i < _leagueScheduleDataList.Count; ++i) {
                tempLeagueScheduleData = _leagueScheduleDataList[i];

                if(tempLeagueScheduleData.no != seasonNo) {
                    continue;
                }

                leagueScheduleData = tempLeagueScheduleData;
                break;
            }

            if(leagueScheduleData == null) {
                return false;
            }

            // A missing time string yields a null output even though the method returns true.
            if(string.IsNullOrEmpty(leagueScheduleData.startTime) == false) {
                startTime = Util.ConvertUnixTimeToDateTime(leagueScheduleData.startTime);
            }
            if(string.IsNullOrEmpty(leagueScheduleData.endTime) == false) {
                endTime = Util.ConvertUnixTimeToDateTime(leagueScheduleData.endTime);
            }

            return true;
        }

        /// <summary>
        /// 리그전 리스트를 만듭니다.
        /// -지금으로부터 이전 및 다음은 앱에서 계산처리하기로.
        /// </summary>
        /// <param name="responseArray"></param>
        public void SetLeaguePrevScheduleDataDictionay(HTTPResponse[] responseArray)
        {
            if(responseArray == null) {
                return;
            }

            // Clears only the previous-season list, so the current list filled by
            // SetLeagueScheduleDataDictionay is kept.
            _prevLeagueScheduleDataList.Clear();

            HTTPResponse response = null;
            LeagueScheduleData leagueScheduleData = null;
            //데이터 만들기
            for(int i = 0; i < responseArray.Length; ++i) {
                response = responseArray[i];
                leagueScheduleData = LeagueScheduleData.ConvertToData(response);

                bool isUpdated = false;
                //업데이트 처리
                for(int count = 0; count < _prevLeagueScheduleDataList.Count; ++count) {
                    if(_prevLeagueScheduleDataList[count].no == leagueScheduleData.no) {
                        _prevLeagueScheduleDataList[count].UpdateData(leagueScheduleData);
                        isUpdated = true;
                        break;
                    }
                }
                //업데이트 안됐으면 추가한다.
                if(isUpdated == false) {
                    _prevLeagueScheduleDataList.Add(leagueScheduleData);
                }
            }
        }

        /// <summary>
        /// 이전 진행중 리그전 스케쥴 데이터 리스트를 반환합니다.(시간 상 Current info 에서 받지 못하는 이전 정보 받기 위해서)
        /// -시즌 정적 데이터를 GET할 때 이전 스케쥴 데이 + 그 때의 스케쥴 데이터 받습니다.
        /// </summary>
        /// <param name="seasonNo"></param>
        /// <returns></returns>
        public bool GetPrevLeagueSchedule(ulong seasonNo, out System.DateTime? startTime, out System.DateTime? endTime)
        {
            startTime = null;
            endTime = null;

            if(_prevLeagueScheduleDataList == null) {
                return false;
            }
            if(_prevLeagueScheduleDataList.Count <= 0) {
                Debug.LogWarning("[LeagueDataManager] GetPrevLeagueSchedule, _prevLeagueScheduleDataList.Count <= 0.");
                return false;
            }


            LeagueScheduleData leagueScheduleData = null;
            LeagueScheduleData tempLeagueScheduleData = null;
            // Same search as GetLeagueSchedule, but over the previous-season list.
            for(int i = 0; i < _prevLeagueScheduleDataList.Count; ++i) {
                tempLeagueScheduleData = _prevLeagueScheduleDataList[i];

                if(tempLeagueScheduleData.no != seasonNo) {
                    continue;
                }

                leagueScheduleData = tempLeagueScheduleData;
                break;
            }

            if(leagueScheduleData == null) {
                return false;
            }

            if(string.IsNullOrEmpty(leagueScheduleData.startTime) == false) {
                startTime = Util.ConvertUnixTimeToDateTime(leagueScheduleData.startTime);
            }
            if(string.IsNullOrEmpty(leagueScheduleData.endTime) == false) {
                endTime = Util.ConvertUnixTimeToDateTime(leagueScheduleData.endTime);
            }

            return true;
        }
    }
}
