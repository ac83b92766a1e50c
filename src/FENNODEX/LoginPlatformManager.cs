/*
 * Singleton that picks the active login platform by type and forwards IsLogin, Login and
 * GetAccountLoginInfo to it. Each platform is created once per type and cached, so switching back
 * to a type reuses the same instance and its initialized state. Calls made before any platform is
 * chosen do little: IsLogin returns false, Login only logs, and the info callback receives null.
 */
using System;
using System.Collections.Generic;

using QUADABEX;
using JsonFx.Json;

namespace FENNODEX
{
	public class LoginPlatformManager : GSingleton<LoginPlatformManager>
	{
		private LoginPlatformBase								_currentLoginPlatform;
		private LoginPlatformType								_currentLoginPlatformType;
		private Dictionary<LoginPlatformType, LoginPlatformBase> _loginPlatformDictionary	= new Dictionary<LoginPlatformType, LoginPlatformBase>();

		public LoginPlatformType currentLoginPlatformType
		{
			get
			{
				return _currentLoginPlatformType;
			}
		}


		public void InitializeLoginPlatform(LoginPlatformType loginPlatformType, Action initializeEndAction = null)
		{
			// Cleared first, so an unknown type leaves no current platform, although
			// _currentLoginPlatformType below still records the requested type.
			_currentLoginPlatform = null;

			Debug.LogWarning("[LoginPlatformManager] InitializeLoginPlatform, loginPlatformType= " + loginPlatformType);
			_currentLoginPlatformType = loginPlatformType;

			if (_loginPlatformDictionary.ContainsKey(loginPlatformType) == true)
			{
				_currentLoginPlatform = _loginPlatformDictionary[loginPlatformType];
				Debug.LogWarning("[LoginPlatformManager] InitializeLoginPlatform, currentLoginPlatformInitialize= " + _currentLoginPlatform.isInitialize);
				// A cached platform's Initialize returns early without calling the action, so an
				// already-initialized platform gets its action called directly here.
				if (_currentLoginPlatform.isInitialize == false)
				{
					_currentLoginPlatform.Initialize(initializeEndAction);
				}
				else if (initializeEndAction != null)
				{
					Debug.LogWarning("[LoginPlatformManager] InitializeLoginPlatform, initializeEndAction= " + initializeEndAction);
					initializeEndAction();
				}

				return;
			}

			LoginPlatformBase newLoginPlatform = null;

			// Only Google, Apple (Game Center) and Guest have cases. Any other type logs an error
			// and returns, leaving no current platform and never calling initializeEndAction.
			switch (loginPlatformType)
			{
				case LoginPlatformType.Google:
					{
						newLoginPlatform = new GoogleLoginPlatform();
					}
					break;

				case LoginPlatformType.Apple:
					{
						newLoginPlatform = new GameCenterLoginPlatform();
					}
					break;

				case LoginPlatformType.Guest:
					{
						newLoginPlatform = new GuestLoginPlatform();
					}
					break;

				default:
					{
						QUADABEX.Debug.LogErrorWithAdditionalData("[LoginPlatformManager] InitializeLoginPlatform, Can't find type class. Type= ", loginPlatformType.ToString());
						return;
					}
			}

			// Cached before Initialize, so later requests for this type reuse the instance even
			// while it is still initializing.
			_loginPlatformDictionary.Add(loginPlatformType, newLoginPlatform);
			_currentLoginPlatform = newLoginPlatform;
			_currentLoginPlatform.Initialize(initializeEndAction);
		}

		public bool IsLogin()
		{
			if (_currentLoginPlatform == null)
				return false;

			return _currentLoginPlatform.IsLogin();
		}

		/// <summary>
		/// Login the specified loginEndAction.
		/// </summary>
		/// <param name="loginEndAction">Login end action.</param>
		public void Login(Action<bool> loginEndAction = null)
		{
			// Without a chosen platform the callback is dropped and never called.
			if (_currentLoginPlatform == null)
			{
				Debug.LogWarning("[LoginPlatformManager] Login, _currentLoginPlatform is null");
				return;
			}

			_currentLoginPlatform.Login(loginEndAction);
		}

		/// <summary>
		/// Gets the account login info.
		/// </summary>
		/// <param name="accountLoginInfoDelegate">Account login info delegate.</param>
		public void GetAccountLoginInfo(LoginPlatformBase.AccountLoginInfoDelegate accountLoginInfoDelegate)
		{
			if (accountLoginInfoDelegate == null)
				return;

			// No chosen platform yields null, matching the platforms' not-logged-in answer.
			if (_currentLoginPlatform == null)
			{
				accountLoginInfoDelegate(null);
				return;
			}

			_currentLoginPlatform.GetAccountLoginInfo(accountLoginInfoDelegate);
		}
	}
}
