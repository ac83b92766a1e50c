/*
 * Loads the unit status-effect table from a tab-separated text resource into a dictionary keyed by
 * each row's no. Static getters then read single fields by that number. The shared instance parses
 * the text once in its constructor. GetData returns null for an unknown number. Each field getter
 * logs the bad key and then lets the dictionary indexer throw KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    internal class TableUnitStatusEffect : TableSingleton<TableUnitStatusEffect>
    {
        private LocalizingNations _localize;

        /// <summary>
        /// One entry per row, keyed by the value the row data exposes as no.
        /// </summary>
        private Dictionary<int, TableUnitStatusEffectData> _sheet = new Dictionary<int, TableUnitStatusEffectData>();

        public TableUnitStatusEffect()
        {
            string resourceKey = "tabledata/117_UnitStatusEffect";
            TextAsset textAsset = QUADABEX.ResourceLoader.LoadResource<TextAsset>(resourceKey, true);
            // Split on '\n' first. Any trailing '\r' from Windows line endings is removed per line
            // below.
            string[] textLines = textAsset.text.Split('\n');

            // Starts at 1 so the first line, the column header, is never parsed.
            for (int index = 1; index < textLines.Length; index++)
            {
                // Taking the part before '\r' drops a carriage return and anything after it on
                // that line.
                string[] lineData = textLines[index].Split('\r');
                string[] splitData = lineData[0].Split('\t');

                // A blank or tab-free line splits into one element and is skipped. This also
                // covers the empty string after a final newline.
                if (splitData.Length <= 1)
                {
                    continue;
                }

                TableUnitStatusEffectData tableData = new TableUnitStatusEffectData(splitData);
                // Add throws ArgumentException if two rows share the same no, which aborts loading
                // the whole table.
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
        /// The only lookup here that returns null instead of throwing for a missing number.
        /// </summary>
        public static TableUnitStatusEffectData GetData(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                return null;
            }
            return instance._sheet[tableNo];
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made by callers affect every later
        /// lookup.
        /// </summary>
        public static Dictionary<int, TableUnitStatusEffectData> GetSheet()
        {
            return instance._sheet;
        }


        //Id
        public static int GetNo(int tableNo)
        {
            // A missing key is logged but not returned early. The indexer on the next line then
            // throws KeyNotFoundException, and every getter below follows this pattern.
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].no;
        }

        public static float GetSpecialDamage(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // Returns the stored float as parsed by the row data constructor, with no default for
            // a missing row.
            return instance._sheet[tableNo].specialDamage;
        }

        public static float GetSpecialBuildingDamage(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].specialBuildingDamage;
        }

        public static float GetCardInfoDurationValue(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].cardInfoDurationValue;
        }

        public static float GetStatusEffectDuration(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].statusEffectDuration;
        }

        public static float GetStatusEffectApplyTime(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // Like every getter here, this does one dictionary lookup per call, so reading several
            // fields costs several lookups. GetData fetches the row once.
            return instance._sheet[tableNo].statusEffectApplyTime;
        }

        public static float GetReStartTime(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].reStartTime;
        }

        public static float GetDamageValue(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].damageValue;
        }

        public static float GetMoveSpeedRate(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].moveSpeedRate;
        }

        public static float GetAttackSpeedRate(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].attackSpeedRate;
        }

        public static float GetMagnetMovePos(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].magnetMovePos;
        }

        public static float GetKnockbackPow(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            return instance._sheet[tableNo].knockbackPow;
        }

        public static string GetPrefabName(int tableNo)
        {
            if (instance._sheet.ContainsKey(tableNo) == false)
            {
                Debug.LogError("The key is not valid : " + tableNo);
            }
            // May return whatever string the row holds, including an empty one. No fallback name
            // is applied here.
            return instance._sheet[tableNo].prefabName;
        }
        //=========================================================
    } // End of TableUnitStatusEffect
} // End of namespace QUADABEX
