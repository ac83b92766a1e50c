/*
 * Holds one row of the kingdom settings table, built from an array of string cells that has
 * already been split. The constructor reads columns 0 to 26 into single values. It then gathers
 * columns 27 to 56 into three lists (start card, card count, card level) and columns 57 to 64 into
 * a deck base card list, leaving out any cell that is exactly "-1". Read-only properties expose
 * each value afterward, and the lists are returned by reference.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace QUADABEX
{ public class TableKingdomData
	{
		/// <summary>
		/// Fields are protected and the properties have only getters, so after construction only a
		/// derived class can change these values.
		/// </summary>
		protected int _no;
		protected int _roundCalculateTime;
		protected int _seasonCalculateTime;
		protected int _kingdomMapInfo;
		protected int _kingdomStartRankingPoint;
		protected int _kingdomNameLimitMin;
		protected int _kingdomNameLimitMax;
		protected int _kingdomExplanationLimitString;
		protected int _requiredLV;
		protected int _requiredRank;
		protected int _requiredGold;
		protected int _maxMemberCount;
		protected int _kingdomWaitngMemberCount;
		protected KingdomMemberType _kingdomJoinMemberType;
		protected int _kingdomMasterDelegateSthToSbTime;
		protected int _waitTimeForRejoin;
		protected int _newMemberIndividualDonationLimitTime;
		protected int _newMemberKingdomDonationLimitTime;
		protected int _newMemberKingdomBattleLimitTime;
		protected int _kingdomMaxLV;
		protected int _kingdomRankigScoreEXPRatio;
		protected int _kingdomRankigScorePointRatio;
		protected int _kingdomCastleLink;
		protected int _kingdomCampStartLV;
		protected int _kingdomGuardianLink;
		protected int _kingdomGuardianStartLV;
		/// <summary>
		/// The only fractional value in the row; every other scalar column is read as an int.
		/// </summary>
		protected float _dailyDonationResetTime;
		/// <summary>
		/// This list and the two below are filled side by side from repeating column triples, and
		/// their indices match only while each triple is either fully present or fully "-1".
		/// </summary>
		protected List<int> _kingdomStartCardList = new List<int>();
		protected List<int> _cardCountList = new List<int>();
		protected List<int> _cardLVList = new List<int>();
		/// <summary>
		/// Up to eight card ids from columns 57 to 64, in column order.
		/// </summary>
		protected List<int> _kingdomDeckBaseCardList = new List<int>();
		/// <summary>
		/// The array needs at least 65 cells (indices 0 to 64), or an IndexOutOfRangeException is
		/// thrown partway. A cell that is not an integer throws FormatException from Convert, and
		/// one outside the Int32 range throws OverflowException.
		/// </summary>
		public TableKingdomData(string[] splitData)
		{
			// Column 0 is the row's key, exposed as no.
			_no = Convert.ToInt32(splitData[0]);
			_roundCalculateTime = Convert.ToInt32(splitData[1]);
			_seasonCalculateTime = Convert.ToInt32(splitData[2]);
			_kingdomMapInfo = Convert.ToInt32(splitData[3]);
			_kingdomStartRankingPoint = Convert.ToInt32(splitData[4]);
			_kingdomNameLimitMin = Convert.ToInt32(splitData[5]);
			_kingdomNameLimitMax = Convert.ToInt32(splitData[6]);
			_kingdomExplanationLimitString = Convert.ToInt32(splitData[7]);
			_requiredLV = Convert.ToInt32(splitData[8]);
			_requiredRank = Convert.ToInt32(splitData[9]);
			_requiredGold = Convert.ToInt32(splitData[10]);
			_maxMemberCount = Convert.ToInt32(splitData[11]);
			_kingdomWaitngMemberCount = Convert.ToInt32(splitData[12]);
			// The cast accepts any integer, so a number with no matching KingdomMemberType member
			// is stored as is, without error.
			_kingdomJoinMemberType = (KingdomMemberType)Convert.ToInt32(splitData[13]);
			_kingdomMasterDelegateSthToSbTime = Convert.ToInt32(splitData[14]);
			_waitTimeForRejoin = Convert.ToInt32(splitData[15]);
			_newMemberIndividualDonationLimitTime = Convert.ToInt32(splitData[16]);
			_newMemberKingdomDonationLimitTime = Convert.ToInt32(splitData[17]);
			_newMemberKingdomBattleLimitTime = Convert.ToInt32(splitData[18]);
			_kingdomMaxLV = Convert.ToInt32(splitData[19]);
			_kingdomRankigScoreEXPRatio = Convert.ToInt32(splitData[20]);
			_kingdomRankigScorePointRatio = Convert.ToInt32(splitData[21]);
			_kingdomCastleLink = Convert.ToInt32(splitData[22]);
			_kingdomCampStartLV = Convert.ToInt32(splitData[23]);
			_kingdomGuardianLink = Convert.ToInt32(splitData[24]);
			_kingdomGuardianStartLV = Convert.ToInt32(splitData[25]);
			// The table is read with the invariant culture (TableSingleton), so a value like "0.5"
			// reads the same whatever the device's decimal separator is.
			_dailyDonationResetTime = Convert.ToSingle(splitData[26]);
			// Columns 27 to 56 form ten triples of start card id, count and level: 27/28/29, then
			// 30/31/32, and so on. With 27="101", 28="2", 29="5" and every later triple all "-1",
			// the lists hold [101], [2] and [5].
			if(splitData[27] != "-1")
			{
				_kingdomStartCardList.Add(Convert.ToInt32(splitData[27]));
			}
			if(splitData[28] != "-1")
			{
				// Each list is appended to on its own. With 27=101, 28=-1, 29=5 and 30=102, 31=3,
				// 32=6, the lists become [101, 102], [3] and [5, 6], so index 0 pairs card 101
				// with count 3.
				_cardCountList.Add(Convert.ToInt32(splitData[28]));
			}
			if(splitData[29] != "-1")
			{
				_cardLVList.Add(Convert.ToInt32(splitData[29]));
			}
			// The test is an exact string match, so only the text "-1" is left out. A cell such as
			// " -1" passes the test, Convert.ToInt32 still parses it to -1, and that -1 is added.
			if(splitData[30] != "-1")
			{
				_kingdomStartCardList.Add(Convert.ToInt32(splitData[30]));
			}
			if(splitData[31] != "-1")
			{
				_cardCountList.Add(Convert.ToInt32(splitData[31]));
			}
			if(splitData[32] != "-1")
			{
				_cardLVList.Add(Convert.ToInt32(splitData[32]));
			}
			if(splitData[33] != "-1")
			{
				_kingdomStartCardList.Add(Convert.ToInt32(splitData[33]));
			}
			if(splitData[34] != "-1")
			{
				_cardCountList.Add(Convert.ToInt32(splitData[34]));
			}
			if(splitData[35] != "-1")
			{
				_cardLVList.Add(Convert.ToInt32(splitData[35]));
			}
			if(splitData[36] != "-1")
			{
				_kingdomStartCardList.Add(Convert.ToInt32(splitData[36]));
			}
			if(splitData[37] != "-1")
			{
				_cardCountList.Add(Convert.ToInt32(splitData[37]));
			}
			if(splitData[38] != "-1")
			{
				_cardLVList.Add(Convert.ToInt32(splitData[38]));
			}
			if(splitData[39] != "-1")
			{
				_kingdomStartCardList.Add(Convert.ToInt32(splitData[39]));
			}
			if(splitData[40] != "-1")
			{
				_cardCountList.Add(Convert.ToInt32(splitData[40]));
			}
			if(splitData[41] != "-1")
			{
				_cardLVList.Add(Convert.ToInt32(splitData[41]));
			}
			if(splitData[42] != "-1")
			{
				_kingdomStartCardList.Add(Convert.ToInt32(splitData[42]));
			}
			if(splitData[43] != "-1")
			{
				_cardCountList.Add(Convert.ToInt32(splitData[43]));
			}
			if(splitData[44] != "-1")
			{
				_cardLVList.Add(Convert.ToInt32(splitData[44]));
			}
			if(splitData[45] != "-1")
			{
				_kingdomStartCardList.Add(Convert.ToInt32(splitData[45]));
			}
			if(splitData[46] != "-1")
			{
				_cardCountList.Add(Convert.ToInt32(splitData[46]));
			}
			if(splitData[47] != "-1")
			{
				_cardLVList.Add(Convert.ToInt32(splitData[47]));
			}
			if(splitData[48] != "-1")
			{
				_kingdomStartCardList.Add(Convert.ToInt32(splitData[48]));
			}
			if(splitData[49] != "-1")
			{
				_cardCountList.Add(Convert.ToInt32(splitData[49]));
			}
			if(splitData[50] != "-1")
			{
				_cardLVList.Add(Convert.ToInt32(splitData[50]));
			}
			if(splitData[51] != "-1")
			{
				_kingdomStartCardList.Add(Convert.ToInt32(splitData[51]));
			}
			if(splitData[52] != "-1")
			{
				_cardCountList.Add(Convert.ToInt32(splitData[52]));
			}
			if(splitData[53] != "-1")
			{
				_cardLVList.Add(Convert.ToInt32(splitData[53]));
			}
			if(splitData[54] != "-1")
			{
				_kingdomStartCardList.Add(Convert.ToInt32(splitData[54]));
			}
			if(splitData[55] != "-1")
			{
				_cardCountList.Add(Convert.ToInt32(splitData[55]));
			}
			if(splitData[56] != "-1")
			{
				_cardLVList.Add(Convert.ToInt32(splitData[56]));
			}
			// Columns 57 to 64 go into kingdomDeckBaseCardList in column order, and a "-1"
			// anywhere just shortens the list: 57="7", 58="-1", 59="9" gives [7, 9] with the gap
			// closed.
			if(splitData[57] != "-1")
			{
				_kingdomDeckBaseCardList.Add(Convert.ToInt32(splitData[57]));
			}
			if(splitData[58] != "-1")
			{
				_kingdomDeckBaseCardList.Add(Convert.ToInt32(splitData[58]));
			}
			if(splitData[59] != "-1")
			{
				_kingdomDeckBaseCardList.Add(Convert.ToInt32(splitData[59]));
			}
			if(splitData[60] != "-1")
			{
				_kingdomDeckBaseCardList.Add(Convert.ToInt32(splitData[60]));
			}
			if(splitData[61] != "-1")
			{
				_kingdomDeckBaseCardList.Add(Convert.ToInt32(splitData[61]));
			}
			if(splitData[62] != "-1")
			{
				_kingdomDeckBaseCardList.Add(Convert.ToInt32(splitData[62]));
			}
			if(splitData[63] != "-1")
			{
				_kingdomDeckBaseCardList.Add(Convert.ToInt32(splitData[63]));
			}
			if(splitData[64] != "-1")
			{
				// Column 64 is the last one read; any cells after it are ignored.
				_kingdomDeckBaseCardList.Add(Convert.ToInt32(splitData[64]));
			}
		}
		
		public int no {
			get { return _no; }
		}		
		public int roundCalculateTime {
			get { return _roundCalculateTime; }
		}		
		public int seasonCalculateTime {
			get { return _seasonCalculateTime; }
		}		
		public int kingdomMapInfo {
			get { return _kingdomMapInfo; }
		}		
		public int kingdomStartRankingPoint {
			get { return _kingdomStartRankingPoint; }
		}		
		public int kingdomNameLimitMin {
			get { return _kingdomNameLimitMin; }
		}		
		public int kingdomNameLimitMax {
			get { return _kingdomNameLimitMax; }
		}		
		public int kingdomExplanationLimitString {
			get { return _kingdomExplanationLimitString; }
		}		
		public int requiredLV {
			get { return _requiredLV; }
		}		
		public int requiredRank {
			get { return _requiredRank; }
		}		
		public int requiredGold {
			get { return _requiredGold; }
		}		
		public int maxMemberCount {
			get { return _maxMemberCount; }
		}		
		public int kingdomWaitngMemberCount {
			get { return _kingdomWaitngMemberCount; }
		}		
		public KingdomMemberType kingdomJoinMemberType {
			get { return _kingdomJoinMemberType; }
		}		
		public int kingdomMasterDelegateSthToSbTime {
			get { return _kingdomMasterDelegateSthToSbTime; }
		}		
		public int waitTimeForRejoin {
			get { return _waitTimeForRejoin; }
		}		
		public int newMemberIndividualDonationLimitTime {
			get { return _newMemberIndividualDonationLimitTime; }
		}		
		public int newMemberKingdomDonationLimitTime {
			get { return _newMemberKingdomDonationLimitTime; }
		}		
		public int newMemberKingdomBattleLimitTime {
			get { return _newMemberKingdomBattleLimitTime; }
		}		
		public int kingdomMaxLV {
			get { return _kingdomMaxLV; }
		}		
		public int kingdomRankigScoreEXPRatio {
			get { return _kingdomRankigScoreEXPRatio; }
		}		
		public int kingdomRankigScorePointRatio {
			get { return _kingdomRankigScorePointRatio; }
		}		
		public int kingdomCastleLink {
			get { return _kingdomCastleLink; }
		}		
		public int kingdomCampStartLV {
			get { return _kingdomCampStartLV; }
		}		
		public int kingdomGuardianLink {
			get { return _kingdomGuardianLink; }
		}		
		public int kingdomGuardianStartLV {
			get { return _kingdomGuardianStartLV; }
		}		
		/// <summary>
		/// Parsed with Convert.ToSingle from column 26, so it can hold a fractional value such as
		/// 0.5.
		/// </summary>
		public float dailyDonationResetTime {
			get { return _dailyDonationResetTime; }
		}		
		/// <summary>
		/// Returns the internal list itself, so Add or Remove by a caller changes this row's data
		/// for everyone holding it.
		/// </summary>
		public List<int> kingdomStartCardList {
			get { return _kingdomStartCardList; }
		}		
		/// <summary>
		/// Positions follow the triples in columns 27 to 56; the constructor shows how a lone "-1"
		/// shifts them relative to kingdomStartCardList.
		/// </summary>
		public List<int> cardCountList {
			get { return _cardCountList; }
		}		
		public List<int> cardLVList {
			get { return _cardLVList; }
		}		
		/// <summary>
		/// Also returned by reference; when columns 57 to 64 are all "-1", the constructor leaves
		/// an empty list, not null.
		/// </summary>
		public List<int> kingdomDeckBaseCardList {
			get { return _kingdomDeckBaseCardList; }
		}
	}
}
