/*
 * Holds one settings row: column 0 as the int row number, column 1 cast to LocalizingNations, and
 * columns 2 through 10 kept as strings.
 */
using UnityEngine;
using System;
using QUADABEX;

namespace QUADABEX
{
	public class TableSettingLocalizingData
	{
		protected int _no;
		protected LocalizingNations _localizingNations;
		protected string _termsOfService;
		protected string _personalInformationCollection;
		protected string _questionAndAnswer;
		protected string _shoppingTerms;
		protected string _probability;
		protected string _facebook;
		protected string _notice;
		protected string _patchNotes;
		protected string _fAQ;

		/// <summary>
		/// The row must have at least eleven fields, or the constructor throws
		/// IndexOutOfRangeException. A non-numeric first or second field throws FormatException,
		/// and the enum cast accepts any int.
		/// </summary>
		public TableSettingLocalizingData(string[] splitData)
		{
			_no = System.Convert.ToInt32(splitData[0]);
			_localizingNations = (LocalizingNations)Convert.ToInt32(splitData[1]);
			// Strings are stored exactly as split, without trimming or newline unescaping.
			_termsOfService = splitData[2];
			_personalInformationCollection = splitData[3];
			_questionAndAnswer = splitData[4];
			_shoppingTerms = splitData[5];
			_probability = splitData[6];
			_facebook = splitData[7];
			_notice = splitData[8];
			_patchNotes = splitData[9];
			_fAQ = splitData[10];
		}

		public int no{ get { return _no; } }
		public LocalizingNations localizingNations{ get { return _localizingNations; } }
		public string termsOfService{ get { return _termsOfService; } }
		public string personalInformationCollection{ get { return _personalInformationCollection; } }
		public string questionAndAnswer{ get { return _questionAndAnswer; } }
		public string shoppingTerms{ get { return _shoppingTerms; } }
		public string probability{ get { return _probability; } }
		public string facebook{ get { return _facebook; } }
		public string notice{ get { return _notice; } }
		public string patchNotes{ get { return _patchNotes; } }
		public string fAQ{ get { return _fAQ; } }
	}
}
