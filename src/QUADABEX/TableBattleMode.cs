using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Battle mode rows by table number (TableBattleModeData); the custom data keys them by mode.
    /// </summary>
    internal class TableBattleMode : TableSingleton<TableBattleMode>
    {
        private Dictionary<int, TableBattleModeData> _sheet = new Dictionary<int, TableBattleModeData>();

        public TableBattleMode()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/214_BattleMode", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableBattleModeData data = new TableBattleModeData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static Dictionary<int, TableBattleModeData> GetSheet()
        {
            return instance._sheet;
        }
    }
}
