using UnityEngine;
using System.Collections.Generic;
using System;

namespace QUADABEX
{
	// Ladder Tier별 데이터
	internal class TableLadderTier : TableSingleton<TableLadderTier>
	{
		private LocalizingNations _localize;
		private Dictionary<int, List<string>>			_stringSheet = new Dictionary<int, List<string>>();
		private Dictionary<int, TableLadderTierData>	_sheet = new Dictionary<int, TableLadderTierData>();
	
		public TableLadderTier()
		{
			// Resources 폴더 안에 파일이름을 통해 불러온다.
			string asset = "tabledata/301_LadderTier";
			
			// 객체 형태로 에셋을 가져온다.
			TextAsset data = ResourceLoader.LoadResource<TextAsset>(asset, true);
		
			// 한 줄 단위로 짜른다.
			string[] tokenRow = data.text.Split('\n');
	
			// Row 0 is the column header, so parsing starts at row 1.
			for(int i = 1; i < tokenRow.Length; i++)
			{
				// 엑셀에서 미리 \t를 Tap으로 바꾼 이유가 바로 여기에 있다.
				string[] tokenCell = tokenRow[i].Split('\r');
				
				// Splitting on '\r' first drops the carriage return of CRLF line endings, so the
				// last cell does not carry a stray '\r'.
				string[] cell = tokenCell[0].Split('\t');

				// A blank or trailing line splits into a single cell and is skipped rather than
				// parsed.
				if(cell.Length <= 1)
					continue;
		
				TableLadderTierData elem = new TableLadderTierData(cell);
				
				// Dictionary.Add throws on a duplicate no, so every tier number in the sheet must
				// be unique or construction fails.
				_sheet.Add(elem.no, elem);
			}
			// The localized names are loaded only after _sheet is filled, because
			// ReloadStringSheet writes into existing rows by key.
			ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
		}

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		public static int GetTableCount()
		{
			return instance._sheet.Count;			
		}
		
		/// <summary>
		/// Returns null for an unknown key instead of throwing; the other getters only log and then
		/// throw on the indexer.
		/// </summary>
		public static TableLadderTierData GetData(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				return null;

			return instance._sheet[tableNo];
		}

		/// <summary>
		/// Returns the live dictionary, so a caller that modifies it changes the table for
		/// everyone.
		/// </summary>
		public static Dictionary<int, TableLadderTierData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// For an unknown key this logs an error and then the indexer still throws
		/// KeyNotFoundException; the same holds for every getter below that follows this pattern.
		/// </summary>
		public static int GetNo(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].no;
		}

		// 리그 타입
		public static LadderTier GetLadderTier(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].ladderTier;
		}
	
		// 리그 이름
		public static string GetTierNameString(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			// If the language changed since the last load, the localized strings are reloaded
			// before the name is read, so the returned text matches the current language.
			if(instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
				instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
			
			return instance._sheet[tableNo].tierNameString;
		}

		// 리그 종료 승수 보정 보상
		public static int GetLeagueEndCalibrationTrophy(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].leagueEndCalibrationTrophy;
		}

		// 리그 종료 티어 보상
		public static int GetLeagueTierReward(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].leagueTierReward;
		}

		// 승급 순위 산출 타입
		public static RankCalculationType GetRiseRankCalculationType(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].riseRankCalculationType;
		}

		// 승급 필요 트로피
		public static int GetNeedLadderPoint(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].needLadderPoint;
		}

		// 강등 순위 산출 타입
		public static RankCalculationType GetFallRankCalculationType(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].fallRankCalculationType;
		}

		// 강등 기준 승수
		public static int GetDemotionLadderPoint(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].demotionLadderPoint;
		}

		// 로비 가이드 캐릭터
		public static string GetLobbyGuideCharacter(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].lobbyGuideCharacter;
		}

		// 가이드 캐릭터 음성
		public static string GetGuideCharacterSound(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].guideCharacterSound;
		}

		// 시나리오 UI 프리팹
		public static string GetScenarioPrefab(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].scenarioPrefab;
		}

		// 배경 프리팹
		public static string GetLobbyResourcePrefab(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].lobbyResourcePrefab;
		}

		// 배경 프리팹 이름
		public static string GetLobbyResourceName(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			// Same language check as in GetTierNameString, because this value also comes from the
			// localized sheet.
			if(instance.localize != TableSingleton<StringTableLoader>.instance.localizing)
				instance.ReloadStringSheet(TableSingleton<StringTableLoader>.instance.localizing);
			
			return instance._sheet[tableNo].lobbyResourceName;
		}

		// Lobby 전환 시 필요한 이펙트 시작 아이콘
		public static string GetLobbyResourceIPIcon(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].lobbyResourceIPIcon;
		}

		// 간이지도 리소스 경로
		public static string GetDioramaMapResourceRoute(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].dioramaMapResourceRoute;
		}

		// 간이지도 리소스 이름
		public static string GetDioramaMapResourceName(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].dioramaMapResourceName;
		}

		// 보상 상점 아이템 번호
		public static int GetRewardShopItemNo(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].rewardShopItemNo;
		}

		// 보상을 받기 위한 필요 포인트
		public static int GetNeedTilePointForReward(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].needTilePointForReward;
		}

		// 승자보너스 비율
		public static int GetWinnerTileBonusRate(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].winnerTileBonusRate;
		}

		// 필드 유닛
		public static int GetCastleUnitNo(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].castleUnitNo;
		}

		// 진지 유닛
		public static int GetGuardianUnitNo(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].guardianUnitNo;
		}

		// 상점 카드에서 고정 판매 될 카드(설정한 순서대로 나온다)
		public static List<int> GetShopCardFixedDataList(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].shopCardFixedDataList;
		}	

		// 상점 카드에서 고정 판매 될 카드(설정한 순서대로 나온다)
		public static int GetShopCardFixedDataByOrder(int tableNo, int order)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			// order is a zero-based index into the list; a value outside the list throws
			// ArgumentOutOfRangeException. The other ByOrder getters follow the same rule.
			return instance._sheet[tableNo].shopCardFixedDataList[order];
		}	

		// 상점 부스터에서 고정 판매 될 부스터(설정한 순서대로 나온다)
		public static List<int> GetShopBoosterFixedDataList(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].shopBoosterFixedDataList;
		}	

		// 상점 부스터에서 고정 판매 될 부스터(설정한 순서대로 나온다)
		public static int GetShopBoosterFixedDataByOrder(int tableNo, int order)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].shopBoosterFixedDataList[order];
		}	

		// 리그 원정대 칸별 비율( 설정한 순서대로 나온다)
		public static List<int> GetFixedDataIncreaseList(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].fixedDataIncreaseList;
		}	

		// 리그 원정대 칸별 비율( 설정한 순서대로 나온다)
		public static int GetFixedDataIncreaseByOrder(int tableNo, int order)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].fixedDataIncreaseList[order];
		}	

		// 상점 캔디에서 고정 판매 될 캔디(설정한 순서대로 나온다)
		public static List<int> GetShopCandyFixedDataList(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].shopCandyFixedDataList;
		}	

		// 상점 캔디에서 고정 판매 될 캔디(설정한 순서대로 나온다)
		public static int GetShopCandyFixedDataByOrder(int tableNo, int order)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].shopCandyFixedDataList[order];
		}	

		// 상점 골드에서 고정 판매 될 골드(설정한 순서대로 나온다)
		public static List<int> GetShopGoldFixedDataList(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].shopGoldFixedDataList;
		}	

		// 상점 골드에서 고정 판매 될 골드(설정한 순서대로 나온다)
		public static int GetShopGoldFixedDataByOrder(int tableNo, int order)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].shopGoldFixedDataList[order];
		}	

		// 상점 버프에서 고정 판매 될 버프(설정한 순서대로 나온다)
		public static List<int> GetShopBuffFixedDataList(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].shopBuffFixedDataList;
		}	

		// 상점 버프에서 고정 판매 될 버프(설정한 순서대로 나온다)
		public static int GetShopBuffFixedDataByOrder(int tableNo, int order)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].shopBuffFixedDataList[order];
		}	

		// 상점 카드에서 특정 유닛만 나오도록 고정한다(단, 유닛만 판매되는 시간대에만 적용함)
		public static List<int> GetAppearUnitList(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].appearUnitList;
		}	

		// 상점 카드에서 특정 유닛만 나오도록 고정한다(단, 유닛만 판매되는 시간대에만 적용함)
		public static int GetAppearUnitByOrder(int tableNo, int order)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].appearUnitList[order];
		}	

		// 간이지도에서 지정할 카드 형태를 순서대로 지정하는 것
		public static List<int> GetDioramaCardListList(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].dioramaCardListList;
		}	

		// 간이지도에서 지정할 카드 형태를 순서대로 지정하는 것
		public static int GetDioramaCardListByOrder(int tableNo, int order)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].dioramaCardListList[order];
		}	

		// 훈련장 마다,사용해야 할 AI 탭 데이터의 링크
		public static List<int> GetTrainingAILinkList(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].trainingAILinkList;
		}	

		// 훈련장 마다,사용해야 할 AI 탭 데이터의 링크
		public static int GetTrainingAILinkByOrder(int tableNo, int order)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].trainingAILinkList[order];
		}	

		public static List<int> GetSoundTableLinkList(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].soundTableLinkList;
		}	

		public static int GetSoundTableLinkByOrder(int tableNo, int order)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].soundTableLinkList[order];
		}	

	/// <summary>
	/// Does nothing if nation is already loaded. Otherwise it replaces every localized string in
	/// the rows, so it can be called on every lookup without cost.
	/// </summary>
	public void ReloadStringSheet(LocalizingNations nation)
		{
			if(_localize == nation)
				return;
			
			// _localize is set before the file is read, so if loading fails partway, later calls
			// with the same nation will not retry.
			_localize = nation;
			
			_stringSheet.Clear();
			// The file name is built from the enum name, so each LocalizingNations value needs a
			// resource whose name matches exactly.
			string asset = "tabledatalocalize/301_LadderTier_" + nation.ToString(); 
			TextAsset data = ResourceLoader.LoadResource<TextAsset>(asset, true);
			string[] tokenRow = data.text.Split('\n');
			for(int i = 1; i < tokenRow.Length; i++)
			{
				string[] tokenCell = tokenRow[i].Split('\r');
				string[] cell = tokenCell[0].Split('\t');
				if(cell.Length <= 1)
					continue;
				int no = 0;
				try{
					// A row whose key is not a number is logged with its row index and skipped, so
					// one bad line does not stop the others.
					no = Convert.ToInt32(cell[0]);
				}
				catch(Exception ex)
				{
					Debug.LogError("[TableLadderTierData] ReloadStringSheet Exception, Message = " + ex.Message + " Line = " + i);
					continue;
				}
					
				// 첫 번호는 키이니 패스한다.
				List<string> stringElem = new List<string>();
				for(int j = 1; j < cell.Length; j++)
				{
					// The sheet stores a line break as the two characters backslash and n; they
					// are turned into a real newline here.
					stringElem.Add(cell[j].Replace("\\n", "\n"));
				}
				// A duplicate key is logged, but the Add below still throws, so the localized file
				// must not repeat a key.
				if(_stringSheet.ContainsKey(no))
					Debug.LogError("[TableLadderTierData] ReloadStringSheet, 301_LadderTier_" + nation.ToString() + " has same key. Key= " + no);
				
				_stringSheet.Add(no, stringElem);
				// Every key in the localized file must also exist in 301_LadderTier, or the
				// indexer throws.
				_sheet[no].ChangeLocalizeData(stringElem);
			}
		}	
	}
} // end QUADABEX
