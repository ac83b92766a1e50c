using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
	#region **Base class**

	/// <summary>
	/// 튜토리얼 기본 구조.
	/// </summary>
	/// <remarks>
	/// 튜토리얼 Sheet를 전용으로 읽는 구조입니다.<br/>
	/// </remarks>
	public class TableTutorialData
	{

		protected int _no;
		protected QuestTargetType _tutorialLimitCondition;
		protected int _limitLevel;
		protected int _limitTutorialBattleWin;
		protected int _tutorialSave;
		protected PauseType _pauseType;
		protected SkipButtonExposure _skipButtonExposure;
		protected TutorialSkipType _skipSection;
		protected int _nextTutorialLink;
		protected float _delayTime;
		protected float _tutorialKeepTime;
		protected string _tutorialPrefabRoute;
		protected string _prefabString;
		protected float _prefabXLocation;
		protected float _prefabYLocation;
		protected string _tutorialHandUIRoute;
		protected string _tutorialHandIMG;
		protected FingerType _fingerType;
		protected FingerUIType _fingerUIType;
		protected FingerAnchorType _fingerAnchorType;
		protected int _fingerAngle;
		protected float _xLocation;
		protected float _yLocation;
		protected string _tutorialCharacterUIRoute;
		protected string _tutorialCharacterIMG;
		protected float _characterXLocation;
		protected float _characterYLocation;
		protected TutorialCharacterDirectionType _tutorialCharacterDirection;
		protected string _tutorialText;
		protected float _textXLocation;
		protected float _textYLocation;
		protected LadderTier _tutorialSeasonPromotion;
		protected List<int> _tutorialRewardList = new List<int>();
		protected List<int> _tutorialRewardCountList = new List<int>();

		/// <summary>
		/// A row needs at least 38 tab-separated cells, indexes 0 to 37; a shorter row throws
		/// IndexOutOfRangeException, and a non-numeric numeric cell throws FormatException.
		/// </summary>
		public TableTutorialData (string[] splitData)
		{

			_no = Convert.ToInt32(splitData[0]);
			_tutorialLimitCondition = (QuestTargetType)Convert.ToInt32(splitData[1]);
			_limitLevel = Convert.ToInt32(splitData[2]);
			_limitTutorialBattleWin = Convert.ToInt32(splitData[3]);
			_tutorialSave = Convert.ToInt32(splitData[4]);
			_pauseType = (PauseType)Convert.ToInt32(splitData[5]);
			_skipButtonExposure = (SkipButtonExposure)Convert.ToInt32(splitData[6]);
			_skipSection = (TutorialSkipType)Convert.ToInt32(splitData[7]);
			_nextTutorialLink = Convert.ToInt32(splitData[8]);
			_delayTime = Convert.ToSingle(splitData[9]);
			_tutorialKeepTime = Convert.ToSingle(splitData[10]);
			_tutorialPrefabRoute = splitData[11];
			_prefabString = splitData[12];
			_prefabXLocation = Convert.ToSingle(splitData[13]);
			_prefabYLocation = Convert.ToSingle(splitData[14]);
			_tutorialHandUIRoute = splitData[15];
			_tutorialHandIMG = splitData[16];
			_fingerType = (FingerType)Convert.ToInt32(splitData[17]);
			_fingerUIType = (FingerUIType)Convert.ToInt32(splitData[18]);
			_fingerAnchorType = (FingerAnchorType)Convert.ToInt32(splitData[19]);
			_fingerAngle = Convert.ToInt32(splitData[20]);
			_xLocation = Convert.ToSingle(splitData[21]);
			_yLocation = Convert.ToSingle(splitData[22]);
			_tutorialCharacterUIRoute = splitData[23];
			_tutorialCharacterIMG = splitData[24];
			_characterXLocation = Convert.ToSingle(splitData[25]);
			_characterYLocation = Convert.ToSingle(splitData[26]);
			_tutorialCharacterDirection = (TutorialCharacterDirectionType)Convert.ToInt32(splitData[27]);
			_tutorialText = splitData[28];
			_textXLocation = Convert.ToSingle(splitData[29]);
			_textYLocation = Convert.ToSingle(splitData[30]);
			_tutorialSeasonPromotion = (LadderTier)Convert.ToInt32(splitData[31]);

			// Rewards come in three id/count column pairs; -1 marks an empty slot and is left out
			// of the list, so both lists hold 0 to 3 entries.
			if (splitData[32] != "-1")
				_tutorialRewardList.Add(Convert.ToInt32(splitData[32]));
			if (splitData[33] != "-1")
				_tutorialRewardCountList.Add(Convert.ToInt32(splitData[33]));
			if (splitData[34] != "-1")
				_tutorialRewardList.Add(Convert.ToInt32(splitData[34]));
			if (splitData[35] != "-1")
				_tutorialRewardCountList.Add(Convert.ToInt32(splitData[35]));
			if (splitData[36] != "-1")
				_tutorialRewardList.Add(Convert.ToInt32(splitData[36]));
			if (splitData[37] != "-1")
				_tutorialRewardCountList.Add(Convert.ToInt32(splitData[37]));

		}
		public int no
		{
			get
			{
				return _no;
			}
		}
		public QuestTargetType tutorialLimitCondition
		{
			get
			{
				return _tutorialLimitCondition;
			}
		}
		public int limitLevel
		{
			get
			{
				return _limitLevel;
			}
		}
		public int limitTutorialBattleWin
		{
			get
			{
				return _limitTutorialBattleWin;
			}
		}
		public int tutorialSave
		{
			get
			{
				return _tutorialSave;
			}
		}
		public PauseType pauseType
		{
			get
			{
				return _pauseType;
			}
		}
		public SkipButtonExposure skipButtonExposure
		{
			get
			{
				return _skipButtonExposure;
			}
		}
		public TutorialSkipType skipSection
		{
			get
			{
				return _skipSection;
			}
		}
		public int nextTutorialLink
		{
			get
			{
				return _nextTutorialLink;
			}
		}
		public float delayTime
		{
			get
			{
				return _delayTime;
			}
		}
		public float tutorialKeepTime
		{
			get
			{
				return _tutorialKeepTime;
			}
		}
		public string tutorialPrefabRoute
		{
			get
			{
				return _tutorialPrefabRoute;
			}
		}
		public string prefabString
		{
			get
			{
				return _prefabString;
			}
		}
		public float prefabXLocation
		{
			get
			{
				return _prefabXLocation;
			}
		}
		public float prefabYLocation
		{
			get
			{
				return _prefabYLocation;
			}
		}
		public string tutorialHandUIRoute
		{
			get
			{
				return _tutorialHandUIRoute;
			}
		}
		public string tutorialHandIMG
		{
			get
			{
				return _tutorialHandIMG;
			}
		}
		public FingerType fingerType
		{
			get
			{
				return _fingerType;
			}
		}
		public FingerUIType fingerUIType
		{
			get
			{
				return _fingerUIType;
			}
		}
		public FingerAnchorType fingerAnchorType
		{
			get
			{
				return _fingerAnchorType;
			}
		}
		public int fingerAngle
		{
			get
			{
				return _fingerAngle;
			}
		}
		public float xLocation
		{
			get
			{
				return _xLocation;
			}
		}
		public float yLocation
		{
			get
			{
				return _yLocation;
			}
		}
		public string tutorialCharacterUIRoute
		{
			get
			{
				return _tutorialCharacterUIRoute;
			}
		}
		public string tutorialCharacterIMG
		{
			get
			{
				return _tutorialCharacterIMG;
			}
		}
		public float characterXLocation
		{
			get
			{
				return _characterXLocation;
			}
		}
		public float characterYLocation
		{
			get
			{
				return _characterYLocation;
			}
		}
		public TutorialCharacterDirectionType tutorialCharacterDirection
		{
			get
			{
				return _tutorialCharacterDirection;
			}
		}
		public string tutorialText
		{
			get
			{
				return _tutorialText;
			}
		}
		public float textXLocation
		{
			get
			{
				return _textXLocation;
			}
		}
		public float textYLocation
		{
			get
			{
				return _textYLocation;
			}
		}
		public LadderTier tutorialSeasonPromotion
		{
			get
			{
				return _tutorialSeasonPromotion;
			}
		}



		public List<int> tutorialRewardList
		{
			get
			{
				return _tutorialRewardList;
			}
		}
		public List<int> tutorialRewardCountList
		{
			get
			{
				return _tutorialRewardCountList;
			}
		}

		/// <summary>
		/// Only the first localized column is used; it replaces the text read from the base sheet.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_tutorialText = localizeString[0];
		}
	}

	#endregion

	/// <summary>
	/// 튜토리얼 테이블 관리 시스템
	/// </summary>
	/// <remarks>
	/// <c>_sheet</c>는 튜토리얼 테이블 리스트, <br/>
	/// <c>_stringSheet</c>는 튜토리얼에 사용할 string 형식의 테이블 리스트<br/>
	/// 에 해당합니다.<br/>
	/// </remarks>
	class TableTutorial : TableSingleton<TableTutorial>
	{
		LocalizingNations _localize;
		Dictionary<int, List<string>> _stringSheet = new Dictionary<int, List<string>>();

		Dictionary<int, TableTutorialData> _sheet = new Dictionary<int, TableTutorialData>();

		public TableTutorial()
		{
			// The base sheet is loaded first; ReloadStringSheet at the end writes localized text
			// over the text read here.
			string fileSourcePath = "tabledata/702_Tutorial";
			TextAsset sourceTable = ResourceLoader.LoadResource<TextAsset>(fileSourcePath, true);

			string[] stringValue = sourceTable.text.Split('\n');

			// Row 0 is the header line and is skipped.
			for (int i = 1; i < stringValue.Length; i++)
			{
				// Keeps only the part before any carriage return, so files saved with CRLF line
				// endings parse the same as LF.
				string[] splitString = stringValue[i].Split('\r');
				string[] splitData = splitString[0].Split('\t');

				// Blank lines, including the empty string after a trailing newline, split into a
				// single cell and are skipped.
				if (splitData.Length <= 1)
					continue;

				TableTutorialData newData = new TableTutorialData(splitData);

				// Rows are keyed by their own number column, not by line position; a repeated
				// number throws ArgumentException and stops the load.
				_sheet.Add(newData.no, newData);
			}

			// Localized text is applied right away so that the tutorial text holds the current
			// language from the start.
			ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
		}
		/// <summary>
		/// 현재 string Table의 나라 파일
		/// </summary>
		public LocalizingNations localize
		{
			get
			{
				return _localize;
			}
		}
		/// <summary>
		/// 튜토리얼 테이블의 행(>)의 총 개수를 반환
		/// </summary>
		/// <returns>튜토리얼 테이블 Row 카운터</returns>
		public static int GetTableCount()
		{
			// Counts the rows loaded into the dictionary, which skips blank lines and the header.
			return instance._sheet.Count;
		}
		/// <summary>
		/// 인덱스에 맞는 튜토리얼 테이블 데이터 가져오기
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><see cref="TableTutorialData"/></returns>
		public static TableTutorialData GetData(int tableNo)
		{
			// The only lookup here that returns null for an unknown row number instead of
			// throwing.
			if (instance._sheet.ContainsKey(tableNo) == false)
				return null;

			return instance._sheet[tableNo];
		}
		/// <summary>
		/// 튜토리얼 테이블 오브젝트인 _sheet를 가져옴
		/// </summary>
		/// <returns><c>_sheet</c></returns>
		public static Dictionary<int, TableTutorialData> GetSheet()
		{
			// Returns the live dictionary, not a copy; changes made by callers affect every other
			// lookup.
			return instance._sheet;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_no</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_no</c></returns>
		public static int GetNo(int tableNo)
		{
			// Every getter below logs a missing key but still indexes the dictionary, so an
			// unknown row number logs and then throws KeyNotFoundException. Use GetData when a
			// missing row should give null.
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].no;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialLimitCondition</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_tutorialLimitCondition</c></returns>
		public static QuestTargetType GetTutorialLimitCondition(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].tutorialLimitCondition;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_limitLevel</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_limitLevel</c></returns>
		public static int GetLimitLevel(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].limitLevel;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_limitTutorialBattleWin</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_limitTutorialBattleWin</c></returns>
		public static int GetLimitTutorialBattleWin(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].limitTutorialBattleWin;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialSave</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_tutorialSave</c></returns>
		public static int GetTutorialSave(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].tutorialSave;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_pauseType</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_pauseType</c></returns>
		public static PauseType GetPauseType(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].pauseType;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_skipButtonExposure</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_skipButtonExposure</c></returns>
		public static SkipButtonExposure GetSkipButtonExposure(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].skipButtonExposure;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_skipSection</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_skipSection</c></returns>
		public static TutorialSkipType GetSkipSection(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].skipSection;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_nextTutorialLink</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_nextTutorialLink</c></returns>
		public static int GetNextTutorialLink(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].nextTutorialLink;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_delayTime</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_delayTime</c></returns>
		public static float GetDelayTime(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].delayTime;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialKeepTime</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_tutorialKeepTime</c></returns>
		public static float GetTutorialKeepTime(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].tutorialKeepTime;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialPrefabRoute</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_tutorialPrefabRoute</c></returns>
		public static string GetTutorialPrefabRoute(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].tutorialPrefabRoute;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_prefabString</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_prefabString</c></returns>
		public static string GetPrefabString(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].prefabString;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_prefabXLocation</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_prefabXLocation</c></returns>
		public static float GetPrefabXLocation(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].prefabXLocation;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_prefabYLocation</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_prefabYLocation</c></returns>
		public static float GetPrefabYLocation(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].prefabYLocation;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialHandUIRoute</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_tutorialHandUIRoute</c></returns>
		public static string GetTutorialHandUIRoute(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].tutorialHandUIRoute;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialHandIMG</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_tutorialHandIMG</c></returns>
		public static string GetTutorialHandIMG(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].tutorialHandIMG;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_fingerType</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_fingerType</c></returns>
		public static FingerType GetFingerType(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].fingerType;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_fingerUIType</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_fingerUIType</c></returns>
		public static FingerUIType GetFingerUIType(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].fingerUIType;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_fingerAnchorType</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_fingerAnchorType</c></returns>
		public static FingerAnchorType GetFingerAnchorType(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].fingerAnchorType;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_fingerAngle</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_fingerAngle</c></returns>
		public static int GetFingerAngle(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].fingerAngle;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_xLocation</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_xLocation</c></returns>
		public static float GetXLocation(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].xLocation;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_yLocation</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_yLocation</c></returns>
		public static float GetYLocation(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].yLocation;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialCharacterUIRoute</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_tutorialCharacterUIRoute</c></returns>
		public static string GetTutorialCharacterUIRoute(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].tutorialCharacterUIRoute;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialCharacterIMG</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_tutorialCharacterIMG</c></returns>
		public static string GetTutorialCharacterIMG(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].tutorialCharacterIMG;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_characterXLocation</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_characterXLocation</c></returns>
		public static float GetCharacterXLocation(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].characterXLocation;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_characterYLocation</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_characterYLocation</c></returns>
		public static float GetCharacterYLocation(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].characterYLocation;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialCharacterDirection</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_tutorialCharacterDirection</c></returns>
		public static TutorialCharacterDirectionType GetTutorialCharacterDirection(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].tutorialCharacterDirection;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialText</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_tutorialText</c></returns>
		public static string GetTutorialText(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			// Text is refreshed lazily whenever the string loader's language has changed since the
			// last load, so a language switch takes effect on the next call without rebuilding the
			// table.
			if (instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
				instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);

			return instance._sheet[tableNo].tutorialText;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_textXLocation</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_textXLocation</c></returns>
		public static float GetTextXLocation(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].textXLocation;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_textYLocation</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_textYLocation</c></returns>
		public static float GetTextYLocation(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].textYLocation;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialSeasonPromotion</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_tutorialSeasonPromotion</c></returns>
		public static LadderTier GetTutorialSeasonPromotion(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].tutorialSeasonPromotion;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialRewardList</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_tutorialRewardList</c></returns>
		public static List<int> GetTutorialRewardList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].tutorialRewardList;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialRewardList</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <param name="order"><c>_tutorialRewardList</c> 인덱스</param>
		/// <returns><c>_tutorialRewardList</c></returns>
		public static int GetTutorialRewardByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			// order is a position in the filtered list, not a sheet slot: with columns 32, 34, 36
			// as -1, 5, 7, order 0 gives 5. Out of range throws ArgumentOutOfRangeException.
			return instance._sheet[tableNo].tutorialRewardList[order];
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialRewardCountList</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <returns><c>_tutorialRewardCountList</c></returns>
		public static List<int> GetTutorialRewardCountList(int tableNo)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			return instance._sheet[tableNo].tutorialRewardCountList;
		}
		/// <summary>
		/// <see cref="TableTutorialData"/>의 <c>_tutorialRewardCountList</c> 값을 가져오는 메서드.
		/// </summary>
		/// <param name="tableNo">테이블 인덱스</param>
		/// <param name="order"><c>_tutorialRewardCountList</c> 인덱스</param>
		public static int GetTutorialRewardCountByOrder(int tableNo, int order)
		{
			if (instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);

			// Indexes the count list by the same filtered position, so a reward and its count line
			// up only if both columns of a pair are -1 or both are set.
			return instance._sheet[tableNo].tutorialRewardCountList[order];
		}


		/// <summary>
		/// <c>TableTutorialData</c> String Table의 데이터 리로드(불러오기)
		/// </summary>
		/// <param name="nation"><see cref="LocalizingNations"/></param>
		public void ReloadStringSheet(LocalizingNations nation)
		{
			// Reloading the same nation is skipped, so calling this on every text lookup costs
			// only a comparison after the first load.
			if (_localize == nation)
				return;

			// _localize is set before the file is read, so if loading throws, later calls with the
			// same nation return early and the text stays partly translated.
			_localize = nation;

			_stringSheet.Clear();

			string fileSourcePath = "tabledatalocalize/702_Tutorial_" + nation.ToString();
			TextAsset sourceTable = ResourceLoader.LoadResource<TextAsset>(fileSourcePath, true);

			string[] stringValue = sourceTable.text.Split('\n');

			for (int i = 1; i < stringValue.Length; i++)
			{
				string[] splitString = stringValue[i].Split('\r');
				string[] splitData = splitString[0].Split('\t');

				if (splitData.Length <= 1)
					continue;

				int no = 0;

				// A row whose first column is not a number is logged and skipped instead of
				// aborting the whole reload; only this column is guarded this way.
				try {
					no = Convert.ToInt32(splitData[0]);
				} catch (Exception e) {
					Debug.LogError("[TableTutorialData] ReloadStringSheet Exception, Message = " + e.Message + " Line = " + i);
					continue;
				}

				List<string> str = new List<string>();

				for (int j = 1; j < splitData.Length; j++)
				{
					// Sheet cells store line breaks as the two characters backslash and n; they
					// are turned into real newlines here. Column 0 is the row number, so str[0] is
					// the first text column.
					str.Add(splitData[j].Replace("\\n", "\n"));
				}

				if (_stringSheet.ContainsKey(no))
					Debug.LogError("[TableTutorialData] ReloadStringSheet, 702_Tutorial_" + nation.ToString() + " has same key. Key= " + no);

				// Dictionary.Add throws on a repeated row number, so the error logged just above
				// is followed by an exception that stops the reload partway.
				_stringSheet.Add(no, str);

				// The base row must already exist in _sheet; a localized row number with no base
				// row throws KeyNotFoundException here, and any rows after it in this file are
				// left untranslated.
				_sheet[no].ChangeLocalizeData(str);
			}
		}
	}
}
