using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Shop buffs by table number.
    /// </summary>
    internal class TableBuff : TableSingleton<TableBuff>
    {
        private Dictionary<int, TableBuffData> _sheet = new Dictionary<int, TableBuffData>();

        public TableBuff()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/805_Buff", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableBuffData data = new TableBuffData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static TableBuffData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }

        public static float GetBuffApplyInfoValue(TableBuffData buffTableData)
        {
            return buffTableData.buffApplyInfoValue;
        }
    }
}
