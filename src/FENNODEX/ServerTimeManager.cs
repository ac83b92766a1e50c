/*
 * Keeps, per server type, the offset between that server's clock and local UTC, and answers
 * server-time questions by adding the offset to the current UTC time. SetServerTimeGap creates the
 * entry on first use. Reads for a type that was never set fall back to plain local UTC.
 */
namespace FENNODEX
{
	using UnityEngine;
	using System.Collections.Generic;
	using Debug = QUADABEX.Debug;

	#region Server time manager
	public class ServerTimeManager : GSingleton<ServerTimeManager>
	{
		public class ServerTimeUnitData
		{
			private double			_serverGapMillieSecond;

			public System.DateTime GetServerTime()
			{
				return System.DateTime.UtcNow.AddMilliseconds(_serverGapMillieSecond);
			}

			public void SetServerTimeGap( string serverTime_ )
			{
				System.DateTime serverTimeDateTime = Util.ConvertUnixTimeToDateTime( serverTime_ );
				// The gap is server time minus local UTC at receipt. A server value 5 seconds
				// ahead gives 5000 ms, so a later local 12:10:00 reads as 12:10:05.
				System.TimeSpan serverTimeGap = serverTimeDateTime - System.DateTime.UtcNow;

				_serverGapMillieSecond = serverTimeGap.TotalMilliseconds;
				Debug.Log("[ServerTimeUnitData] SetServerTimeGap, Gap(ms)= " + _serverGapMillieSecond);
			}
		}

		private Dictionary<ServerType, ServerTimeUnitData>	_serverTimeUnitDataDictionary	= new Dictionary<ServerType, ServerTimeUnitData>();

		public void SetServerTimeGap( ServerType serverType, string serverTime )
		{
			ServerTimeUnitData serverTimeUnitData = GetServerTimeUnitData( serverType );
			serverTimeUnitData.SetServerTimeGap( serverTime );
		}

		public System.DateTime	GetMidNightTime( ServerType serverType )
		{
			// Adds a day, then keeps only the date, which gives the next midnight in server time.
			// At server 23:30 the result is the coming 00:00.
			System.DateTime nextDayTime = GetServerTime(serverType).AddDays(1);

			System.DateTime nextDayMidNightTime	= new System.DateTime(nextDayTime.Year, nextDayTime.Month, nextDayTime.Day);
			return nextDayMidNightTime;
		}

		public System.DateTime GetServerTime( ServerType serverType )
		{
			if (_serverTimeUnitDataDictionary.ContainsKey(serverType) == false)
			{
				Debug.LogErrorOnLocal("[ServerTimeManager] GetServerTime, No server time unit data. type= " + serverType);
				return System.DateTime.UtcNow;
			}

			return _serverTimeUnitDataDictionary[serverType].GetServerTime();
		}

		public bool IsTimeOver(ServerType serverType, System.DateTime time)
		{
			System.TimeSpan timeSpan = time - GetServerTime(serverType);

			// A zero or negative span counts as over, so a time equal to the server's current time
			// is already over.
			return timeSpan.TotalMilliseconds <= 0;
		}
		#region Private
		private ServerTimeUnitData GetServerTimeUnitData(ServerType serverType)
		{
			if (_serverTimeUnitDataDictionary.ContainsKey(serverType) == false)
			{
				_serverTimeUnitDataDictionary.Add(serverType, new ServerTimeUnitData());
			}

			return _serverTimeUnitDataDictionary[serverType];
		}
		#endregion
	}
	#endregion
}
