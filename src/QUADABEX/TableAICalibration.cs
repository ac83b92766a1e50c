using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// AI level calibrations by table number (an AI row's calibration link).
    /// </summary>
    internal class TableAICalibration : TableSingleton<TableAICalibration>
    {
        private Dictionary<int, TableAICalibrationData> _sheet = new Dictionary<int, TableAICalibrationData>();

        public TableAICalibration()
        {
            TextAsset textSheet = ResourceLoader.LoadResource<TextAsset>("tabledata/706_AICalibration", true);
            string[] sheetData = textSheet.text.Split('\n');

            // Row 0 is the header; a trailing '\r' is cut off before the row is split on tabs,
            // and blank lines are skipped. A repeated row number throws from Add.
            for (int i = 1; i < sheetData.Length; ++i)
            {
                string[] line = sheetData[i].Split('\r');
                string[] splitData = line[0].Split('\t');
                if (splitData.Length <= 1)
                    continue;

                TableAICalibrationData data = new TableAICalibrationData(splitData);
                _sheet.Add(data.no, data);
            }
        }

        public static TableAICalibrationData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
                return null;
            return instance._sheet[tableNo];
        }
    }
}
