/*
 * Parses one row of a tier-to-reward-cycle table into two lists. Column 0 is the row number, and
 * columns 1 to 36 alternate between a LadderTier value and a reward cycle number, giving 18 pairs.
 * Cells holding "-1" are left out, so each list keeps only the filled entries in column order.
 */
using System.Collections.Generic;
using UnityEngine;
namespace QUADABEX {
	public class TableRewardCycleData
	{
		protected int							_no;
		protected List<LadderTier>				_tierList = new List<LadderTier>();
		protected List<int>						_rewardCycleNoList = new List<int>();

		/// <summary>
		/// The row must have at least 37 columns, or indexing throws IndexOutOfRangeException. Any
		/// cell other than the exact text "-1" must parse as an integer, or Convert.ToInt32 throws
		/// FormatException.
		/// </summary>
		public TableRewardCycleData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			// Odd columns feed _tierList and even columns feed _rewardCycleNoList. For example,
			// "7, 1, 100, -1, -1, 3, 200, ..." gives tiers [1, 3] and cycle numbers [100, 200].
			if (splitData[1] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[1]));
			// The two lists skip "-1" cells independently, so an index matches a tier to its cycle
			// number only when the sheet leaves both cells of a pair empty together.
			if (splitData[2] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[2]));
			if (splitData[3] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[3]));
			if (splitData[4] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[4]));
			if (splitData[5] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[5]));
			if (splitData[6] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[6]));
			if (splitData[7] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[7]));
			if (splitData[8] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[8]));
			if (splitData[9] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[9]));
			if (splitData[10] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[10]));
			if (splitData[11] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[11]));
			if (splitData[12] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[12]));
			if (splitData[13] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[13]));
			if (splitData[14] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[14]));
			if (splitData[15] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[15]));
			if (splitData[16] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[16]));
			if (splitData[17] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[17]));
			if (splitData[18] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[18]));
			if (splitData[19] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[19]));
			if (splitData[20] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[20]));
			// A tier value with no LadderTier member is cast and stored without error.
			if (splitData[21] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[21]));
			if (splitData[22] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[22]));
			if (splitData[23] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[23]));
			if (splitData[24] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[24]));
			if (splitData[25] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[25]));
			if (splitData[26] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[26]));
			if (splitData[27] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[27]));
			if (splitData[28] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[28]));
			if (splitData[29] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[29]));
			if (splitData[30] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[30]));
			if (splitData[31] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[31]));
			if (splitData[32] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[32]));
			if (splitData[33] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[33]));
			if (splitData[34] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[34]));
			if (splitData[35] != "-1")
				_tierList.Add((LadderTier)System.Convert.ToInt32(splitData[35]));
			if (splitData[36] != "-1")
				_rewardCycleNoList.Add(System.Convert.ToInt32(splitData[36]));
		}

		public int			no			{ get { return _no; } }
		/// <summary>
		/// Both properties return the row's own lists, so a caller's changes alter this row for
		/// later readers.
		/// </summary>
		public List<LadderTier>	tierList	{ get { return _tierList; } }
		public List<int>	rewardCycleNoList	{ get { return _rewardCycleNoList; } }
	}
}
