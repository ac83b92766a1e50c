/*
 * Fetches a per-language maintenance notice from the file server and reports through a callback
 * whether maintenance is in progress right now. CheckMaintenance refuses overlapping checks. In
 * debug builds it answers false at once. Otherwise a coroutine downloads the JSON, stores its
 * start, end, title and mention, and passes the in-progress result to the callback. The stored
 * fields stay readable through the properties afterward. GetMaintenanceTimeString measures the
 * time left until the stored end against lobby server time.
 */
namespace FENNODEX
{
    using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using System;
	using System.Security;
	using System.Security.Cryptography;
	using QUADABEX;
	using Debug = QUADABEX.Debug;

	#region MaintenaceManager
	public class MaintenaceManager : MonoSingleton<MaintenaceManager>
	{
		private const string MAINTENANCE_PATH = "maintenance_{0}.json";
		private const string HASH_POSTFIX = "?hash=";

		private System.DateTime	_maintenanceStartTime;
		private System.DateTime	_maintenanceEndTime;
		private string			_maintenanceTitle	= string.Empty;
		private string			_maintenanceMention	= string.Empty;

		private bool			_isCheckingMaintenance = false;

		#region Properties
		public System.DateTime maintenanceStartTime
		{
			get
			{
				return _maintenanceStartTime;
			}
		}

		public System.DateTime maintenanceEndTime
		{
			get
			{
				return _maintenanceEndTime;
			}
		}

		public string maintenanceTitle
		{
			get
			{
				return _maintenanceTitle;
			}
		}

		public string maintenanceMention
		{
			get
			{
				return _maintenanceMention;
			}
		}
		#endregion
		//유지보수 시간 문자열 반환
		public string GetMaintenanceTimeString()
		{
			// Remaining time is the stored end minus the lobby server's current time, so it only
			// has meaning after a download has filled _maintenanceEndTime.
			System.TimeSpan	remainTime = _maintenanceEndTime - ServerTimeManager.instance.GetServerTime( ServerType.kLobby );
			string remainTimeString = FENNODEXUtil.GetDisplayRemainingTimeString( remainTime );

			return remainTimeString;
		}

		public void CheckMaintenance( System.DateTime currentTime ,System.Action<bool> checkEndAction )
		{
			if (_isCheckingMaintenance)
			{ 
				Debug.LogError("[MaintenanceManager] CheckMaintenance, Already checking maintenance.");
				return;
			}

			if (checkEndAction == null)
			{ 
				Debug.LogError("[MaintenanceManager] CheckMaintenance, checkEndAction is null.");
				return;
			}

			if (GSingleton<PJConfigHandler>.instance.IsDebug())
			{
				checkEndAction(false);
				return;
			}

			StartCoroutine("DownloadMaintenanceData", checkEndAction);
		}

		private IEnumerator DownloadMaintenanceData( System.Action<bool> checkEndAction )
		{
			// The flag makes further CheckMaintenance calls return early while it is set.
			_isCheckingMaintenance = true;

			DateTime tempDateTime = DateTime.UtcNow;
			// Hour, minute, second and millisecond of the current UTC time form a Hash128 appended
			// as a query value, so the request URL differs from one download to the next.
			Hash128 downloadHash = new Hash128( (uint)tempDateTime.Hour,
												(uint)tempDateTime.Minute,
												(uint)tempDateTime.Second,
												(uint)tempDateTime.Millisecond );
			string downloadHashPostfix = string.Concat(HASH_POSTFIX, downloadHash);
			string url = GSingleton<PJConfigHandler>.instance.fileServerURL + string.Format( MAINTENANCE_PATH, TableSingleton<StringTableLoader>.instance.localizing.ToString() );
			WWW maintenaceFile = new WWW( url + downloadHashPostfix );
			yield return maintenaceFile;

			// On a download error the player only gets a popup whose button quits the application,
			// and the callback is not invoked on this path.
			if( string.IsNullOrEmpty( maintenaceFile.error ) == false )
			{
				GlobalMessagePopup.instance.OpenPopup(	GlobalMessagePopup.PopupType.Yes,
														TableUIString.GetUIString(405),
														TableUIString.GetUIString(736),
														TableUIString.GetUIString(311),
														Application.Quit );

				Debug.LogErrorWithAdditionalData( "[MaintenaceManager] DownloadMaintenanceData, www has error. error= ", maintenaceFile.error );
				yield break;
			}
			// The file is read as a flat string-to-string map, and the indexers below throw if any
			// of the four keys is absent.
			Dictionary<string, string> jsonDataDictionary = JsonFx.Json.JsonReader.Deserialize<Dictionary<string, string>>( maintenaceFile.text );

			_maintenanceStartTime = Util.ConvertUnixTimeToDateTime( jsonDataDictionary["startDate"] );
			_maintenanceEndTime = Util.ConvertUnixTimeToDateTime( jsonDataDictionary["endDate"] );
			_maintenanceTitle = jsonDataDictionary["title"];
			_maintenanceMention = jsonDataDictionary["mention"];

			CheckMaintenanceTime( checkEndAction );

			_isCheckingMaintenance = false;
		}

		private void CheckMaintenanceTime( System.Action<bool> checkEndAction )
		{
			bool isMaintenanceStart = Util.IsTimeOver( _maintenanceStartTime );
			bool isMaintenanceEnd = Util.IsTimeOver( _maintenanceEndTime );

			// In progress means the start is over and the end is not. With start 10:00 and end
			// 12:00, a check at 11:00 gives true, while 9:00 or 12:30 gives false.
			bool isProgressMaintenance = isMaintenanceStart && !isMaintenanceEnd;
			Debug.Log( "[Maintenance] CheckMaintenanceTime, isProgressMaintenance= " + isProgressMaintenance );
			checkEndAction( isProgressMaintenance );
		}
	}
	#endregion
}
