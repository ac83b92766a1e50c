/*
 * Loads a tab-separated sheet whose rows pair a LocalizingNations value with nine text columns,
 * stores them in _sheet keyed by row number, and exposes each column through a static getter on
 * the shared instance. Lookup is by row number, not by language. A caller wanting one language's
 * text must know the matching row or search for it, for example by scanning GetSheet. GetData
 * returns null for a missing row; every other getter logs and then throws from the indexer.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using QUADABEX;

namespace QUADABEX
{
    internal class TableSettingLocalizing : TableSingleton<TableSettingLocalizing>
    {
        //====  constructor  ====
		public TableSettingLocalizing()
        {
            string loadRoute = "tabledata/903_SettingLocalizing";
            TextAsset csvText = ResourceLoader.LoadResource<TextAsset>(loadRoute, true);
            // The header row at index 0 is skipped because the loop below starts at 1.
            string[] table = csvText.text.Split('\n');

            for (int i = 1; i < table.Length; ++i)
            {
                // Keeping the text before '\r' removes the carriage return of CRLF line endings
                // from the last column.
                string[] row1 = table[i].Split('\r');
                string[] row = row1[0].Split('\t');
                // Blank lines give a single field and are skipped; rows with fewer than eleven
                // fields throw inside TableSettingLocalizingData.
                if (row.Length <= 1)
                    continue;
                TableSettingLocalizingData temp = new TableSettingLocalizingData(row);
                // A repeated row number makes Dictionary.Add throw and aborts construction of the
                // table.
                _sheet.Add(temp.no, temp);
            }
        }

        //====  Variables  ====
        private LocalizingNations _localize;
        private Dictionary<int, TableSettingLocalizingData> _sheet = new Dictionary<int, TableSettingLocalizingData>();

        public LocalizingNations localize{ get {return _localize;} }

        //====  Getter  ====
        //========================================
        // GetTableCount ()
        //========================================
        public static int GetTableCount()
        {
            return instance._sheet.Count;
        }

        //========================================
        // GetData (only one column)
        //========================================
        public static TableSettingLocalizingData GetData(int tableNo)
        {
            if (!instance._sheet.ContainsKey(tableNo))
            {
                // Missing rows return null rather than throwing.
                return null;
            }
            return instance._sheet[tableNo];
        }
        //========================================
        // GetData (whole sheet)
        //========================================
        public static Dictionary<int, TableSettingLocalizingData> GetSheet()
        {
            // The returned dictionary is the instance's own, not a copy.
            return instance._sheet;
        }

		//========================================
		// GetNo (int)
		//========================================
		public static int GetNo(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				// This only logs; the indexer below still throws KeyNotFoundException for the
				// missing key. Every getter that follows uses the same pattern.
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].no;
		}


		//========================================
		// GetLocalizingNations (LocalizingNations)
		//========================================
		public static LocalizingNations GetLocalizingNations(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// Returns column 1 of the row as stored; nothing here checks it against any active
			// language.
			return instance._sheet[tableNo].localizingNations;
		}


		//========================================
		// GetTermsOfService (string)
		//========================================
		public static string GetTermsOfService(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// Text is returned exactly as read, with no escape handling, so a literal backslash-n
			// in the sheet reaches the caller as two characters.
			return instance._sheet[tableNo].termsOfService;
		}


		//========================================
		// GetPersonalInformationCollection (string)
		//========================================
		public static string GetPersonalInformationCollection(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].personalInformationCollection;
		}


		//========================================
		// GetQuestionAndAnswer (string)
		//========================================
		public static string GetQuestionAndAnswer(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].questionAndAnswer;
		}


		//========================================
		// GetShoppingTerms (string)
		//========================================
		public static string GetShoppingTerms(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].shoppingTerms;
		}


		//========================================
		// GetProbability (string)
		//========================================
		public static string GetProbability(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].probability;
		}


		//========================================
		// GetFacebook (string)
		//========================================
		public static string GetFacebook(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].facebook;
		}


		//========================================
		// GetNotice (string)
		//========================================
		public static string GetNotice(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].notice;
		}


		//========================================
		// GetPatchNotes (string)
		//========================================
		public static string GetPatchNotes(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			return instance._sheet[tableNo].patchNotes;
		}


		//========================================
		// GetFAQ (string)
		//========================================
		public static string GetFAQ(int tableNo)
		{
			if (!instance._sheet.ContainsKey(tableNo))
			{
				Debug.LogError("The key is not valid : " + tableNo);
			}

			// Column 10 is the last column the data class reads; any extra columns in the sheet
			// are ignored.
			return instance._sheet[tableNo].fAQ;
		}


	}
}
