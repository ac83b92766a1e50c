/*
 * Base for profile pages shown one at a time. OpenProfile runs the subclass Initialize on first
 * use, closes the open page, activates this one, stores the data and calls RefreshUI; the owning
 * popup injects close callbacks through the two setters.
 */
using UnityEngine;
using System;
using QUADABEX;

namespace FENNODEX
{
	public abstract class ProfileBase : MonoBehaviour
	{
		protected ProfileData	_profileData;
		private Action			_closeAction = null;
		private Action<bool>	_closePopupAction = null;

		protected bool			_isInitialize = false;

		public abstract void	Initialize();
		public abstract void	RefreshUI();

		/// <summary>
		/// Static, so it is shared by every subclass: opening any page closes whichever page of any
		/// type was open before.
		/// </summary>
		static private ProfileBase _currentProfile = null;
		public static ProfileBase currentProfile { get { return _currentProfile; } }

		public ProfileData profileData { get { return _profileData; } set { _profileData = value; } }

		public void SetCloseAction(Action closeAction)
		{
			_closeAction = closeAction;
		}
		public void SetClosePopupAction(Action<bool> closePopupAction)
		{
			_closePopupAction = closePopupAction;
		}
		public virtual void OpenProfile(ProfileData data)
		{
			if (!_isInitialize) {
				Initialize();
				_isInitialize = true;
			}

			if (_currentProfile != null) {
				// 開いているページを閉じる（アタッチ用）
				_currentProfile.CloseProfile();
			}

			gameObject.SetActive(true);
			_currentProfile = this;
			_profileData = data;
			RefreshUI();
		}
		public virtual void CloseProfile()
		{
			if (_closeAction != null)
				_closeAction.Invoke();

			gameObject.SetActive(false);
		}

		protected void ClosePopup(bool isCloseAfterActionInvoke)
		{
			if (_closePopupAction != null)
				_closePopupAction.Invoke(isCloseAfterActionInvoke);
		}
	}
}
