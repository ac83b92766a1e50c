/*
 * Loads a tab-separated text resource into TableSpecialItemCycleData rows keyed by each row's no,
 * when the TableSingleton instance is constructed. The static getters all read that one dictionary
 * through the singleton instance. GetData returns null for an unknown key. The other getters log
 * the key and then index the dictionary anyway, so an unknown key ends in KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using QUADABEX;

namespace QUADABEX
{
	internal class TableSpecialItemCycle : TableSingleton<TableSpecialItemCycle>
	{
		private LocalizingNations _localize;
		private Dictionary<int, TableSpecialItemCycleData> _sheet = new Dictionary<int, TableSpecialItemCycleData>();
		
		public TableSpecialItemCycle()
		{
			string path = "tabledata/803_SpecialItemCycle";
			TextAsset xmlText = ResourceLoader.LoadResource<TextAsset>(path, true);
			string[] lines = xmlText.text.Split('\n');
			
			for(int i = 1; i < lines.Length; i++)
			{
				string[] lineSplit = lines[i].Split('\r');
				string[] values = lineSplit[0].Split('\t');
				
				if(values.Length <= 1) continue;
				
				TableSpecialItemCycleData newData = new TableSpecialItemCycleData(values);
				// Dictionary.Add throws ArgumentException if two rows carry the same no, so row
				// numbers must be unique in the resource.
				_sheet.Add(newData.no, newData);
			}
		}
		
		public LocalizingNations localize { get { return _localize; } }
		public static int GetTableCount(){ return instance._sheet.Count; }

		public static TableSpecialItemCycleData GetData(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false) return null;
			
			return instance._sheet[tableNo];
		}
		
		public static Dictionary<int, TableSpecialItemCycleData> GetSheet()
		{
			return instance._sheet;
		}
		
		public static int GetNo(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].no;
		}
		
		public static WealthType GetWealthType(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].wealthType;
		}
		
		public static List<LadderTier> GetTierList(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].tierList;
		}
		
		public static LadderTier GetTierByOrder(int tableNo, int order)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			// order is a plain list index, so it must be from 0 to tierList.Count - 1 or the list
			// indexer throws ArgumentOutOfRangeException.
			return instance._sheet[tableNo].tierList[order];
		}
		
		public static List<int> GetShopItemPackLinkList(int tableNo)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].shopItemPackLinkList;
		}
		
		public static int GetShopItemPackLinkByOrder(int tableNo, int order)
		{
			if(instance._sheet.ContainsKey(tableNo) == false)
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}
			
			return instance._sheet[tableNo].shopItemPackLinkList[order];
		}
		
		
	}
}
