/*
 * Wraps the Facebook SDK as one login platform. Initialize starts the SDK, or only reactivates it
 * if it is already running. Login asks for three read permissions. The SDK answers through
 * InitializeCallback and AuthCallback, which fire the end actions stored by the base class.
 * GetAccountLoginInfo hands back the user ID and the token string, or null until the SDK is set up
 * and logged in.
 */
using System;
using System.Collections.Generic;

using Facebook.Unity;

namespace FENNODEX
{
	public class FacebookLoginPlatform : LoginPlatformBase
	{
		public FacebookLoginPlatform() : base() { }

		public override void Initialize(Action initializeEndAction = null)
		{
			// The flag is set below before InitializeCallback runs, so a second call returns here
			// even while the SDK is still starting.
			if (_isInitialize == true)
				return;

			if (FB.IsInitialized == false)
			{
				FB.Init(this.InitializeCallback, this.OnHideUnity);
			}
			else
			{
				FB.ActivateApp();
			}

			_isInitialize = true;
			// InitializeCallback reads _initializeEndAction, which this base call stores.
			base.Initialize(initializeEndAction);
		}

		public override void Login(Action<bool> loginEndAction)
		{
			if (_isInitialize == false)
				return;

			if (IsLogin() == true)
				return;

			// Stores loginEndAction so AuthCallback can report the result later.
			base.Login(loginEndAction);

			List<string> permissions = new List<string>() {
				"public_profile",
				"email",
				"user_friends"
			};

			FB.LogInWithReadPermissions(permissions, this.AuthCallback);
		}

		public override bool IsLogin()
		{
			if (_isInitialize == false)
				return false;

			return FB.IsLoggedIn;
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

			List<string> tempList = new List<string>();

			AccessToken token = AccessToken.CurrentAccessToken;
			if (token == null)
			{
				accountLoginInfoDelegate(null);
				return;
			}

			// List order is fixed: index 0 is the user ID, index 1 is the token string.
			tempList.Add(token.UserId);
			tempList.Add(token.TokenString);

			accountLoginInfoDelegate(tempList);
		}


		#region SDK Method
		private void InitializeCallback()
		{
			if (FB.IsInitialized == true)
			{
				FB.ActivateApp();
			}
			else
			{
				QUADABEX.Debug.Log("[FacebookLoginPlatform] InitializeCallback, Failed to Initialize the Facebook SDK");
			}

			if (_initializeEndAction != null)
				_initializeEndAction();
		}

		/// <summary>
		/// A timeScale of 0 freezes time-based game logic while the Facebook UI covers the game.
		/// </summary>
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

		private void AuthCallback(ILoginResult result)
		{
			if (FB.IsLoggedIn == false)
			{
				QUADABEX.Debug.Log("[FacebookLoginPlatform] AythCallback, User cancelled login");
			}

			// Reports FB.IsLoggedIn rather than reading the result object, then clears the action
			// so one login attempt fires it once.
			if (_loginEndAction != null)
				_loginEndAction(FB.IsLoggedIn);
			_loginEndAction = null;
		}
		#endregion // SDK Method

	}
}
