/*
 * Logs in as a guest. Login counts as done when a guest ID is stored under LOGIN_GUEST_ID in
 * encrypted player prefs. Login sends a signin/guest request, and ResponseGuestSignIn saves the
 * returned id. GetAccountLoginInfo returns that stored ID as a one-item list.
 */
using System;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
	public class GuestLoginPlatform : LoginPlatformBase
	{
		public GuestLoginPlatform() : base() { }

		public override void Initialize(Action initializeEndAction = null)
		{
			if (_isInitialize == true)
				return;

			// Guest login has no SDK to start, so initialization finishes before Initialize
			// returns.
			_isInitialize = true;
			base.Initialize(initializeEndAction);

			if (_initializeEndAction != null)
				_initializeEndAction();
		}

		public override void Login(Action<bool> loginEndAction)
		{
			if (_isInitialize == false)
				return;

			if (IsLogin() == true)
				return;

			base.Login(loginEndAction);

			HTTPRequest loginRequest = new HTTPRequest("signin/guest");
			NetSingleton<LoginHTTPHandler_Clone>.instance.SendRequest(loginRequest, ResponseGuestSignIn);
		}

		public override bool IsLogin()
		{
			if (_isInitialize == false)
				return false;

			// The ID lives in player prefs, so it persists between sessions and a stored ID makes
			// Login return without a request.
			string guestID = EncryptedPlayerPrefs.GetString("LOGIN_GUEST_ID");
			return !string.IsNullOrEmpty(guestID);
		}

		public override void GetAccountLoginInfo(AccountLoginInfoDelegate accountLoginInfoDelegate)
		{
			if (accountLoginInfoDelegate == null)
				return;

			if (_isInitialize == false)
			{
				accountLoginInfoDelegate(null);
				return;
			}

			if (IsLogin() == false)
			{
				accountLoginInfoDelegate(null);
				return;
			}

			string guestID = EncryptedPlayerPrefs.GetString("LOGIN_GUEST_ID");
			List<string> tempList = new List<string>();
			tempList.Add(guestID);
			accountLoginInfoDelegate(tempList);
		}
		#region private

		/// <summary>
		/// 게스트 아이디 생성 서버 인증 요청에 대한 응답
		/// </summary>
		private void ResponseGuestSignIn( HTTPResponse res, params System.Object[] param )
		{
			Dictionary<string, HTTPResponse> response = res.DecodeDic();

			// Success depends only on whether the response has an id field.
			bool isFail = res.IsEmpty( "id" );
			if (isFail == false)
			{
				string guestID = res.DecodeStr( "id" );
				EncryptedPlayerPrefs.SetString( "LOGIN_GUEST_ID", guestID );
			}

			// 로그인 완료 콜백 호출
			if (_loginEndAction != null)
				_loginEndAction( !isFail );
		}
		#endregion // private
	}
}
