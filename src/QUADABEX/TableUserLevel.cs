/*
 * Loads the user level table, where each row has a level number and the experience it needs, into
 * a dictionary keyed by that number. The shared instance parses the text once, skipping the header
 * and blank lines. GetData returns null for a missing level. GetNo and GetNeedExp log and then
 * throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    public class TableUserLevelData
    {
        protected int _no;

        protected int _needExp;

        public TableUserLevelData(string[] splitData)
        {
            _no = Convert.ToInt32(splitData[0]);
            // Column 1 is parsed with Convert.ToInt32, so a non-numeric cell throws
            // FormatException and stops loading.
            _needExp = Convert.ToInt32(splitData[1]);
        }
        //Id
        public int no
        {
            get { return _no; }
        }

        public int needExp
        {
            get { return _needExp; }
        }

    }

    internal class TableUserLevel : TableSingleton<TableUserLevel>
    {
        private LocalizingNations _localize;

        private Dictionary<int, TableUserLevelData> _sheet = new Dictionary<int, TableUserLevelData>();

        public TableUserLevel()
        {
            string resourceKey = "tabledata/901_UserLevel";
            TextAsset textAsset = QUADABEX.ResourceLoader.LoadResource<TextAsset>(resourceKey, true);
            string[] textLines = textAsset.text.Split('\n');

            // Starting at 1 skips the header. Each line has its '\r' removed and is split on tabs
            // before parsing.
            for (int index = 1; index < textLines.Length; index++)
            {
                string[] lineData = textLines[index].Split('\r');
                string[] splitData = lineData[0].Split('\t');

                // Lines without a tab are skipped, including the empty last line after a final
                // newline.
                if (splitData.Length <= 1)
                {
                    continue;
                }

                TableUserLevelData tableData = new TableUserLevelData(splitData);
                // A repeated level number makes Add throw ArgumentException.
                _sheet.Add(tableData.no, tableData);
            }
        }

        //=========================================================
        public LocalizingNations localize
        {
            get { return _localize; }
        }
        //=========================================================
        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        /// <summary>
        /// Callers that may pass an unknown level can check this for null instead of catching an
        /// exception.
        /// </summary>
        public static TableUserLevelData GetData(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                return null;
            }
            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableUserLevelData> GetSheet()
        {
            return instance._sheet;
        }


        //Id
        public static int GetNo(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].no;
        }

        /// <summary>
        /// For a missing level, the error is logged first and then the indexer throws. No fallback
        /// experience value is returned.
        /// </summary>
        public static int GetNeedExp(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].needExp;
        }
        //=========================================================
    } // End of TableUserLevel
} // End of namespace QUADABEX
