/*
 * Parses one tab-split table row into a number, a wealth type and up to 18 pairs of ladder tier
 * and shop item pack link, read from columns 2 through 37. Each pair is split across two lists and
 * any "-1" column is dropped. Read-only properties expose the fields, and the list properties
 * return the lists themselves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace QUADABEX
{
	/// <summary>
	/// Data-only row: the constructor sets every field once, and nothing in the class changes them
	/// afterwards.
	/// </summary>
	public class TableSpecialItemCycleData
	{
		protected int _no;
		protected WealthType _wealthType;
		/// <summary>
		/// The capacity of 18 matches the number of column pairs, so neither list has to grow while
		/// parsing.
		/// </summary>
		protected List<LadderTier> _tierList = new List<LadderTier>(18);
		protected List<int> _shopItemPackLinkList = new List<int>(18);

		/// <summary>
		/// Requires at least 38 columns. A shorter row throws IndexOutOfRangeException, and a value
		/// that is neither "-1" nor a number throws FormatException.
		/// </summary>
		public TableSpecialItemCycleData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			// The cast does no range check, so any integer in the column is accepted.
			_wealthType = (WealthType)Convert.ToInt32(splitData[1]);
			// Even columns 2 to 36 feed _tierList and odd columns 3 to 37 feed
			// _shopItemPackLinkList, and an exact "-1" is skipped. Positions in the two lists line
			// up only when both columns of a pair are "-1" together. For example, columns 2 to 7
			// of 4,120,-1,-1,6,130 give tier values 4 and 6 and links [120,130].
			if (splitData[2] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[2]));
			}
			if (splitData[3] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[3]));
			}
			if (splitData[4] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[4]));
			}
			if (splitData[5] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[5]));
			}
			if (splitData[6] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[6]));
			}
			if (splitData[7] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[7]));
			}
			if (splitData[8] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[8]));
			}
			if (splitData[9] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[9]));
			}
			if (splitData[10] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[10]));
			}
			if (splitData[11] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[11]));
			}
			if (splitData[12] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[12]));
			}
			if (splitData[13] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[13]));
			}
			if (splitData[14] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[14]));
			}
			if (splitData[15] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[15]));
			}
			if (splitData[16] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[16]));
			}
			if (splitData[17] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[17]));
			}
			if (splitData[18] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[18]));
			}
			if (splitData[19] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[19]));
			}
			if (splitData[20] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[20]));
			}
			if (splitData[21] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[21]));
			}
			if (splitData[22] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[22]));
			}
			if (splitData[23] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[23]));
			}
			if (splitData[24] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[24]));
			}
			if (splitData[25] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[25]));
			}
			if (splitData[26] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[26]));
			}
			if (splitData[27] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[27]));
			}
			if (splitData[28] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[28]));
			}
			if (splitData[29] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[29]));
			}
			if (splitData[30] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[30]));
			}
			if (splitData[31] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[31]));
			}
			if (splitData[32] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[32]));
			}
			if (splitData[33] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[33]));
			}
			if (splitData[34] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[34]));
			}
			if (splitData[35] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[35]));
			}
			if (splitData[36] != "-1")
			{
				_tierList.Add((LadderTier)Convert.ToInt32(splitData[36]));
			}
			if (splitData[37] != "-1")
			{
				_shopItemPackLinkList.Add(Convert.ToInt32(splitData[37]));
			}
		}

		public int no
		{
			get { return _no; }
		}

		public WealthType wealthType
		{
			get { return _wealthType; }
		}

		/// <summary>
		/// Returns the stored list rather than a copy, so any edit a caller makes changes the row.
		/// </summary>
		public List<LadderTier> tierList
		{
			get { return _tierList; }
		}

		public List<int> shopItemPackLinkList
		{
			get { return _shopItemPackLinkList; }
		}
	}
}
