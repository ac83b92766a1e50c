using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Card info control rows by table number (a card's unitInfo).
    /// </summary>
    internal class TableCardInfoControl : TableSingleton<TableCardInfoControl>
    {
        private Dictionary<int, TableCardInfoControlData> _sheet = new Dictionary<int, TableCardInfoControlData>();

        public TableCardInfoControl()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/105_CardInfoControl", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableCardInfoControlData data = new TableCardInfoControlData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static TableCardInfoControlData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }
    }
}
