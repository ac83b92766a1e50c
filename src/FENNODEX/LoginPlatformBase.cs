/*
 * Base for the login platforms. It holds the initialized flag and the two pending end actions.
 * Subclasses call base.Initialize and base.Login to store the action, then invoke it from their
 * own callbacks. By default it reports logged out and delivers null account info.
 */
using System;
using System.Collections.Generic;

namespace FENNODEX
{
	public abstract class LoginPlatformBase
	{
		/// <summary>
		/// A null list means no account info is available; what the list holds and in what order
		/// depends on the platform.
		/// </summary>
		public delegate void AccountLoginInfoDelegate(List<string> accountInfoList);

		protected bool _isInitialize = false;

		protected Action _initializeEndAction;
		/// <summary>
		/// Subclasses clear this after calling it, so one login attempt reports once.
		/// </summary>
		protected Action<bool> _loginEndAction;


		#region property
		public bool isInitialize	{
			get {return _isInitialize;}
		}

		#endregion // property

		#region Public
		protected LoginPlatformBase() {}

		public virtual void Initialize(Action initializeEndAction = null)
		{
			_initializeEndAction = initializeEndAction;
		}

		public virtual void Login(Action<bool> loginEndAction)
		{
			_loginEndAction = loginEndAction;
		}

		public virtual bool IsLogin()
		{
			return false;
		}

		public virtual void GetAccountLoginInfo(AccountLoginInfoDelegate accountLoginInfoDelegate)
		{
			if (accountLoginInfoDelegate == null)
				return;

			accountLoginInfoDelegate(null);
		}
		#endregion // Public
	}
}
