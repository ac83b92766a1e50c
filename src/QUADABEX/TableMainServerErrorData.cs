/*
 * Holds one row of a server error table: a number, an integer cast to MainServerErrorCode, and a
 * message whose text can later be swapped for a localized one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace QUADABEX
{
	#region LocalizeData
	public class TableMainServerErrorData
	{
		#region DATA
		protected int _no = 0;
		protected MainServerErrorCode _errorCode = 0;
		protected string _message = "";
		#endregion

		public TableMainServerErrorData(string[] splitData)
		{
			_no = Convert.ToInt32( splitData[0]); 
			_errorCode = (MainServerErrorCode)Convert.ToInt32( splitData[1]); 
			_message = splitData[2]; 
		}
	
		public int no  { get { return _no; } }
		public MainServerErrorCode errorCode  { get { return _errorCode; } }
		public string message  { get { return _message; } }

		/// <summary>
		/// Only the first localized string is used; an empty list throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void ChangeLocalizeData(List<string> localizeString)
		{
			_message = localizeString[0];
		}
	}
	#endregion
} // end QUADABEX
