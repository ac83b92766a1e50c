using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Kingdom rules (TableKingdomData); callers read row 1.
    /// </summary>
    internal class TableKingdom : TableSingleton<TableKingdom>
    {
        private Dictionary<int, TableKingdomData> _sheet = new Dictionary<int, TableKingdomData>();

        public TableKingdom()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/501_Kingdom", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableKingdomData data = new TableKingdomData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static TableKingdomData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }

        public static int GetKingdomMaxLV(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].kingdomMaxLV;
        }

        public static int GetNewMemberIndividualDonationLimitTime(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                Debug.LogError("The key is not valid : " + tableNo);
            return instance._sheet[tableNo].newMemberIndividualDonationLimitTime;
        }
    }
}
