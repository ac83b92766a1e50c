/*
 * Parses one shop card row of at least three fields: the row number, a CardRarity cast from column
 * 1 without range checking, and an int from column 2.
 */
using UnityEngine;
using System;
using QUADABEX;

namespace QUADABEX
{
	public class TableShopCardDataData
	{
		protected int _no;
		protected CardRarity _shopCardRarityData;
		protected int _advertisementRarityLimitLink;

		public TableShopCardDataData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			_shopCardRarityData = (CardRarity)Convert.ToInt32(splitData[1]);
			_advertisementRarityLimitLink = Convert.ToInt32(splitData[2]);
		}

		public int no{ get { return _no; } }
		public CardRarity shopCardRarityData{ get { return _shopCardRarityData; } }
		public int advertisementRarityLimitLink{ get { return _advertisementRarityLimitLink; } }
	}
}
