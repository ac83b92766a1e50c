/*
 * Parses one row of the reward cycle sheet: column 0 is the row number, followed by up to 38 pairs
 * of a LadderTier value and an int reward cycle number. The first pair is always stored. Every
 * later cell is stored only when its text is not exactly "-1", so empty slots are left out of the
 * lists. The two lists are filled independently, each keeping column order.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using QUADABEX;

namespace QUADABEX
{
	public class TableRewardCycleData
	{
		/// <summary>
		/// Row key; TableRewardCycle uses it as its dictionary key, so it must be unique within the
		/// sheet.
		/// </summary>
		protected int _no;
		/// <summary>
		/// Tiers from odd columns 1, 3, …, 75 in column order; the casts are not checked against
		/// the members LadderTier defines.
		/// </summary>
		protected List<LadderTier> _tierList = new List<LadderTier>();
		/// <summary>
		/// Reward cycle numbers from even columns 2, 4, …, 76 in column order.
		/// </summary>
		protected List<int> _rewardCycleNoList = new List<int>();

		/// <summary>
		/// splitData must hold at least 77 fields, or indexing throws IndexOutOfRangeException; a
		/// non-numeric field that is read makes Convert.ToInt32 throw FormatException.
		/// </summary>
		public TableRewardCycleData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			// Columns 1 and 2 are read without the -1 check, so a first pair written as -1 is
			// stored as the value -1.
			_tierList.Add((LadderTier)Convert.ToInt32(splitData[1]));
			_rewardCycleNoList.Add(Convert.ToInt32(splitData[2]));
			// Example: fields 7, 2, 30, 3, 40, -1, -1, … give no 7, tierList [2, 3] and
			// rewardCycleNoList [30, 40]. The test is an exact string match, so a cell like " -1"
			// is parsed and stored rather than skipped. Because each cell is checked alone, a pair
			// with only one side set to -1 shifts every later index in one list relative to the
			// other.
			if (splitData[3] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[3])); }
			if (splitData[4] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[4])); }
			if (splitData[5] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[5])); }
			if (splitData[6] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[6])); }
			if (splitData[7] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[7])); }
			if (splitData[8] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[8])); }
			if (splitData[9] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[9])); }
			if (splitData[10] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[10])); }
			if (splitData[11] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[11])); }
			if (splitData[12] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[12])); }
			if (splitData[13] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[13])); }
			if (splitData[14] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[14])); }
			if (splitData[15] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[15])); }
			if (splitData[16] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[16])); }
			if (splitData[17] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[17])); }
			if (splitData[18] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[18])); }
			if (splitData[19] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[19])); }
			if (splitData[20] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[20])); }
			if (splitData[21] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[21])); }
			if (splitData[22] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[22])); }
			if (splitData[23] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[23])); }
			if (splitData[24] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[24])); }
			if (splitData[25] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[25])); }
			if (splitData[26] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[26])); }
			if (splitData[27] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[27])); }
			if (splitData[28] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[28])); }
			if (splitData[29] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[29])); }
			if (splitData[30] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[30])); }
			if (splitData[31] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[31])); }
			if (splitData[32] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[32])); }
			if (splitData[33] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[33])); }
			if (splitData[34] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[34])); }
			if (splitData[35] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[35])); }
			if (splitData[36] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[36])); }
			if (splitData[37] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[37])); }
			if (splitData[38] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[38])); }
			if (splitData[39] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[39])); }
			if (splitData[40] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[40])); }
			if (splitData[41] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[41])); }
			if (splitData[42] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[42])); }
			if (splitData[43] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[43])); }
			if (splitData[44] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[44])); }
			if (splitData[45] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[45])); }
			if (splitData[46] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[46])); }
			if (splitData[47] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[47])); }
			if (splitData[48] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[48])); }
			if (splitData[49] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[49])); }
			if (splitData[50] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[50])); }
			if (splitData[51] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[51])); }
			if (splitData[52] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[52])); }
			if (splitData[53] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[53])); }
			if (splitData[54] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[54])); }
			if (splitData[55] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[55])); }
			if (splitData[56] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[56])); }
			if (splitData[57] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[57])); }
			if (splitData[58] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[58])); }
			if (splitData[59] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[59])); }
			if (splitData[60] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[60])); }
			if (splitData[61] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[61])); }
			if (splitData[62] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[62])); }
			if (splitData[63] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[63])); }
			if (splitData[64] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[64])); }
			if (splitData[65] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[65])); }
			if (splitData[66] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[66])); }
			if (splitData[67] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[67])); }
			if (splitData[68] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[68])); }
			if (splitData[69] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[69])); }
			if (splitData[70] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[70])); }
			if (splitData[71] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[71])); }
			if (splitData[72] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[72])); }
			if (splitData[73] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[73])); }
			if (splitData[74] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[74])); }
			if (splitData[75] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[75])); }
			// This is the last pair read (tier in column 75, reward cycle number in column 76);
			// any columns past 76 are ignored.
			if (splitData[76] != "-1") { _rewardCycleNoList.Add(Convert.ToInt32(splitData[76])); }

		}

		public int no{ get { return _no; } }
		/// <summary>
		/// Returns the stored list itself, so a caller that modifies it changes the cached row for
		/// everyone.
		/// </summary>
		public List<LadderTier> tierList{ get { return _tierList; } }
		public List<int> rewardCycleNoList{ get { return _rewardCycleNoList; } }
	}
}
