using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Kingdom levels keyed by level.
    /// </summary>
    internal class TableKingdomInfo : TableSingleton<TableKingdomInfo>
    {
        private Dictionary<int, TableKingdomInfoData> _sheet = new Dictionary<int, TableKingdomInfoData>();

        public TableKingdomInfo()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/502_KingdomInfo", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableKingdomInfoData data = new TableKingdomInfoData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static TableKingdomInfoData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableKingdomInfoData> GetSheet()
        {
            return instance._sheet;
        }
    }
}
