/*
 * Chooses the UI language, then hands off to the login scene after a fixed delay. OnInitialize
 * takes the language saved in PlayerPrefs and replaces it with one mapped from the device system
 * language when the setting table rejects it. It applies the result to the string table loader and
 * then configures AppsFlyer. Update adds up frame time and requests the scene change once.
 */
using UnityEngine;



namespace FENNODEX
{
	public class LogoView : LogoUIBase
	{
		#region Data
		[SerializeField]
		float _delaytime = 4.0f;
		
		private const string LANGUAGE_KEY = "LANGUAGE";
		#endregion

		#region Member Variables
		float _time;
		bool  _isChangeScene;
		#endregion

		#region Initialize Method
		protected override void OnInitialize()
		{
			QUADABEX.Debug.Log("[LogoView] OnInitialize, Set language.");

			// Defaults to 0 when nothing is saved; the int is read as a LocalizingNations value.
			int language = PlayerPrefs.GetInt(LANGUAGE_KEY, 0);
			var tableData = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>( TableCustomDataManager.TableCustomDataType.kSettingLanguageData );

			if( tableData.IsSettingAbleLocalizingNations( (QUADABEX.LocalizingNations)language ) == false )
			{
				SystemLanguage sysLang = Application.systemLanguage;
				// For example, a rejected saved value on a device set to Japanese becomes JPN and
				// is written back, so the next launch reads JPN directly; unlisted system
				// languages fall to ENG.
				switch( sysLang )
				{
				case SystemLanguage.Korean: language = (int)QUADABEX.LocalizingNations.KOR; break;
				case SystemLanguage.ChineseSimplified:
				case SystemLanguage.Chinese: language = (int)QUADABEX.LocalizingNations.CHN; break;
				case SystemLanguage.ChineseTraditional: language = (int)QUADABEX.LocalizingNations.TWN; break;
				case SystemLanguage.Japanese: language = (int)QUADABEX.LocalizingNations.JPN; break;
				case SystemLanguage.Vietnamese: language = (int)QUADABEX.LocalizingNations.VNM; break;
				default: language = (int)QUADABEX.LocalizingNations.ENG; break;
				}
				PlayerPrefs.SetInt(LANGUAGE_KEY, language);
			}
			
			TableSingleton<QUADABEX.StringTableLoader>.instance.ChangeLocalizeNation( (QUADABEX.LocalizingNations)language );

			InitializeAppsFlyer();
		}
		#endregion

		#region AppsFlyer
		void InitializeAppsFlyer()
		{
			const string APPS_FLYER_KEY = "YOUR_APPSFLYER_DEV_KEY";
			const string APP_PAKAGE_NAME = "YOUR_APP_PACKAGE_NAME";

			AppsFlyer.setAppsFlyerKey(APPS_FLYER_KEY);
			AppsFlyer.setAppID(APP_PAKAGE_NAME);
			AppsFlyer.init( APPS_FLYER_KEY, "AppsFlyerTrackerCallbacks");
		}
		#endregion

		#region Unity Event
		void Start()
		{
			GSingleton< FirebaseNotificationManager >.instance.Initialize();
		}
		void Update()
		{
			if( _isChangeScene == true )
				return;
			
			_time += Time.deltaTime;
			if ( _time >= _delaytime ) {
				QUADABEX.SceneChanger.ChangeScene( QUADABEX.SceneList.Login, false );
				// Latched so the early return above stops ChangeScene from being requested again
				// on every later frame.
				_isChangeScene = true;
			}
		}
		#endregion
	}
}
