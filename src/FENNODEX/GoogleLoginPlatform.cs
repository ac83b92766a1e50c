/*
 * Logs in through Google Play Games. Initialize builds a client configuration that asks for an ID
 * token and a server auth code, installs it, activates the platform and runs the end action at
 * once. Login authenticates through PlayGamesPlatform, and LoginCallback returns the result.
 * GetAccountLoginInfo requests a server auth code and delivers it from inside that request's
 * callback as a one-item list.
 */
using System;
using System.Collections.Generic;

using GooglePlayGames;
using GPGSAccount = GooglePlayGames.PlayGamesLocalUser;
using GPGSAchievementManager = GooglePlayGames.PlayGamesPlatform;
using GPGSAchievementData = UnityEngine.SocialPlatforms.Impl.Achievement;
using GPGSLeaderboardManager = GooglePlayGames.PlayGamesPlatform;
using GPGSLeaderboardData = UnityEngine.SocialPlatforms.Impl.Leaderboard;
using GooglePlayGames.BasicApi;

namespace FENNODEX
{
	public class GoogleLoginPlatform : LoginPlatformBase
	{
		/// <summary>
		/// Filled only while empty, so the first code fetched is kept for the life of this object.
		/// </summary>
		string	_firstServerAuthCode = string.Empty;

		#region Public
		public GoogleLoginPlatform() : base() { }

		public override void Initialize( Action initializeEndAction = null )
		{
			if (_isInitialize == true)
				return;

			PlayGamesClientConfiguration.Builder playGameClientConfigurationBuilder = new PlayGamesClientConfiguration.Builder();
			playGameClientConfigurationBuilder.RequestIdToken();
			playGameClientConfigurationBuilder.RequestServerAuthCode(false);
			PlayGamesClientConfiguration playGameClientConfiguration = playGameClientConfigurationBuilder.Build();

			GPGSAchievementManager.InitializeInstance( playGameClientConfiguration );
			// Activate makes PlayGamesPlatform the active Unity Social platform.
			GPGSAchievementManager.Activate();

			_isInitialize = true;
			base.Initialize( initializeEndAction );

			if (_initializeEndAction != null)
				_initializeEndAction();
		}

		public override void Login( Action<bool> loginEndAction )
		{
			if (_isInitialize == false)
				return;

			if (IsLogin() == true)
				return;

			base.Login( loginEndAction );

			PlayGamesPlatform.Instance.Authenticate( this.LoginCallback, false );
		}

		public override bool IsLogin()
		{
			if (_isInitialize == false)
				return false;

			return PlayGamesPlatform.Instance.IsAuthenticated();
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

			if (string.IsNullOrEmpty(_firstServerAuthCode) == true)
				_firstServerAuthCode = PlayGamesPlatform.Instance.GetServerAuthCode();

			// accountLoginInfoDelegate runs inside this callback, so the caller gets the list
			// whenever the auth code arrives, not before this method returns.
			PlayGamesPlatform.Instance.GetAnotherServerAuthCode(true, (authCode) =>
			{
				tempList.Add(authCode);
				accountLoginInfoDelegate(tempList);
			});
		}
		#endregion // Public

		#region Private Function
		/// <summary>
		/// Clears the action after use so one login attempt reports once.
		/// </summary>
		void LoginCallback( bool result )
		{
			if (_loginEndAction != null)
				_loginEndAction( result );
			_loginEndAction = null;
		}
		#endregion // Private Function
	}
}
