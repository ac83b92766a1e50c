using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// In-battle formations by group size. The sheet is handed out as a non-generic dictionary,
    /// whose enumerator gives Key and Value.
    /// </summary>
    internal class TableCardInGameFormation : TableSingleton<TableCardInGameFormation>
    {
        private Dictionary<int, TableCardInGameFormationData> _sheet = new Dictionary<int, TableCardInGameFormationData>();

        public TableCardInGameFormation()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/106_CardInGameFormation", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableCardInGameFormationData data = new TableCardInGameFormationData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static System.Collections.IDictionary GetSheet()
        {
            return instance._sheet;
        }
    }
}
