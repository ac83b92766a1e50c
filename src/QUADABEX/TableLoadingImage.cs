/*
 * Loads a tab-separated table from Resources into rows keyed by their first column, each holding
 * an image route, an image name and three integer colour components. The constructor parses every
 * line into _sheet once, and the static getters read that dictionary through the singleton
 * instance, so they all see the same rows.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace QUADABEX
{
	public class TableLoadingImageData
	{
		protected int _no = 0;
		protected string _imageRoute = "";
		protected string _loadingImageName = "";
		protected int _loadingBackgroundR = 0;
		protected int _loadingBackgroundG = 0;
		protected int _loadingBackgroundB = 0;
	
		/// <summary>
		/// Columns are read by position: 0 is the number, 1 the route, 2 the name, and 3 to 5 are
		/// R, G and B. A row with fewer than six cells throws IndexOutOfRangeException, a
		/// non-integer numeric cell throws FormatException, and cells past index 5 are ignored.
		/// </summary>
		public TableLoadingImageData(string[] splitData)
		{
			_no = Convert.ToInt32( splitData[0]); 
			_imageRoute = splitData[1]; 
			_loadingImageName = splitData[2]; 
			_loadingBackgroundR = Convert.ToInt32( splitData[3]); 
			_loadingBackgroundG = Convert.ToInt32( splitData[4]); 
			_loadingBackgroundB = Convert.ToInt32( splitData[5]); 
		}
	
		public int no  { get { return _no; } }
		public string imageRoute  { get { return _imageRoute; } }
		public string loadingImageName  { get { return _loadingImageName; } }
		public int loadingBackgroundR  { get { return _loadingBackgroundR; } }
		public int loadingBackgroundG  { get { return _loadingBackgroundG; } }
		public int loadingBackgroundB  { get { return _loadingBackgroundB; } }
	}

	// 배경화면에 쓰이는 유닛일러스트 모음입니다.
	internal class TableLoadingImage : TableSingleton<TableLoadingImage>
	{
		private LocalizingNations _localize;
		private Dictionary<int, TableLoadingImageData>	_sheet = new Dictionary<int, TableLoadingImageData>();
	
		public TableLoadingImage()
		{
			// Resources 폴더 안에 파일이름을 통해 불러온다.
			string asset = "tabledata/965_LoadingImage";
			
			// 객체 형태로 에셋을 가져온다.
			TextAsset data = ResourceLoader.LoadResource<TextAsset>(asset, true);
		
			// 한 줄 단위로 짜른다.
			string[] tokenRow = data.text.Split('\n');
	
			// Starting at 1 skips the header row. Splitting on '\r' first keeps only the text
			// before a carriage return, so "4\tui/load\tbg_a\t10\t20\t30\r" gives six cells.
			for(int i = 1; i < tokenRow.Length; i++)
			{
				// 엑셀에서 미리 \t를 Tap으로 바꾼 이유가 바로 여기에 있다.
				string[] tokenCell = tokenRow[i].Split('\r');
				
				string[] cell = tokenCell[0].Split('\t');

				// A blank line, such as the one after a trailing newline, splits into a single
				// empty cell and is skipped here.
				if(cell.Length <= 1)
					continue;
		
				TableLoadingImageData elem = new TableLoadingImageData(cell);
				
				// Add throws ArgumentException when two rows share a number, which stops the load.
				_sheet.Add(elem.no, elem);
			}
		}

		public LocalizingNations localize
		{
			get { return _localize; }
		}

		public static int GetTableCount()
		{
			return instance._sheet.Count;			
		}
		
		/// <summary>
		/// Returns null for an unknown number, unlike the getters below.
		/// </summary>
		public static TableLoadingImageData GetData(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				return null;

			return instance._sheet[tableNo];
		}

		/// <summary>
		/// Hands out the live dictionary, so any change a caller makes is seen by every later
		/// lookup.
		/// </summary>
		public static Dictionary<int, TableLoadingImageData> GetSheet()
		{
			return instance._sheet;
		}

		/// <summary>
		/// For an unknown number the error is logged and the dictionary indexer then throws
		/// KeyNotFoundException; the same holds for each getter below.
		/// </summary>
		public static int GetNo(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].no;
		}

		// 리소스 경로
		public static string GetImageRoute(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].imageRoute;
		}

		// 로딩 이미지 이름
		public static string GetLoadingImageName(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].loadingImageName;
		}

		public static int GetLoadingBackgroundR(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].loadingBackgroundR;
		}

		public static int GetLoadingBackgroundG(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].loadingBackgroundG;
		}

		public static int GetLoadingBackgroundB(int tableNo)
		{
			// Dictionary에 있는 키인지 검사한다.
			if(instance._sheet.ContainsKey(tableNo) == false)
				Debug.LogError("The key is not valid : " + tableNo);
			
			return instance._sheet[tableNo].loadingBackgroundB;
		}
	}
} // end QUADABEX
