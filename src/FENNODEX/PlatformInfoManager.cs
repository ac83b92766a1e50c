/*
 * Maps the running Unity platform to the game's OSType. The Windows editor counts as Android, the
 * macOS editor as iOS, desktop players as PC, and every other platform as NONE.
 */
namespace FENNODEX
{
    using UnityEngine;
	using System.Security;
	using System.Security.Cryptography;
    using QUADABEX;

	#region PlatforminfoManager
	public static class PlatformInfoManager
	{
		/// <summary>
		/// Starts empty, and nothing here assigns it.
		/// </summary>
		public static string storeURL = string.Empty;

		public static OSType GetCurrentOSType()
		{
			OSType currentOSType = OSType.NONE;

			switch (Application.platform)
			{
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.Android:
				{
					currentOSType = OSType.Android;
				}	break;
				case RuntimePlatform.OSXEditor:
				case RuntimePlatform.IPhonePlayer:
				{ 
					currentOSType = OSType.IOS;
				}	break;
				case RuntimePlatform.OSXPlayer:
				case RuntimePlatform.WindowsPlayer:
				{	
					currentOSType = OSType.PC;
				}	break;
			}

			return currentOSType;
		}
	}
	#endregion
}
