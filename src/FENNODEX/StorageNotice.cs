/*
 * Holds the current in-game notice and patch note, each as a number, a title and a text, in a
 * singleton. The fields start at zero and empty strings and change only through public setters,
 * which do no validation.
 */
namespace FENNODEX
{
    /// <summary>
    /// 인 게임 노티스 및 패치 노트 정보
    /// </summary>
	public class StorageNotice  : GSingleton<StorageNotice>
	{
		#region field
		private int _currNoticeNo = 0;
		private int _currPatchNo = 0;
		private string _noticeTitle = string.Empty;
		private string _noticeContents = string.Empty;
		private string _patchTitle = string.Empty;
		private string _patchContents = string.Empty;
		#endregion
		

		#region constructor
		public StorageNotice()
		{

		}
		#endregion


		#region property
		public int currNoticeNo
		{
			get { return _currNoticeNo;  }
			set { _currNoticeNo = value; }
		}
		public string noticeTitle
		{
			get { return _noticeTitle;  }
			set { _noticeTitle = value; }
		}
		public string noticeContents
		{
			get { return _noticeContents;  }
			set { _noticeContents = value; }
		}


		/// <summary>
		/// This property reads and writes _currPatchNo, although its own name differs from the
		/// field's.
		/// </summary>
		public int currPatchNoteNo
		{
			get { return _currPatchNo;  }
			set { _currPatchNo = value; }
		}
		public string patchTitle
		{
			get { return _patchTitle; }
			set { _patchTitle = value; }
		}
		public string patchContents
		{
			get { return _patchContents; }
			set { _patchContents = value; }
		}
		#endregion
	}
}	//namespace FENNODEX
