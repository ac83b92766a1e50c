using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Donation rules by table number.
    /// </summary>
    internal class TableDonation : TableSingleton<TableDonation>
    {
        private Dictionary<int, TableDonationData> _sheet = new Dictionary<int, TableDonationData>();

        public TableDonation()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/504_Donation", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableDonationData data = new TableDonationData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static TableDonationData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableDonationData> GetSheet()
        {
            return instance._sheet;
        }
    }
}
