/*
 * Turns server HTTP responses into client-side records for kingdom rankings, player rankings and a
 * user's full profile. Each record type has a static ConvertToData that returns null for a null
 * response, decodes fields by key, and hands them to a constructor or to setters. ProfileData is
 * built in stages: its ConvertToData calls SetProfileData, then the ladder and plunder setters,
 * then the card/deck, emoticon and buff setters. Its lookup methods read the collections those
 * setters store, so that sequence must have run first. KingdomRankingData also consults static
 * tables to turn indices into a location string and a maximum member count.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using JsonFx.Json;
using QUADABEX;


namespace FENNODEX
{
	/// <summary>
	/// A read-only kingdom ranking row with every value fixed at construction. The location text
	/// and the maximum member count are derived there from static tables rather than read directly.
	/// </summary>
	public class KingdomRankingData
	{
		/// <summary>
		/// Copies the arguments, then derives two values. TableCounntyCodeString turns the location
		/// index into text. The maximum member count is the entry at kingdomMaxMemberCountIndex in
		/// the SettingMembers filter's filterValueList; for example, an index of 2 yields the third
		/// value in that list. An index outside that list throws during construction, so no row is
		/// built. The mark dictionary is stored as the same reference the caller passed.
		/// </summary>
		public KingdomRankingData(ulong kingdomNo_, 
		                          int rank_,
		                          int score_,
		                          string kingdomName_, 
		                          int kingdomLocationIndex_, 
		                          int kingdomLevel_, 
		                          string kingNickName_, 
		                          int kingdomMemberCount_,
		                          int kingdomMaxMemberCountIndex_,
		                          Dictionary<LogoType, int> kingdomMarkTableNoDictionary_)
		{
			_kingdomNo = kingdomNo_;
			_rank = rank_;
			_score = score_;
			_kingdomName = kingdomName_;
			_kingdomLocationIndex = kingdomLocationIndex_;
			_kingdomLevel = kingdomLevel_;
			_kingNickName = kingNickName_;
			_kingdomMemberCount = kingdomMemberCount_;
			_kingdomMaxMemberCountIndex = kingdomMaxMemberCountIndex_;
			_kingdomMarkTableNoDictionary = kingdomMarkTableNoDictionary_;
			
			_kingdomLocation = TableCounntyCodeString.GetLocationString(_kingdomLocationIndex);
			TableKingdomFilterData tkfd = TableKingdomFilter.GetKingdomFilterByFilterType(KingdomFilterType.SettingMembers);
			_kingdomMaxMemberCount = tkfd.filterValueList[_kingdomMaxMemberCountIndex];
		}
		
		private ulong _kingdomNo;
		public ulong kingdomNo
		{
			get{return _kingdomNo;}
		}
		
		private int _rank;
		public int rank
		{
			get{return _rank;}
		}
		
		private int _score;
		public int score
		{
			get{return _score;}
		}
		
		private string _kingdomName = string.Empty;
		public string kingdomName
		{
			get{return _kingdomName;}
		}
		
		private int _kingdomLocationIndex;
		public int kingdomLocationIndex
		{
			get{return _kingdomLocationIndex;}
		}
		
		private string _kingdomLocation = string.Empty;
		public string kingdomLocation
		{
			get{return _kingdomLocation;}
		}
		
		private int _kingdomLevel;
		public int kingdomLevel
		{
			get{return _kingdomLevel;}
		}
		
		private string _kingNickName = string.Empty;
		public string kingNickName
		{
			get{return _kingNickName;}
		}
		
		private int _kingdomMemberCount;
		public int kingdomMemberCount
		{
			get{return _kingdomMemberCount;}
		}
		
		private int _kingdomMaxMemberCountIndex;
		public int kingdomMaxMemberCountIndex
		{
			get{return _kingdomMaxMemberCountIndex;}
		}
		
		/// <summary>
		/// Derived in the constructor from the filter table, not received directly;
		/// kingdomMaxMemberCountIndex keeps the raw index used for the lookup.
		/// </summary>
		private int _kingdomMaxMemberCount;
		public int kingdomMaxMemberCount
		{
			get{return _kingdomMaxMemberCount;}
		}
		
		/// <summary>
		/// Holds table numbers per logo part. The getter returns the stored dictionary itself, so
		/// changes made through it show up in this row.
		/// </summary>
		private Dictionary<LogoType, int> _kingdomMarkTableNoDictionary;
		public Dictionary<LogoType, int> kingdomMarkTableNoDictionary
		{
			get{return _kingdomMarkTableNoDictionary;}
		}

		/// <summary>
		/// Builds one ranking row from a response object, or returns null for a null response.
		/// Every field is decoded by its key, and only kingdomName is checked with IsEmpty first,
		/// so an empty name becomes string.Empty. The mark dictionary comes from
		/// FENNODEXUtil.GetKingdomMarkTableNoDictionary on the same response.
		/// </summary>
		public static KingdomRankingData ConvertToData(HTTPResponse res)
		{
			if (res == null)
			{
				return null;
			}

			ulong kingdomNo = res.DecodeUInt64("kingdomNo");
			int rank = res.DecodeInt("rank");
			int score = res.DecodeInt("score");
			string kingdomName = string.Empty;
			if (!res.IsEmpty("kingdomName"))
			{
				kingdomName = res.DecodeStr("kingdomName");
			}

			int kingdomLocation = res.DecodeInt("kingdomLocation");
			int kingdomLevel = res.DecodeInt("kingdomLevel");
			string kingdomKing = res.DecodeStr("kingNick");
			int kingdomMemberCount = res.DecodeInt("kingdomMemberCount");
			// This value is passed as the constructor's kingdomMaxMemberCountIndex, so it is used
			// as a position in the SettingMembers filter list, not as a count.
			int kingdomMaxMemberCount = res.DecodeInt("kingdomMaxMemberCount");

			Dictionary<LogoType, int> kingdomMarkTableNoDictionary = FENNODEXUtil.GetKingdomMarkTableNoDictionary(res);

			KingdomRankingData data = new KingdomRankingData(kingdomNo, 
			                                                 rank, 
			                                                 score, 
			                                                 kingdomName, 
			                                                 kingdomLocation, 
			                                                 kingdomLevel, 
			                                                 kingdomKing, 
			                                                 kingdomMemberCount, 
			                                                 kingdomMaxMemberCount, 
			                                                 kingdomMarkTableNoDictionary);
			return data;
		}
	}
	
	/// <summary>
	/// A read-only player ranking row that includes the player's kingdom and its emblem, kept as a
	/// table number per logo part.
	/// </summary>
	public class PlayerRankingData
	{
		/// <summary>
		/// Stores the arguments and packs the five separate emblem values into a new dictionary
		/// keyed by LogoType, the same shape KingdomRankingData receives ready-made. Each call
		/// builds its own dictionary, so rows never share one.
		/// </summary>
		public PlayerRankingData(ulong userNo_, 
		                         int rank_,
		                         int score_,
		                         string nick_,
		                         int level_,
		                         ulong kingdomNo_,
		                         string kingdomName_,
		                         int			kingdomMarkPattern_			,
		                         int			kingdomMarkPatternColor_	,
		                         int			kingdomMarkSymbol_			,
		                         int			kingdomMarkSymbolColor_		,
		                         int			kingdomMarkBorder_	)
		{
			_userNo = userNo_;
			_rank = rank_;
			_score = score_;
			_nickName = nick_;
			_level = level_;
			_kingdomNo = kingdomNo_;
			_kingdomName = kingdomName_;
			
			_kingdomMarkTableNoDictionary = new Dictionary<LogoType, int>();
			_kingdomMarkTableNoDictionary.Add(LogoType.Pattern		, kingdomMarkPattern_		);
			_kingdomMarkTableNoDictionary.Add(LogoType.PatternColor	, kingdomMarkPatternColor_	);
			_kingdomMarkTableNoDictionary.Add(LogoType.Symbol		, kingdomMarkSymbol_		);
			_kingdomMarkTableNoDictionary.Add(LogoType.SymbolColor	, kingdomMarkSymbolColor_	);
			_kingdomMarkTableNoDictionary.Add(LogoType.Border		, kingdomMarkBorder_		);
			
		}
		
		private ulong _userNo;
		public ulong userNo
		{
			get{return _userNo;}
		}
		
		private int _rank;
		public int rank
		{
			get{return _rank;}
		}
		
		private int _score;
		public int score
		{
			get{return _score;}
		}
		
		private string _nickName = string.Empty;
		public string nickName
		{
			get{return _nickName;}
		}
		
		private int _level;
		public int level
		{
			get{return _level;}
		}	
		
		private ulong _kingdomNo;
		public ulong kingdomNo
		{
			get{return _kingdomNo;}
		}
		
		private string _kingdomName = string.Empty;
		public string kingdomName
		{
			get{return _kingdomName;}
		}
		
		private Dictionary<LogoType, int> _kingdomMarkTableNoDictionary;
		public Dictionary<LogoType, int> kingdomMarkTableNoDictionary
		{
			get{return _kingdomMarkTableNoDictionary;}
		}
		
		/// <summary>
		/// Decodes one player ranking row, or returns null for a null response. As with kingdoms,
		/// only kingdomName is guarded by IsEmpty, so an empty name becomes string.Empty while
		/// every other key is decoded as is. The five kingdomMark keys are decoded as plain ints
		/// and passed in the constructor's order.
		/// </summary>
		public static PlayerRankingData ConvertToData(HTTPResponse res)
		{
			if (res == null)
			{
				return null;
			}

			ulong userNo = res.DecodeUInt64("userNo");
			int rank = res.DecodeInt("rank");
			int score = res.DecodeInt("score");
			string nick = res.DecodeStr("nick");
			int level = res.DecodeInt("level");
			ulong kingdomNo = res.DecodeUInt64("kingdomNo");
			string kingdomName = string.Empty;
			if(!res.IsEmpty("kingdomName"))
			{
				kingdomName = res.DecodeStr("kingdomName");
			}
			int kingdomMarkPattern = res.DecodeInt("kingdomMarkPattern");
			int kingdomMarkPatternColor = res.DecodeInt("kingdomMarkPatternColor");
			int kingdomMarkSymbol = res.DecodeInt("kingdomMarkSymbol");
			int kingdomMarkSymbolColor = res.DecodeInt("kingdomMarkSymbolColor");
			int kingdomMarkBorder = res.DecodeInt("kingdomMarkBorder");

			PlayerRankingData data = new PlayerRankingData(userNo, 
			                                               rank, 
			                                               score, 
			                                               nick, 
			                                               level,
			                                               kingdomNo, 
			                                               kingdomName, 
			                                               kingdomMarkPattern, 
			                                               kingdomMarkPatternColor, 
			                                               kingdomMarkSymbol, 
			                                               kingdomMarkSymbolColor, 
			                                               kingdomMarkBorder);
			return data;
		}
	}
	
	/// <summary>
	/// A user's profile: overall, ladder-league and plunder statistics, kingdom membership and
	/// emblem, plus owned cards, decks, emoticons and buff items. The parameterless constructor
	/// leaves everything at defaults and nulls. Fields are filled only by the Set methods, which
	/// ConvertToData calls in sequence.
	/// </summary>
	public class ProfileData
	{
		public ProfileData()
		{

		}
		
		private ulong _userNo;
		public ulong userNo{get{return _userNo;}}
		
		private string _userNickName = string.Empty;
		public string userNickName{get{return _userNickName;}}
		
		
		private string _userID = string.Empty;
		public string userID{get{return _userID;}}
		
		private int _userLevel;
		public int userLevel{get{return _userLevel;}}
		
		/// <summary>
		/// Cast from the server's int in SetProfileData. A C# enum cast accepts any int, so an
		/// unlisted tier value is kept as is.
		/// </summary>
		private LadderTier _userTier;
		public LadderTier userTier{get{return _userTier;}}
		
		private int _userSelectedDeckIndex;
		public int userSelectedDeckIndex{get{return _userSelectedDeckIndex;}}
		
		private int _userLadderPoint;
		public int userLadderPoint{get{return _userLadderPoint;}}
		
		private int _userMaxLadderPoint;
		public int userMaxLadderPoint{get{return _userMaxLadderPoint;}}
		
		private int _userWinCount;
		public int userWinCount{get{return _userWinCount;}}
		
		private int _userLoseCount;
		public int userLoseCount{get{return _userLoseCount;}}
		
		private int _castleWinCount;
		public int castleWinCount{get{return _castleWinCount;}}
		
		/// <summary>
		/// Taken from the response as a float and stored as given; it is not recomputed from the
		/// win and lose counts.
		/// </summary>
		private float _winningRate;
		public float winningRate{get{return _winningRate;}}
		
		private bool _isInLeague;
		public bool isInLeague
		{get{return _isInLeague;}}
		
		/// <summary>
		/// Null until SetLadderProfileData runs, after which it holds whatever
		/// LeagueUserData.ConvertToData produced.
		/// </summary>
		private LeagueUserData _ladderLeagueData = null;
		public LeagueUserData ladderLeagueData{get{return _ladderLeagueData;}}
		
		// 랭킹 개편
		private int _leagueWinCount;
		public int leagueWinCount{get{return _leagueWinCount;}}
		
		private int _leagueLoseCount;
		public int leagueLoseCount{get{return _leagueLoseCount;}}
		
		private int _leagueCastleWinCount;
		public int leagueCastleWinCount{get{return _leagueCastleWinCount;}}
		
		private float _leagueWinningRate;
		public float leagueWinningRate{get{return _leagueWinningRate;}}

		// 약탈 유저 정보 추가.
		private int _plunderWinCount;
		public int plunderWinCount{get{return _plunderWinCount;}}
		
		private int _plunderLoseCount;
		public int plunderLoseCount{get{return _plunderLoseCount;}}
		
		private int _plunderCastleWinCount;
		public int plunderCastleWinCount{get{return _plunderCastleWinCount;}}
		
		private float _plunderWinningRate;
		public float plunderWinningRate{get{return _plunderWinningRate;}}
		
		private int _plunderCardCount;		// UI 상에서 '플레이어가 수집한 카드'로 표출됨
		public int plunderCardCount{get{return _plunderCardCount;}}
		
		/// <summary>
		/// ConvertToData passes 0 for all three medal counts, so profiles built from a response
		/// keep them at 0.
		/// </summary>
		private int _goldMedalCount;
		public int goldMedalCount{get{return _goldMedalCount;}}
		
		private int _silverMedalCount;
		public int silverMedalCount{get{return _silverMedalCount;}}
		
		private int _bronzeMedalCount;
		public int bronzeMedalCount{get{return _bronzeMedalCount;}}

		//from GUBuddy class
		private ulong _userKingdomNo;
		public ulong userKingdomNo
		{
			get{return _userKingdomNo;}
		}
		
		private string _userKingdomName = string.Empty;
		public string userKingdomName
		{
			get{return _userKingdomName;}
		}
		
		private int _userKingdomLevel;
		public int userKingdomLevel
		{
			get{return _userKingdomLevel;}
		}
		
		/// <summary>
		/// Five entries keyed by LogoType, rebuilt as a new dictionary on each SetProfileData call.
		/// </summary>
		private Dictionary<LogoType, int> _kingdomMarkTableNoDictionary;
		public Dictionary<LogoType, int> kingdomMarkTableNoDictionary
		{
			get{return _kingdomMarkTableNoDictionary;}
		}
		
		/// <summary>
		/// Set by SetProfileData from the response; SetKingdomMemberType can override it later.
		/// </summary>
		private KingdomMemberType _userKingdomMemberType;
		public KingdomMemberType userKingdomMemberType
		{
			get{return _userKingdomMemberType;}
		}
		
		private int _kingdomDonationQuantity;
		public int kingdomDonationQuantity
		{
			get{return _kingdomDonationQuantity;}
		}
		
		private int _indivisualDonationQuantity;
		public int indivisualDonationQuantity
		{
			get{return _indivisualDonationQuantity;}
		}
		
		private int _favoriteCardTableNo;
		public int favotiteCardTableNo
		{
			get{return _favoriteCardTableNo;}
		}

		private int _plunderFavoriteCardTableNo;
		public int plunderFavoriteCardTableNo
		{
			get{return _plunderFavoriteCardTableNo;}
		}
		
		private int _kingdomMaxRoundScore;
		public int kingdomMaxRoundScore
		{
			get{return _kingdomMaxRoundScore;}
		}
		
		private int _kingdomMaxSeasonScore;
		public int kingdomMaxSeasonScore
		{
			get{return _kingdomMaxSeasonScore;}
		}
		
		private int _kingdomMemberRoundScore;
		public int kingdomMemberRoundScore
		{
			get{return _kingdomMemberRoundScore;}
		}
		
		private int _kingdomMemberMaxRoundScore;
		public int kingdomMemberMaxRoundScore
		{
			get{return _kingdomMemberMaxRoundScore;}
		}
		
		private int	_kingdomTotalWinCount;
		public int	kingdomTotalWinCount
		{
			get{return _kingdomTotalWinCount;}
		}
		
		private int _kingdomMemberWinCount;
		public int kingdomMemberWinCount
		{
			get{return _kingdomMemberWinCount;}
		}
		
		// 덱 통합 중, deck 정보가 Dictionary에서 List로 바뀜
		private Dictionary<ulong, CardData> _cardDataDictionary;
		/// <summary>
		/// These collections, along with _cardDataDictionary, stay null until their setters run.
		/// GetCardData, GetDeckData, GetUsingEmoticonTableNo, UpdateEmoticonDataList and
		/// GetAppliedBuff dereference them, so ConvertToData or the matching setter must be called
		/// first.
		/// </summary>
		private List<OutGameDeckData> _deckDataList;
		private List<EmoticonData> _emoticonDataList;
		private List<BuffData> _buffDataList;

		#region Data 정보 Set
		/// <summary>
		/// Stores the core profile fields in one call. The argument list is long and positional,
		/// with many adjacent ints, so swapping two of them (for instance castleWinCount_ and a win
		/// count) compiles but stores the wrong statistic. Keep ConvertToData's argument order in
		/// step with this signature. The tier and member type are cast to their enums, and the
		/// emblem parts are repacked into a fresh dictionary that replaces any earlier one.
		/// </summary>
		public void SetProfileData(
			ulong	userNo_,
			string	userNickName_, 
			string	userID_, 
			int		userLevel_, 
			int		userTier_, 
			int		userSelectedDeckIndex_, 
			int		userLadderPoint_, 
			int		userMaxLadderPoint_,
			
			ulong	userKingdomNo_, 
			string	userKingdomName_, 
			int		userKingdomLevel_, 
			int		kingdomMarkPattern_, 
			int		kingdomMarkPatternColor_, 
			int		kingdomMarkSymbol_, 
			int		kingdomMarkSymbolColor_, 
			int		kingdomMarkBorder_, 
			int		userKingdomMemberType_,
			int		userWinCount_, 
			int		userLoseCount_,

			int	kingdomDonationQuantity_,
			int	indivisualDonationQuantity_,
			int	favoriteCardTableNo_,
			int plunderFavoriteCardTableNo_,
		
			int	kingdomMaxRoundScore_,
			int	kingdomMaxSeasonScore_,
			int	kingdomMemberRoundScore_,
			int	kingdomMemberMaxRoundScore_,
			
			int castleWinCount_,
			float winningRate_,
			
			int kingdomTotalWinCount_,
			int kingdomMemberWinCount_
		)
		{
			_userNo = userNo_;
			_userNickName = userNickName_;
			_userID = userID_;
			_userLevel = userLevel_;
			_userTier = (LadderTier)userTier_;
			_userSelectedDeckIndex = userSelectedDeckIndex_;
			_userLadderPoint = userLadderPoint_;
			_userMaxLadderPoint = userMaxLadderPoint_;
			_userWinCount = userWinCount_;
			_userLoseCount = userLoseCount_;
			_castleWinCount = castleWinCount_;
			_winningRate = winningRate_;
			
			_userKingdomNo = userKingdomNo_;
			_userKingdomName = userKingdomName_;
			_userKingdomLevel = userKingdomLevel_;
			
			_kingdomMarkTableNoDictionary = new Dictionary<LogoType, int>();
			_kingdomMarkTableNoDictionary.Add(LogoType.Pattern, kingdomMarkPattern_);
			_kingdomMarkTableNoDictionary.Add(LogoType.PatternColor, kingdomMarkPatternColor_);
			_kingdomMarkTableNoDictionary.Add(LogoType.Symbol, kingdomMarkSymbol_);
			_kingdomMarkTableNoDictionary.Add(LogoType.SymbolColor, kingdomMarkSymbolColor_);
			_kingdomMarkTableNoDictionary.Add(LogoType.Border, kingdomMarkBorder_);
			
			_userKingdomMemberType = (KingdomMemberType)userKingdomMemberType_;
			
			_kingdomDonationQuantity = kingdomDonationQuantity_;
			_indivisualDonationQuantity = indivisualDonationQuantity_;
			
			_favoriteCardTableNo = favoriteCardTableNo_;
			_plunderFavoriteCardTableNo = plunderFavoriteCardTableNo_;
			
			_kingdomMaxRoundScore = kingdomMaxRoundScore_;
			_kingdomMaxSeasonScore = kingdomMaxSeasonScore_;
			_kingdomMemberRoundScore = kingdomMemberRoundScore_;
			_kingdomMemberMaxRoundScore = kingdomMemberMaxRoundScore_;
			
			_kingdomTotalWinCount = kingdomTotalWinCount_;
			_kingdomMemberWinCount = kingdomMemberWinCount_;
		}

		// 덱 통합 중, deck 정보가 Dictionary에서 List로 바뀜
		public void SetCardDeckData(Dictionary<ulong, CardData> cardDataDictionaty_, List<OutGameDeckData> deckDataList_)
		{
			// Both collections are stored by reference, so later changes the caller makes to them
			// are visible through GetCardData and GetDeckData.
			_cardDataDictionary = cardDataDictionaty_;
			_deckDataList = deckDataList_;
		}
		
		/// <summary>
		/// Stores the list itself. UpdateEmoticonDataList later adds to and updates this same list,
		/// so the caller's list changes too.
		/// </summary>
		public void SetEmoticonData(List<EmoticonData> emoticonDataList_)
		{
			_emoticonDataList = emoticonDataList_;
		}
		
		/// <summary>
		/// Stores the list by reference; GetAppliedBuff scans it in this order.
		/// </summary>
		public void SetBuffData(List<BuffData> buffDataList_)
		{
			_buffDataList = buffDataList_;
		}
		
		// 랭킹 개편
		public void SetLadderProfileData(bool isInLeague_, LeagueUserData leagueData_, int winCount_, int loseCount_, int castleWinCount_, float winningRate_)
		{
			// League statistics are kept apart from the overall counts set by SetProfileData.
			// Calling this again replaces all six values.
			_isInLeague = isInLeague_;
			_ladderLeagueData = leagueData_;
			_leagueWinCount =  winCount_;
			_leagueLoseCount = loseCount_;
			_leagueCastleWinCount = castleWinCount_;
			_leagueWinningRate = winningRate_;
		}

		// 약탈 유저 정보 추가.
		public void SetPlunderProfileData(int win_, int lose_, float winningRate_, int castleWinCount_, float winRate_, int takenCardCount_, int gold_, int silver_, int bronze_)
		{
			// _plunderWinningRate is taken from winRate_, the fifth argument, and the castle win
			// count from the fourth; the medal counts come from the last three.
			_plunderWinCount = win_;
			_plunderLoseCount = lose_;
			_plunderCastleWinCount = castleWinCount_;
			_plunderWinningRate = winRate_;
			_plunderCardCount = takenCardCount_;
			_goldMedalCount = gold_;
			_silverMedalCount = silver_;
			_bronzeMedalCount = bronze_;
		}

		#endregion


		/// <summary>
		/// Assembles a full profile from one response; userNo is supplied by the caller rather than
		/// decoded. Scalars are decoded first and passed to SetProfileData, followed by the ladder
		/// and plunder statistics. Optional arrays for cards, costumes, decks, emoticons and items
		/// are then read only when their key is present, so a missing section leaves an empty
		/// collection. A null response returns null before anything is decoded.
		/// </summary>
		public static ProfileData ConvertToData(HTTPResponse res, ulong userNo)
		{
			if (res == null)
			{
				return null;
			}

			string nick = res.DecodeStr("nick");
			string userID = res.DecodeStr("id");
			int level = res.DecodeInt("level");
			int tier = res.DecodeInt("tier");
			int selectedDeckIdx = res.DecodeInt("selectedDeckIdx");
			int ladderPoint = res.DecodeInt("ladderPoint");
			int maxLadderPoint = res.DecodeInt("maxLadderPoint");

			int castleWinCount = res.DecodeInt("castleWinCount");
			float winningRate = res.DecodeFloat("winningRate");
		    
			// Left empty unless the response has a non-empty kingdomName; kingdomNo is decoded
			// regardless.
			string kingdomName = string.Empty;
			ulong kingdomNo = res.DecodeUInt64("kingdomNo");
			if(!res.IsEmpty("kingdomName"))
			{
				kingdomName = res.DecodeStr("kingdomName");
			}
			
			int kingdomLevel = res.DecodeInt("kingdomLevel");
			int kingdomMarkPattern = res.DecodeInt("kingdomMarkPattern");
			int kingdomMarkPatternColor = res.DecodeInt("kingdomMarkPatternColor");
			int kingdomMarkSymbol = res.DecodeInt("kingdomMarkSymbol");
			int kingdomMarkSymbolColor = res.DecodeInt("kingdomMarkSymbolColor");
			int kingdomMarkBorder = res.DecodeInt("kingdomMarkBorder");
			int userKingdomMemberType = res.DecodeInt("kingdomMemberType");
			int winCount = res.DecodeInt("winCount");
			int loseCount = res.DecodeInt("loseCount");
			int kingdomDonationQuantity = res.DecodeInt("kingdomDonationQuantity");
			int userDonationQuantity = res.DecodeInt("userDonationQuantity");
			
			int favoriteCardTableNo = res.DecodeInt("favoriteCardTableNo");
			int plunderFavoriteCardTableNo = res.DecodeInt("plunderFavoriteCardTableNo");
			int kingdomMaxRoundScore = res.DecodeInt("kingdomMaxRoundScore");
			int kingdomMaxSeasonScore = res.DecodeInt("kingdomMaxSeasonScore");
			int kingdomMemberRoundScore = res.DecodeInt("kingdomMemberRoundScore");
			int kingdomMemberMaxRoundScore = res.DecodeInt("kingdomMemberMaxRoundScore");
			
			// The response key kingdomWinCount feeds kingdomTotalWinCount, and
			// userDonationQuantity above feeds indivisualDonationQuantity, so property names and
			// keys differ here.
			int kingdomTotalWinCount = res.DecodeInt("kingdomWinCount");
			int kingdomMemberWinCount = res.DecodeInt("kingdomMemberWinCount");
			
			ProfileData profileData = new ProfileData();
			profileData.SetProfileData(
				userNo, nick, userID, level, tier, selectedDeckIdx, ladderPoint, maxLadderPoint, 
			    kingdomNo, kingdomName, kingdomLevel, 
				kingdomMarkPattern, kingdomMarkPatternColor, kingdomMarkSymbol, kingdomMarkSymbolColor, kingdomMarkBorder, 
				userKingdomMemberType, winCount, loseCount,
			    kingdomDonationQuantity, userDonationQuantity, favoriteCardTableNo, plunderFavoriteCardTableNo,
				kingdomMaxRoundScore, kingdomMaxSeasonScore, kingdomMemberRoundScore, kingdomMemberMaxRoundScore,
				castleWinCount, winningRate,
				kingdomTotalWinCount, kingdomMemberWinCount
			);

			// 랭킹 개편
			// Ladder
			bool isInLeague = res.DecodeBool("isInLeague");
			// The league sub-object is decoded separately and converted by
			// LeagueUserData.ConvertToData before being stored.
			Dictionary<string, HTTPResponse> league = res.DecodeDic("leagueInfo");
			LeagueUserData leagueUserData = LeagueUserData.ConvertToData(league);
			
			int leagueWinCount = res.DecodeInt("leagueWinCount");
			int leagueLoseCount = res.DecodeInt("leagueLoseCount");
			int leagueCastleWinCount = res.DecodeInt("leagueCastleWinCount");
			float leagueWinningRate = res.DecodeFloat("leagueWinningRate");
			
			profileData.SetLadderProfileData(
				isInLeague, leagueUserData, leagueWinCount, leagueLoseCount, leagueCastleWinCount, leagueWinningRate
			);
			
			// 약탈 유저 정보 추가.
			// Plunder
			int plunderWinCount = res.DecodeInt("plunderWinCount");
			int plunderLoseCount = res.DecodeInt("plunderLoseCount");
			int plunderCastleWinCount = res.DecodeInt("plunderCastleWinCount");
			float plunderWinningRate = res.DecodeFloat("plunderWinningRate");
			int plunderCardCount = res.DecodeInt("plunderCardCount");
			
			// The same decoded rate is passed for both rate parameters. The three medal counts are
			// 0 because the response is not read for them.
			profileData.SetPlunderProfileData(
				plunderWinCount,
				plunderLoseCount,
				plunderWinningRate,
				plunderCastleWinCount,
				plunderWinningRate,
				plunderCardCount,
				0,
				0,
				0
			);

			// common catalog
			Dictionary<string, HTTPResponse> cardDescribeDictionary = res.DecodeDic();
			
			// The top-level dictionary above is used only for ContainsKey checks; each section is
			// then read with DecodeArr on the response. cardDataArray and cardData are reused for
			// every section.
			HTTPResponse[]	cardDataArray = null;
			HTTPResponse	cardData = null;
			
			// Cards are keyed by their cardNo. The costume step below modifies these objects in
			// place, and the dictionary is handed to SetCardDeckData afterwards.
			Dictionary<ulong, CardData>		cardDataDictionaty_ = new Dictionary<ulong, CardData>();
			
			ulong	cardNo = 0;
			int		cardTableNo = 0;
			int		cardLevel = 0;
			int		cardQuantity = 0;
			int 	cardSlotCount = 0;

			if (cardDescribeDictionary.ContainsKey("cards"))
			{
				cardDataArray = res.DecodeArr("cards");
				for (int i = 0; i < cardDataArray.Length; ++i )
				{
					cardData = cardDataArray[i];
					
					cardNo = cardData.DecodeUInt64("no");
					cardTableNo = cardData.DecodeInt("tableNo");
					cardLevel = cardData.DecodeInt("level");
					cardQuantity = cardData.DecodeInt("quantity");
					cardSlotCount = cardData.DecodeInt("slotCount");
					
					CardData userCardData = new CardData(cardNo, cardTableNo, cardLevel, cardQuantity, cardSlotCount);
					// Dictionary.Add throws if two cards share a cardNo, which ends the whole
					// conversion with that exception.
					cardDataDictionaty_.Add(userCardData.cardNo, userCardData);
				}
			}
			
			// Costumes must be processed after cards, because each costume attaches to a CardData
			// that already exists.
			if (cardDescribeDictionary.ContainsKey("costumes"))
			{
				cardDataArray = res.DecodeArr("costumes");
				
				int specialNo = 0;
				int specialTableNo = 0;
				int slotIndex = -1;
				
				// These stay declared outside the loop; originUserCardData is cleared on each
				// iteration, so it is null when no card matches.
				CardData originUserCardData = null;
				CardData currentUserCardData = null;
				
				TableCardSpecialRenewalData tableCardSpecialRenewalData = null;
				
				for (int i = 0; i < cardDataArray.Length; ++i)
				{
					cardData = cardDataArray[i];
					
					specialTableNo = cardData.DecodeInt("tableNo");
					specialNo = cardData.DecodeInt("cardTableNo");
					slotIndex = cardData.DecodeInt("slotIdx");
					// The special table entry supplies baseCardIndex, the card table number that
					// owned cards are matched against.
					tableCardSpecialRenewalData = TableCardSpecialRenewal.GetData(specialTableNo);
					originUserCardData = null;
					
					// A linear scan for the first owned card whose originTableNo equals
					// baseCardIndex. If several cards match, the dictionary's enumeration order
					// decides which one is used. With n costumes and m cards this costs up to n
					// times m comparisons.
					IDictionaryEnumerator iter = cardDataDictionaty_.GetEnumerator() as IDictionaryEnumerator;
					while (iter.MoveNext())
					{
						currentUserCardData = iter.Value as CardData;
						if (currentUserCardData.originTableNo == tableCardSpecialRenewalData.baseCardIndex)
						{
							originUserCardData = currentUserCardData;
							break;
						}
					}
					
					// Only a positive slot index attaches the costume; for example, slotIdx 0 or
					// -1 is ignored, as is a costume with no matching card. A later costume that
					// matches the same card calls SetSpecialData on it again.
					if (slotIndex > 0 && originUserCardData != null)
					{
						originUserCardData.SetSpecialData(specialNo, slotIndex);
					}
				}
			}

			// 덱 통합 중, deck 정보가 Dictionary에서 List로 바뀜
			List<OutGameDeckData> deckDataList = new List<OutGameDeckData>();
			// Each deck lists its cards by cardNo in response order and carries its own idx. The
			// list keeps response order, but GetDeckData looks decks up by idx, not by position.
			if (cardDescribeDictionary.ContainsKey("decks"))
			{
				cardDataArray = res.DecodeArr("decks");
				
				for (int i = 0; i < cardDataArray.Length; ++i)
				{
					cardData = cardDataArray[i];
					
					HTTPResponse[] unitListResponse = cardData.DecodeArr("cards");
					List<ulong> unitNoList = new List<ulong>();
					
					for(int j = 0; j<unitListResponse.Length; j++)
					{
						ulong unitNo_ = unitListResponse[j].DecodeUInt64("cardNo");
						unitNoList.Add(unitNo_);
					}

					int deckIndex = cardData.DecodeInt("idx");
					
					OutGameDeckData deckData_ = new OutGameDeckData(deckIndex, unitNoList);
					
					deckDataList.Add(deckData_);
				}
			}
			
			// Decks refer to cards only by number and no cross-check is made here, so GetCardData
			// returns null for a deck entry whose number is not in the card dictionary.
			profileData.SetCardDeckData(cardDataDictionaty_, deckDataList);

			// 이모티콘
			List<EmoticonData>	emoticonDataList = new List<EmoticonData>();
			
			// Each emoticon entry is converted by EmoticonData.ConvertToData. The resulting list
			// is what GetUsingEmoticonTableNo and UpdateEmoticonDataList later work on.
			if (cardDescribeDictionary.ContainsKey("emoticons"))
			{
				cardDataArray = res.DecodeArr("emoticons");
				for (int i = 0; i < cardDataArray.Length; ++i)
				{
					cardData = cardDataArray[i];
					emoticonDataList.Add(EmoticonData.ConvertToData(cardData));
				}
			}
			
			profileData.SetEmoticonData(emoticonDataList);

			// 버프 아이템
			List<BuffData>	buffDataList = new List<BuffData>();
			
			// Each item goes through ItemData.ConvertToData and then BuffData.ConvertToData, so
			// the profile keeps only buff records.
			if (cardDescribeDictionary.ContainsKey("items"))
			{
				cardDataArray = res.DecodeArr("items");
				
				ItemData itemData = null;
				for (int i = 0; i < cardDataArray.Length; ++i)
				{
					cardData = cardDataArray[i];
					itemData = ItemData.ConvertToData(cardData);
					buffDataList.Add(BuffData.ConvertToData(itemData));
				}
			}
			
			profileData.SetBuffData(buffDataList);
			
			return profileData;
		}
		
		/// <summary>
		/// Overrides only the member type, leaving the rest of the profile as decoded.
		/// </summary>
		public void SetKingdomMemberType(KingdomMemberType kingdomMemberType_)
		{
			_userKingdomMemberType = kingdomMemberType_;
		}

		// 덱 통합 중, deck 정보가 Dictionary에서 List로 바뀜
		public CardData GetCardData(ulong unitNo)
		{
			// Returns null for an unknown card number instead of throwing. It does throw if
			// SetCardDeckData has not yet stored a dictionary.
			if(!_cardDataDictionary.ContainsKey(unitNo))
			{
				return null;				
			}
			return _cardDataDictionary[unitNo];
		}
		
		/// <summary>
		/// Linear search by deckIndex that returns the first match, or null. For example, with
		/// decks indexed 0, 1 and 2, GetDeckData(3) returns null.
		/// </summary>
		public OutGameDeckData GetDeckData(int deckIndex)
		{
			for(int i=0; i<_deckDataList.Count; ++i)
			{
				if(_deckDataList[i].deckIndex == deckIndex)
				{
					return _deckDataList[i];
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Returns the table number of the first emoticon marked isUsed, scanning in list order.
		/// When none is used it returns 0, so 0 doubles as the no-emoticon result.
		/// </summary>
		public int GetUsingEmoticonTableNo()
		{
			EmoticonData		tempData;
			
			for(int i=0; i<_emoticonDataList.Count; i++)
			{
				tempData = _emoticonDataList[i];
				
				if(tempData.isUsed)
				{
					return tempData.tableNo;
				}
			}
			
			return 0;
		}
		
		// 이모티콘 리스트 갱신 필요 시 사용.
		public void UpdateEmoticonDataList(List<EmoticonData> emoticonDataList)
		{
			// Merges by tableNo. The inner loop does not stop at the first hit, so every existing
			// entry with a matching tableNo is updated. Unmatched incoming entries are appended as
			// the same objects. For example, existing tableNos [1, 2] and incoming [2, 3] update
			// entry 2 and append 3, giving [1, 2, 3]. An incoming list that repeats tableNo 3
			// appends it once, then updates that appended object with the second copy.
			EmoticonData data = null;
			bool isFound = false;
			for (int idx = 0; idx < emoticonDataList.Count; ++idx)
			{
				data = emoticonDataList[idx];
				isFound = false;
				
				for ( int existIdx = 0; existIdx < _emoticonDataList.Count; ++existIdx)
				{
					if (_emoticonDataList[existIdx].tableNo == data.tableNo)
					{
						_emoticonDataList[existIdx].UpdateData(data);
						isFound = true;
					}
				}
				
				if (isFound)
				{
					continue;
				}
				
				_emoticonDataList.Add(data);
			}
		}
		
		// 저장된 아이템 중 유효기간이 지나지 않은 아이템의 shopItemTableNo를 반환한다.
		// 반환 값이 0일 경우 유저가 사용중인 아이템이 존재하지 않음을 의미.
		public int GetAppliedBuffShopItemPackTableNo()
		{
			// Reads the number from the first unexpired buff's shopItemTableData, so any buff
			// GetAppliedBuff returns needs that data set.
			BuffData appliedItem = GetAppliedBuff();
			
			return appliedItem == null ? 0 : appliedItem.shopItemTableData.no;
		}
		
		// 유저가 사용중인 아이템을 반환함.
		// 반환 값이 null일 경우 유저가 사용중인 아이템이 존재하지 않음을 의미.		
		public BuffData GetAppliedBuff()
		{
			// Walks the buffs in stored order and returns the first one not yet over by the lobby
			// server clock in ServerTimeManager. Its expireTime is a Unix time converted to
			// DateTime. If several buffs are active, list order decides which one is returned.
			BuffData item = null;
			DateTime expiredTime;
			for(int i=0; i<_buffDataList.Count; ++i)
			{
				item = _buffDataList[i];

				expiredTime = Util.ConvertUnixTimeToDateTime(item.expireTime);
				if(GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, expiredTime) == false)
				{
					return item;
				}
			}
			
			return null;
		}
	}
}
