/*
 * Logs in through Game Center in two stages. Unity Social authenticates the local player first,
 * then the native GameCenterSignature produces identity-verification data. The native success and
 * failure callbacks are static, so they write into the static _gameCenterAuthData. They reach the
 * instance only through the static _onGameCenterResultAction, which Initialize points at this
 * instance's OnGameCenterResult. Login counts as done once publicKeyUrl is non-empty.
 * GetAccountLoginInfo returns five of the stored values as strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AOT;

using QUADABEX;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	public class GameCenterLoginPlatform : LoginPlatformBase
	{
		/// <summary>
		/// Static because the native callbacks are static methods and cannot reach an instance
		/// field.
		/// </summary>
		public static GameCenterAuthData _gameCenterAuthData = new GameCenterAuthData();
		/// <summary>
		/// Assigned in Initialize, so if more than one instance is initialized, only the last one
		/// receives results.
		/// </summary>
		public static Action<bool> _onGameCenterResultAction = null;

		/// <summary>
		/// Holds the values delivered by a successful signature generation. The strings are empty
		/// and timeStamp is 0 until then.
		/// </summary>
		public class GameCenterAuthData
		{
			public string playerID;
			public string publicKeyUrl;
			public UInt64 timeStamp;
			public string signature;
			public string salt;
			public string alias;
			public string bundleID;

			public GameCenterAuthData()
			{
				ClearData();
			}

			public void ClearData()
			{
				playerID = string.Empty;
				publicKeyUrl = string.Empty;
				timeStamp = 0;
				signature = string.Empty;
				salt = string.Empty;
				alias = string.Empty;
				bundleID = string.Empty;
			}
		}




		#region Public
		public GameCenterLoginPlatform() : base() { }

		public override void Initialize(Action initializeEndAction = null)
		{
			if (_isInitialize == true)
				return;

			// Emptying publicKeyUrl makes IsLogin return false until a new signature arrives.
			_gameCenterAuthData.ClearData();
			_onGameCenterResultAction = OnGameCenterResult;

			_isInitialize = true;
			base.Initialize(initializeEndAction);

			// Nothing here waits on an SDK, so the end action runs before Initialize returns.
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

			Debug.Log("[GameCenterLoginPlatform] Login, Social.localUser.authenticated= " + UnityEngine.Social.localUser.authenticated);
			// 게임센터에 아직 로그인 되지 않은경우는 로컬 인증을 먼저 수행한다.
			if (UnityEngine.Social.localUser.authenticated == true)
			{
				// The player is already authenticated locally, so the code goes straight to
				// signature generation.
				GameCenterSignature.Generate(OnSucceeded, OnFailed);
			}
			else
			{
				UnityEngine.Social.localUser.Authenticate(OnLocalAuthenticateResult);
			}
		}

		/// <summary>
		/// On failure the login ends with false and the action is cleared; no signature is
		/// requested.
		/// </summary>
		private void OnLocalAuthenticateResult(bool success)
		{
			if (success == true)
			{
				Debug.Log("[GameCenterLoginPlatform] OnLocalAuthenticateResult, LocalAuthenticate success!");
				GameCenterSignature.Generate(OnSucceeded, OnFailed);
			}
			else
			{
				Debug.LogError("[GameCenterLoginPlatform] OnLocalAuthenticateResult, LocalAuthentificate failed.");
				if (_loginEndAction != null)
					_loginEndAction(false);
				_loginEndAction = null;
			}
		}

		private void OnGameCenterResult(bool result)
		{
			if (_loginEndAction != null)
				_loginEndAction(result);
			_loginEndAction = null;
		}

		/// <summary>
		/// Native code calls this through a function pointer, which under AOT compilation needs a
		/// static method marked with this attribute.
		/// </summary>
		[MonoPInvokeCallback(typeof(GameCenterSignature.OnSucceeded))]
		private static void OnSucceeded(string publicKeyUrl_, UInt64 timeStamp_, string signature_, string salt_, string playerID_, string alias_, string bundleID_)
		{
			_gameCenterAuthData.playerID		= playerID_;
			_gameCenterAuthData.publicKeyUrl	= publicKeyUrl_;
			_gameCenterAuthData.timeStamp		= timeStamp_;
			_gameCenterAuthData.signature		= signature_;
			_gameCenterAuthData.salt			= salt_;
			_gameCenterAuthData.alias			= alias_;
			_gameCenterAuthData.bundleID		= bundleID_;
			Debug.Log("[GameCenterLoginPlatform] Login, OnSucceeded");
			// Setting publicKeyUrl above is what turns IsLogin true; the bool then reaches the
			// pending login action.
			if (_onGameCenterResultAction != null)
				_onGameCenterResultAction(true);
		}

		[MonoPInvokeCallback(typeof(GameCenterSignature.OnFailed))]
		private static void OnFailed(string reason)
		{
			Debug.LogErrorWithAdditionalData("[GameCenterLoginPlatform] OnFailed, GameCenter login failed reason= ", reason);
			// Leaves any previously stored auth data untouched, so IsLogin keeps its earlier
			// answer.
			if (_onGameCenterResultAction != null)
				_onGameCenterResultAction(false);
		}

		public override bool IsLogin()
		{
			if (_isInitialize == false)
				return false;

			// publicKeyUrl serves as the logged-in marker; a null or empty URL from native code
			// counts as logged out.
			if (string.IsNullOrEmpty(_gameCenterAuthData.publicKeyUrl) == true)
				return false;

			return true;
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

			// Order is playerID, publicKeyUrl, signature, salt, then timeStamp as a decimal
			// string. alias and bundleID are not sent.
			List<string> tempList = new List<string>();
			tempList.Add(_gameCenterAuthData.playerID);
			tempList.Add(_gameCenterAuthData.publicKeyUrl);
			tempList.Add(_gameCenterAuthData.signature);
			tempList.Add(_gameCenterAuthData.salt);
			tempList.Add(_gameCenterAuthData.timeStamp.ToString());

			accountLoginInfoDelegate(tempList);
		}
		#endregion // Public


		#region Private
		private void OnHideUnity(bool isGameShown)
		{
			if (isGameShown == false)
			{
				// Pause the game - we will need to hide
				UnityEngine.Time.timeScale = 0;
			}
			else
			{
				// Resume the game - we're getting focus again
				UnityEngine.Time.timeScale = 1;
			}
		}
		#endregion // Private
	}
}
