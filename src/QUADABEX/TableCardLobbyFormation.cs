using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Lobby formations by group size.
    /// </summary>
    internal class TableCardLobbyFormation : TableSingleton<TableCardLobbyFormation>
    {
        private Dictionary<int, TableCardLobbyFormationData> _sheet = new Dictionary<int, TableCardLobbyFormationData>();

        public TableCardLobbyFormation()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/107_CardLobbyFormation", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableCardLobbyFormationData data = new TableCardLobbyFormationData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static Dictionary<int, TableCardLobbyFormationData> GetSheet()
        {
            return instance._sheet;
        }
    }
}
