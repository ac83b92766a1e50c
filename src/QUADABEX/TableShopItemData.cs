/*
 * Parses one shop item row: twelve fixed columns followed by up to 18 pairs of a LadderTier and an
 * int link. The fixed columns hold integer and enum values plus four strings. The pairs fill
 * tierList and tierLinkList in column order, skipping any cell whose text is exactly "-1".
 * ChangeLocalizeData lets TableShopItem swap the name for localized text after construction.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using QUADABEX;

namespace QUADABEX
{
	public class TableShopItemData
	{
		protected int _no;
		protected WealthType _wealthType;
		protected int _wealthValue;
		protected ShopLimitType _limitType;
		protected int _limitValue;
		protected int _gainCoolTime;
		protected int _ableToGainCount;
		/// <summary>
		/// Starts as column 7 of the base table and is replaced when a localized row for this item
		/// is applied.
		/// </summary>
		protected string _name;
		protected string _imageRoute;
		protected string _imageName;
		protected string _soundName;
		/// <summary>
		/// Read from column 11 with no -1 check, so it is always set.
		/// </summary>
		protected LadderTier _itemFixedTier;
		/// <summary>
		/// Tiers from even columns 12 to 46; the enum casts are not range-checked.
		/// </summary>
		protected List<LadderTier> _tierList = new List<LadderTier>();
		/// <summary>
		/// Links from odd columns 13 to 47.
		/// </summary>
		protected List<int> _tierLinkList = new List<int>();

		/// <summary>
		/// splitData needs at least 48 fields, or indexing throws IndexOutOfRangeException; a
		/// non-numeric value in any parsed column throws FormatException.
		/// </summary>
		public TableShopItemData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			_wealthType = (WealthType)Convert.ToInt32(splitData[1]);
			_wealthValue = Convert.ToInt32(splitData[2]);
			_limitType = (ShopLimitType)Convert.ToInt32(splitData[3]);
			_limitValue = Convert.ToInt32(splitData[4]);
			_gainCoolTime = Convert.ToInt32(splitData[5]);
			_ableToGainCount = Convert.ToInt32(splitData[6]);
			// Strings in columns 7 to 10 are kept as split, with no newline unescaping; only
			// localized names get that treatment, inside TableShopItem.
			_name = splitData[7];
			_imageRoute = splitData[8];
			_imageName = splitData[9];
			_soundName = splitData[10];
			_itemFixedTier = (LadderTier)Convert.ToInt32(splitData[11]);
			// Example: cells 12 to 17 holding 3, 100, 4, 200, -1, -1 give tierList [3, 4] and
			// tierLinkList [100, 200]. Each cell is tested alone, so a pair with only one side set
			// to -1 leaves the two lists misaligned from that point on.
			if (splitData[12] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[12])); }
			if (splitData[13] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[13])); }
			if (splitData[14] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[14])); }
			if (splitData[15] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[15])); }
			if (splitData[16] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[16])); }
			if (splitData[17] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[17])); }
			if (splitData[18] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[18])); }
			if (splitData[19] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[19])); }
			if (splitData[20] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[20])); }
			if (splitData[21] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[21])); }
			if (splitData[22] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[22])); }
			if (splitData[23] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[23])); }
			if (splitData[24] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[24])); }
			if (splitData[25] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[25])); }
			if (splitData[26] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[26])); }
			if (splitData[27] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[27])); }
			if (splitData[28] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[28])); }
			if (splitData[29] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[29])); }
			if (splitData[30] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[30])); }
			if (splitData[31] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[31])); }
			if (splitData[32] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[32])); }
			if (splitData[33] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[33])); }
			if (splitData[34] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[34])); }
			if (splitData[35] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[35])); }
			if (splitData[36] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[36])); }
			if (splitData[37] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[37])); }
			if (splitData[38] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[38])); }
			if (splitData[39] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[39])); }
			if (splitData[40] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[40])); }
			if (splitData[41] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[41])); }
			if (splitData[42] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[42])); }
			if (splitData[43] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[43])); }
			if (splitData[44] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[44])); }
			if (splitData[45] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[45])); }
			if (splitData[46] != "-1") { _tierList.Add((LadderTier)Convert.ToInt32(splitData[46])); }
			if (splitData[47] != "-1") { _tierLinkList.Add(Convert.ToInt32(splitData[47])); }
		}

		public int no{ get { return _no; } }
		public WealthType wealthType{ get { return _wealthType; } }
		public int wealthValue{ get { return _wealthValue; } }
		public ShopLimitType limitType{ get { return _limitType; } }
		public int limitValue{ get { return _limitValue; } }
		public int gainCoolTime{ get { return _gainCoolTime; } }
		public int ableToGainCount{ get { return _ableToGainCount; } }
		public string name{ get { return _name; } }
		public string imageRoute{ get { return _imageRoute; } }
		public string imageName{ get { return _imageName; } }
		public string soundName{ get { return _soundName; } }
		public LadderTier itemFixedTier{ get { return _itemFixedTier; } }
		/// <summary>
		/// Returns the live list; edits change the cached row.
		/// </summary>
		public List<LadderTier> tierList{ get { return _tierList; } }
		public List<int> tierLinkList{ get { return _tierLinkList; } }



		/// <summary>
		/// Only the first localized column is read and becomes the name; any extra columns are
		/// ignored here, and an empty list throws ArgumentOutOfRangeException.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_name = localizeString[0];
		}
	}
}
