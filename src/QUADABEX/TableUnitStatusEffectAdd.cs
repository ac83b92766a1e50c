/*
 * Reads a tab-separated table in which each row has an id and up to ten pairs of status-effect
 * type and stat. It keeps each row as two compacted lists. TableUnitStatusEffectAdd loads every
 * row once into a dictionary keyed by id. Its static getters return the whole lists or one entry
 * by its position in the compacted list. As in the other tables, GetData returns null for an
 * unknown id, while the other getters log and then throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// One parsed row: the id plus separate lists of effect types and stat values.
    /// </summary>
    public class TableUnitStatusEffectAddData
    {
        protected int _no;

        protected List<UnitStatusEffectType> _statusEffectTypeList = new List<UnitStatusEffectType>();

        protected List<int> _statusEffectStatList = new List<int>();

        public TableUnitStatusEffectAddData(string[] splitData)
        {
            // Column 0 is the id and the dictionary key, and must be a valid integer or
            // Convert.ToInt32 throws FormatException.
            _no = Convert.ToInt32(splitData[0]);

            // Columns 1 to 20 alternate type and stat, with odd columns as types and even columns
            // as stats. The exact string "-1" marks an empty slot and is skipped.
            if (splitData[1] != "-1")
            {
                // The integer is cast straight to UnitStatusEffectType. A number with no named
                // member still becomes an enum value and is not rejected.
                _statusEffectTypeList.Add((UnitStatusEffectType)(Convert.ToInt32(splitData[1])));
            }           

            // Types and stats are filtered separately. With columns 1=5, 2=-1, 3=7, 4=30, the type
            // list is [5, 7] and the stat list is [30], so equal indexes line up only when both
            // columns of each slot are set or both are "-1".
            if (splitData[2] != "-1")
            {
                _statusEffectStatList.Add(Convert.ToInt32(splitData[2]));
            }

            if (splitData[3] != "-1")
            {
                _statusEffectTypeList.Add((UnitStatusEffectType)(Convert.ToInt32(splitData[3])));
            }

            if (splitData[4] != "-1")
            {
                _statusEffectStatList.Add(Convert.ToInt32(splitData[4]));
            }

            if (splitData[5] != "-1")
            {
                _statusEffectTypeList.Add((UnitStatusEffectType)(Convert.ToInt32(splitData[5])));
            }

            if (splitData[6] != "-1")
            {
                _statusEffectStatList.Add(Convert.ToInt32(splitData[6]));
            }

            if (splitData[7] != "-1")
            {
                _statusEffectTypeList.Add((UnitStatusEffectType)(Convert.ToInt32(splitData[7])));
            }

            if (splitData[8] != "-1")
            {
                _statusEffectStatList.Add(Convert.ToInt32(splitData[8]));
            }

            if (splitData[9] != "-1")
            {
                _statusEffectTypeList.Add((UnitStatusEffectType)(Convert.ToInt32(splitData[9])));
            }

            if (splitData[10] != "-1")
            {
                _statusEffectStatList.Add(Convert.ToInt32(splitData[10]));
            }

            if (splitData[11] != "-1")
            {
                _statusEffectTypeList.Add((UnitStatusEffectType)(Convert.ToInt32(splitData[11])));
            }

            if (splitData[12] != "-1")
            {
                _statusEffectStatList.Add(Convert.ToInt32(splitData[12]));
            }

            if (splitData[13] != "-1")
            {
                _statusEffectTypeList.Add((UnitStatusEffectType)(Convert.ToInt32(splitData[13])));
            }

            if (splitData[14] != "-1")
            {
                _statusEffectStatList.Add(Convert.ToInt32(splitData[14]));
            }

            if (splitData[15] != "-1")
            {
                _statusEffectTypeList.Add((UnitStatusEffectType)(Convert.ToInt32(splitData[15])));
            }

            if (splitData[16] != "-1")
            {
                _statusEffectStatList.Add(Convert.ToInt32(splitData[16]));
            }

            if (splitData[17] != "-1")
            {
                _statusEffectTypeList.Add((UnitStatusEffectType)(Convert.ToInt32(splitData[17])));
            }

            if (splitData[18] != "-1")
            {
                _statusEffectStatList.Add(Convert.ToInt32(splitData[18]));
            }

            if (splitData[19] != "-1")
            {
                _statusEffectTypeList.Add((UnitStatusEffectType)(Convert.ToInt32(splitData[19])));
            }

            // The row must have at least 21 columns, or the index reads throw
            // IndexOutOfRangeException.
            if (splitData[20] != "-1")
            {
                _statusEffectStatList.Add(Convert.ToInt32(splitData[20]));
            }
        }
        //Id
        public int no
        {
            get { return _no; }
        }

        /// <summary>
        /// Returns the list object itself, so callers that add or remove entries change the cached
        /// row.
        /// </summary>
        public List<UnitStatusEffectType> statusEffectTypeList
        {
            get { return _statusEffectTypeList; }
        }

        public List<int> statusEffectStatList
        {
            get { return _statusEffectStatList; }
        }
    }

    internal class TableUnitStatusEffectAdd : TableSingleton<TableUnitStatusEffectAdd>
    {
        private LocalizingNations _localize;

        /// <summary>
        /// Rows keyed by their id from column 0.
        /// </summary>
        private Dictionary<int, TableUnitStatusEffectAddData> _sheet = new Dictionary<int, TableUnitStatusEffectAddData>();

        public TableUnitStatusEffectAdd()
        {
            string resourceKey = "tabledata/116_UnitStatusEffectAdd";
            TextAsset textAsset = QUADABEX.ResourceLoader.LoadResource<TextAsset>(resourceKey, true);
            string[] textLines = textAsset.text.Split('\n');

            // Index 0 is the header line and is skipped. Each data line has its '\r' stripped and
            // is split on tabs.
            for (int index = 1; index < textLines.Length; index++)
            {
                string[] lineData = textLines[index].Split('\r');
                string[] splitData = lineData[0].Split('\t');

                if (splitData.Length <= 1)
                {
                    continue;
                }

                TableUnitStatusEffectAddData tableData = new TableUnitStatusEffectAddData(splitData);
                // A duplicate id throws ArgumentException from Add and stops loading.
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
        /// Returns null for an unknown id instead of throwing.
        /// </summary>
        public static TableUnitStatusEffectAddData GetData(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                return null;
            }
            return instance._sheet[tableNo];
        }

        public static Dictionary<int, TableUnitStatusEffectAddData> GetSheet()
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

        public static List<UnitStatusEffectType> GetStatusEffectTypeList(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].statusEffectTypeList;
        }

        /// <summary>
        /// order indexes the compacted type list, not the column slot. An order at or past the list
        /// count throws ArgumentOutOfRangeException.
        /// </summary>
        public static UnitStatusEffectType GetStatusEffectTypeByOrder(int tableNo,int order)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].statusEffectTypeList[order];
        }

        public static List<int> GetStatusEffectStatList(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].statusEffectStatList;
        }

        /// <summary>
        /// order counts only the stats that were not "-1". For the row above, order 0 gives 30,
        /// which came from column 4.
        /// </summary>
        public static int GetStatusEffectStatByOrder(int tableNo, int order)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].statusEffectStatList[order];
        }
        //=========================================================
    } // End of TableUnitStatusEffectAdd
} // End of namespace QUADABEX
