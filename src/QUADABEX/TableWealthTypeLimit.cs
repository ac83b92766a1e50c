/*
 * Loads a table of limits per wealth type, one row per id, from a tab-separated resource into a
 * dictionary. Each row stores a WealthType cast from its integer column and a limit value. The
 * shared instance parses once. GetData returns null for an unknown id. The field getters log the
 * missing key and then let the dictionary throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    public class TableWealthTypeLimitData
    {
        protected int _no;

        protected WealthType _wealthTypeLimit;

        protected int _wealthTypeLimitValue;

        public TableWealthTypeLimitData(string[] splitData)
        {
            // Column 0 is the id and the dictionary key.
            _no = Convert.ToInt32(splitData[0]);
            // The cast does not check the enum, so a number with no named WealthType member is
            // kept as an unnamed value.
            _wealthTypeLimit = (WealthType)(Convert.ToInt32(splitData[1]));
            // The limit value is a plain int with no range check here, so zero or negative numbers
            // pass through unchanged.
            _wealthTypeLimitValue = Convert.ToInt32(splitData[2]);
        }
        //Id
        public int no
        {
            get { return _no; }
        }

        public WealthType wealthTypeLimit
        {
            get { return _wealthTypeLimit; }
        }

        public int wealthTypeLimitValue
        {
            get { return _wealthTypeLimitValue; }
        }
    }

    internal class TableWealthTypeLimit : TableSingleton<TableWealthTypeLimit>
    {
        private LocalizingNations _localize;

        private Dictionary<int, TableWealthTypeLimitData> _sheet = new Dictionary<int, TableWealthTypeLimitData>();

        public TableWealthTypeLimit()
        {
            string resourceKey = "tabledata/807_WealthTypeLimit";
            TextAsset textAsset = QUADABEX.ResourceLoader.LoadResource<TextAsset>(resourceKey, true);
            string[] textLines = textAsset.text.Split('\n');

            // Index 0 is the header and is skipped. '\r' is stripped and the rest is split on
            // tabs.
            for (int index = 1; index < textLines.Length; index++)
            {
                string[] lineData = textLines[index].Split('\r');
                string[] splitData = lineData[0].Split('\t');

                // A line with no tab, such as a blank trailing line, yields one element and is
                // ignored.
                if (splitData.Length <= 1)
                {
                    continue;
                }

                TableWealthTypeLimitData tableData = new TableWealthTypeLimitData(splitData);
                // Ids must be unique, because a second row with the same id makes Add throw.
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
        /// The null return lets callers test for a missing id without an exception.
        /// </summary>
        public static TableWealthTypeLimitData GetData(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                return null;
            }
            return instance._sheet[tableNo];
        }

        /// <summary>
        /// Gives out the cached dictionary itself, so callers can iterate every limit but should
        /// not change it.
        /// </summary>
        public static Dictionary<int, TableWealthTypeLimitData> GetSheet()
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
        /// Looks up the row by id, not by wealth type. Finding the limit for a given WealthType
        /// means scanning GetSheet.
        /// </summary>
        public static WealthType GetWealthTypeLimit(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].wealthTypeLimit;
        }

        /// <summary>
        /// On a missing id the error is logged and the indexer then throws. No default limit is
        /// returned.
        /// </summary>
        public static int GetWealthTypeLimitValue(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].wealthTypeLimitValue;
        }
        //=========================================================
    } // End of TableWealthTypeLimit
} // End of namespace QUADABEX
