using QUADABEX;

namespace FENNODEX
{
	/// <summary>
	/// 유저 데이터 풀링 매니저 (ex.다른 유저의 프로필  확인을 위함)
	/// </summary>
	public class UserDataPoolManager : GSingleton<UserDataPoolManager>
	{
		/// <summary>
		/// Capacity passed to the pooling dictionary.
		/// </summary>
		private const int USER_DATA_MAX_COUNT = 500;

		private DataPoolingDictionary<UserData> _userDataPoolingDictionary = new DataPoolingDictionary<UserData>(USER_DATA_MAX_COUNT);

		/// <summary>
		/// 유저 데이터 세팅
		/// </summary>
		/// <param name="userData"></param>
		public void AddUserData(UserData userData)
		{
			// Null input is ignored, so callers need no check.
			if (userData == null)
				return;

			ulong userNo = userData.userNo;
			// instant is true only for the logged-in user's own data, and is passed to the pool
			// with it.
			bool instant = userNo == GSingleton<StorageUser>.instance.userNo;

			_userDataPoolingDictionary.AddData(userNo, userData, instant);
		}

		/// <summary>
		/// 특정 userNo의 유저 데이터를 지운다.
		/// </summary>
		/// <param name="userNo"></param>
		public void RemoveUserData(ulong userNo)
		{
			_userDataPoolingDictionary.RemoveData(userNo);
		}

		/// <summary>
		/// 유저 데이터 가져오기
		/// </summary>
		/// <param name="userNo"></param>
		public UserData GetUserData(ulong userNo)
		{
			return _userDataPoolingDictionary.GetData(userNo);
		}

		/// <summary>
		/// 유저 데이터 풀링 매니저가 가진 데이터 초기화
		/// </summary>
		public void ClearData()
		{
			_userDataPoolingDictionary.ClearData();
		}
	}
}
