using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Card exp rows; callers read row FormatTableKindType.FORMAT_BASE.
    /// </summary>
    internal class TableCardExp : TableSingleton<TableCardExp>
    {
        private Dictionary<int, TableCardExpData> _sheet = new Dictionary<int, TableCardExpData>();

        public TableCardExp()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/109_CardExp", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableCardExpData data = new TableCardExpData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static TableCardExpData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }
    }
}
