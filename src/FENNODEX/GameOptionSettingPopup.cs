/*
 * Builds the game settings popup: two slider-and-button volume controls, a row of frame-rate
 * toggle buttons, on/off toggles for push notifications, power saving and vibration, and buttons
 * that open the language, nickname, BGM and account popups. OnInitialize wires every control from
 * the popup's numbered parts and seeds each one from GameOptionController. OpenPopup refreshes the
 * language and BGM labels each time the popup opens. The nested SliderButtonOption and
 * OptionToggleButton classes own their widgets and report changes through one callback each. The
 * popup's handlers then write the new value back to GameOptionController, to local prefs or to the
 * server.
 */
using QUADABEX;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = QUADABEX.Debug;

namespace FENNODEX
{
	/// <summary>
	///  Classname : GameOptionSettingPopup. 
	///  ゲーム設定の設定ポップアップクラス.
	/// </summary>
	public class GameOptionSettingPopup : PopupBase
	{
		/// <summary>  Classname : set a SliderController Class.  </summary>
		private class SliderButtonOption
		{
			/// <summary>  Enumeration : Parts.  </summary>
			private enum Parts
			{
				/// <summary>
				/// Child keys looked up in the dictionary that TREE.GetChildList returns for the
				/// control's root object; a missing key makes the Dictionary indexer in Initialize
				/// throw.
				/// </summary>
				kSlider				= 1,
				kMiusButton			= 2,
				kPlusButton			= 3,
			}
			//-----------------------------------------------------------------


			//-----------------------------------------------------------------
			private UISlider	_slider;
			private UIButton		_minusButton;				// マイナスボタン.
			private UIButton		_pluButton;					// プラスボタン.

			/// <summary>
			/// Receives _currentValue after every slider drag or button step. Until
			/// SetValueChangeAction is called it is null, and changes are kept but not reported.
			/// </summary>
			private System.Action<float> _valueChangeAction;

			private float			_minValue;					// 最小.
			private float			_maxValue;					// 最大.
			private float			_currentValue;				// 現在の値.
			private float			_range;						// 最大－最小.
			/// <summary>
			/// Amount one minus or plus press moves the value, derived in Initialize from the range
			/// and the step count.
			/// </summary>
			private float			_buttonChangeUnitValue;		// 増減ボタンで変動する値
			//-----------------------------------------------------------------


			/// <summary>
			/// 初期化.
			/// </summary>
			public void Initialize( GameObject gameObject_ , float minValue_ , float maxValue_ , float currentValue_ , int sliderCount_ = 5 )
			{
				Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>( gameObject_ );
				_slider = parts[ (int)Parts.kSlider ].GetComponent<UISlider>();
				// The slider is subscribed before its position is set. Because OnInitialize calls
				// SetValueChangeAction only after Initialize returns, any onChange raised by
				// SetSliderValue reaches no callback.
				EventDelegate.Add( _slider.onChange , SliderValueChange );

				_minusButton = parts[ (int)Parts.kMiusButton ].GetComponent<UIButton>();
				EventDelegate.Add( _minusButton.onClick , MinusButtonClick );
				_pluButton = parts[ (int)Parts.kPlusButton ].GetComponent<UIButton>();
				EventDelegate.Add( _pluButton.onClick , PlusButtonClick );

				_minValue			= minValue_;
				_maxValue			= maxValue_;
				_currentValue		= currentValue_;
				_range				= _maxValue - _minValue;

				// Example: a range of 1.0 with the default sliderCount_ of 5 gives 0.2 per press,
				// so five presses go from the minimum to the maximum.
				_buttonChangeUnitValue = _range / sliderCount_;
				SetSliderValue();
			}

			/// <summary>
			///	 SliderValueChangeイベント登録。
			/// </summary>
			public void SetValueChangeAction( System.Action<float> action )
			{
				_valueChangeAction = action;
			}


			/// <summary>
			///  設定値に応じたプログレスバーの位置をセットする.
			/// </summary>
			private void SetSliderValue()
			{
				// Maps the stored value to the slider's position by dividing by the range; with
				// the 0..1 ranges used in this popup, a value of 0.6 puts the slider at 0.6.
				float value = _currentValue / _range;
				_slider.value = value;
			}


			private void MinusButtonClick()
			{
				// Steps down and clamps at the minimum; for example 0.1 minus 0.2 becomes 0.0.
				_currentValue -= _buttonChangeUnitValue;
				if ( _currentValue < _minValue ) {
					_currentValue = _minValue;
				}
				SetSliderValue();
				// The slider is moved before the callback runs, so the owner always receives the
				// already clamped value.
				ValueChangeAction();
			}

			
			private void PlusButtonClick()
			{
				// Steps up and clamps at the maximum; for example 0.9 plus 0.2 becomes 1.0.
				_currentValue += _buttonChangeUnitValue;
				if ( _currentValue > _maxValue ) {
					_currentValue = _maxValue;
				}
				SetSliderValue();
				ValueChangeAction();
			}


			/// <summary>
			///  スライダーの位置が変更された場合の処理.
			/// </summary>
			private void SliderValueChange()
			{
				float sliderValue = _slider.value;
				// Converts the slider position back into a value by scaling with the range; with a
				// range of 1.0, a slider at 0.4 yields 0.4.
				_currentValue = _range * sliderValue;
				ValueChangeAction();
			}


			/// <summary>
			/// Sliderの値に変更があったらインスタンス作成元に通知をする.
			/// </summary>
			private void ValueChangeAction()
			{
				if ( _valueChangeAction != null ) {
					_valueChangeAction( _currentValue );
				}
			}


			





		}



		/// <summary>  Enumeration : Parts.  </summary>
		private enum Parts
		{
			/// <summary>
			/// Keys into the base class's parts lookup, used both directly and through GetPart; the
			/// gaps between the numbers are part of those keys.
			/// </summary>
			kBgmControl			= 1,
			kSfxControl			= 2,
			kFrameControl		= 3,
			kChangeLanguageButton = 5,
			kChangeNickNameButton = 6,
			kChangeSoundButton	= 7,
            kPushNotificationButton = 21,
            kPowerSavingButton = 22,
            kVibrateButton = 23,

            kAccountTab = 101,
		}

		/// <summary> ボタンパーツ.  </summary>
		private enum ButtonParts
		{
			/// <summary>
			/// Child keys inside the language and sound buttons; only kLabel is read here.
			/// </summary>
			kLabel = 1,
			kOffImage = 2,
		}

		/// <summary>
		/// PlayerPrefs key under which LanguageSelectAction stores the chosen language before
		/// restarting from the Logo scene.
		/// </summary>
		const string LANGUAGE_KEY = "LANGUAGE";
		//=========================================================
		SliderButtonOption _bgmController;
		SliderButtonOption _sfxController;
		/// <summary>
		/// Grid whose children, taken in order, become the frame-rate toggle buttons.
		/// </summary>
		UIGrid _frameToggleButtonGrid;
		/// <summary>
		/// Wraps a button whose label and toggle child show an on/off state. Clicks are passed to
		/// the owner together with the button's fixed integer value, and the owner decides the new
		/// state and sends it back through SetValue.
		/// </summary>
		private class OptionToggleButton
		{
			/// <summary>  Enumeration : Parts.  </summary>
			private enum Parts
			{
				kValueLabel			= 1,
				kTogle				= 2,
			}
			//-----------------------------------------------------------------

	
			//-----------------------------------------------------------------
			private UILabel				_valueLabel;
			private GameObject			_togleObject;
			//-----------------------------------------------------------------

			private int _buttonValue;
			/// <summary>
			/// The choice this button stands for: the frame-rate buttons carry an FPS flag, while
			/// the on/off buttons are given 0.
			/// </summary>
			public int buttonValue
			{
				get
				{
					return	_buttonValue;
				}
			}

			private string _displayText = string.Empty;

			private bool _isActive;
			private System.Action<int> _buttonClickAction;

			/// <summary>
			/// 初期化.
			/// </summary>
			public void Initialize( GameObject gameObject_ , string displayText_ , int buttonValue_ , bool isActive_ )
			{
				UIButton button = gameObject_.GetComponent<UIButton>();
				// A click only reports to the owner and does not flip _isActive, so the display
				// changes only when the owner calls SetValue.
				EventDelegate.Add( button.onClick , ButtonClickAction );

				Dictionary<int, GameObject> parts = TREE.GetChildList<GameObject>( gameObject_ );
				_valueLabel		= parts[ (int)Parts.kValueLabel ].GetComponent<UILabel>();
				_togleObject	= parts[ (int)Parts.kTogle ];

				_displayText	= displayText_;
				_buttonValue	= buttonValue_;
				_isActive		= isActive_;
				SetUI();
			}


			/// <summary>
			/// ボタンアクションの設定.
			/// </summary>
			public void SetButtonAction( System.Action<int> action )
			{
				_buttonClickAction = action;
			}

			/// <summary>
			/// 値の設定.
			/// </summary>
			public void SetValue( bool isActive )
			{
				_isActive = isActive;
				SetUI();
			}

			private void SetUI()
			{
				_valueLabel.text = _displayText;
				// The toggle child is shown while active and hidden otherwise.
				_togleObject.SetActive( _isActive );
			}

			/// <summary>
			/// ボタン押下時の動作.
			/// </summary>
			private void ButtonClickAction()
			{
				if ( _buttonClickAction != null ) {
					_buttonClickAction( _buttonValue );
				}
			}
		}


		UILabel _languageLabel;
		UILabel _bgmLabel;

		OptionToggleButton _allowPushButton; // プッシュ通知設定ボタン.
		OptionToggleButton _powerSavingButton; // 省電力設定ボタン.
		OptionToggleButton _vibrateButton; // バイブレーション設定ボタン.

        /// <summary>
        /// Holds every frame-rate button so that FPSFlagSettingAction can light exactly the one
        /// whose value matches the chosen flag.
        /// </summary>
        private List<OptionToggleButton> _frameToggleButtonList = new List<OptionToggleButton>();

		/// <summary>
		/// Index of the selected BGM. SetUI reloads it from prefs with 1 as the fallback, and
		/// SoundSelectAction updates it.
		/// </summary>
		private int _curBgm = 1;


		/// <summary>
		/// 初期化時処理.
		/// </summary>
		protected override void OnInitialize()
		{
			// Both volume controls use a 0..1 range with five button steps; the stored setting,
			// defaulting to 0.0, sets the starting slider position.
			_bgmController = new SliderButtonOption();
			float bgmSoundValue = GSingleton<GameOptionController>.instance.GetSettingValue( GameOptionController.OptionFlag.BGM_SOUND , 0.0f );
			_bgmController.Initialize( parts[(int)Parts.kBgmControl] , 0.0f , 1.0f , bgmSoundValue , 5 );
			_bgmController.SetValueChangeAction( BGMValueChangeAction );

			_sfxController = new SliderButtonOption();
			float effectSoundValue = GSingleton<GameOptionController>.instance.GetSettingValue( GameOptionController.OptionFlag.EFFECT_SOUND , 0.0f );
			_sfxController.Initialize( parts[(int)Parts.kSfxControl] , 0.0f , 1.0f , effectSoundValue , 5 );
			_sfxController.SetValueChangeAction( SFXValueChangeAction );

			_frameToggleButtonGrid = parts[ (int)Parts.kFrameControl ].GetComponentInChildren<UIGrid>();
			// Maps each FPS flag value to the text shown on its button; the key of each entry
			// becomes that button's buttonValue.
			Dictionary<int , string> fpsValueDic = new Dictionary<int , string>();
			fpsValueDic.Add( 0 , TableUIString.GetUIString( 344 ) );
			fpsValueDic.Add( 1 , TableUIString.GetUIString( 345 ) );
			int fpsFlag = GSingleton<GameOptionController>.instance.GetSettingFlag( GameOptionController.OptionFlag.FPS , 0 );
			IDictionaryEnumerator it = fpsValueDic.GetEnumerator();
			int frameChangeCount = 0;				//	変更回数
			int buttonValue = 0;					//	ボタンに付与するFlag
			string displayText = string.Empty;		//	表示する文字
			// Each entry takes the next grid child in order. Extra grid children stay unwired, and
			// if there are too few children an error is logged and the remaining entries get no
			// button.
			while( it.MoveNext() )
			{
				buttonValue = (int)it.Key;
				displayText = it.Value as string;

				//	子にいるボタンの数より変更回数の回数が大きかったら代入を終了する
				if ( frameChangeCount >= _frameToggleButtonGrid.transform.childCount ) {
					Debug.LogError( "[GameOptionSettingPopup] OnIntialize, Not enough _frameToggleButton." );
					break;
				}

				//	UIButtonのGameObjectを取得する
				GameObject buttonObject = _frameToggleButtonGrid.GetChild( frameChangeCount ).gameObject;

				//	ボタンの作成
				OptionToggleButton button = new OptionToggleButton();
				// A button starts lit only when its value equals the saved FPS flag, which
				// defaults to 0.
				button.Initialize( buttonObject , displayText , buttonValue , ( fpsFlag == buttonValue ) );
				button.SetButtonAction( FPSFlagSettingAction );

				//	ボタンのListに登録する
				_frameToggleButtonList.Add( button );
				frameChangeCount++;
			}

			//	言語表示Label取得
			Dictionary<int, GameObject> childParts = TREE.GetChildList<GameObject>( parts[ (int)Parts.kChangeLanguageButton ] );
			_languageLabel		= childParts[(int)ButtonParts.kLabel].GetComponent<UILabel>();

			//	BGM名表示Label取得
			childParts = TREE.GetChildList<GameObject>( parts[ (int)Parts.kChangeSoundButton ] );
			_bgmLabel			= childParts[(int)ButtonParts.kLabel].GetComponent<UILabel>();

			//	言語ボタンイベントハンドラ登録
			UIButton uiButton = null;
			uiButton = this.GetPart<UIButton>( Parts.kChangeLanguageButton );
			EventDelegate.Add( uiButton.onClick , ChangeLanguageButtonClick );
			//	ニックネームボタンイベントハンドラ登録
			uiButton = this.GetPart<UIButton>( Parts.kChangeNickNameButton );
			EventDelegate.Add( uiButton.onClick , ChangeNickNameButtonClick );
			//	サウンドボタンイベントハンドラ登録
			uiButton = this.GetPart<UIButton>( Parts.kChangeSoundButton );
			EventDelegate.Add( uiButton.onClick , ChangeSoundButtonClick );

			//プッシュ通知設定ボタン
			uiButton = this.GetPart<UIButton>( Parts.kPushNotificationButton );
			_allowPushButton = new OptionToggleButton();
			// Empty text and value 0 are passed because this toggle only shows on/off; its
			// starting state comes from isPushNotificationEnable.
			_allowPushButton.Initialize( uiButton.gameObject , string.Empty , 0 , GSingleton<GameOptionController>.instance.isPushNotificationEnable );
			_allowPushButton.SetButtonAction( PushNotificationButtonClick );

			//省電力設定ボタン
			bool powerSavingState = GSingleton<GameOptionController>.instance.GetSettingBoolean( GameOptionController.OptionFlag.POWER_SAVING , false );
			uiButton = this.GetPart<UIButton>( Parts.kPowerSavingButton );
			_powerSavingButton = new OptionToggleButton();
			_powerSavingButton.Initialize( uiButton.gameObject , string.Empty , 0 , powerSavingState );
			_powerSavingButton.SetButtonAction( PowerSavingButtonClick );

			//バイブレーション設定ボタン
			bool vibrateSettingState = GSingleton<GameOptionController>.instance.GetSettingBoolean( GameOptionController.OptionFlag.VIBRATE , false );
			uiButton = this.GetPart<UIButton>( Parts.kVibrateButton );
			_vibrateButton = new OptionToggleButton();
			_vibrateButton.Initialize( uiButton.gameObject , string.Empty , 0 , vibrateSettingState );
			_vibrateButton.SetButtonAction( VibrateButtonClick );

			uiButton = this.GetPart<UIButton>( Parts.kAccountTab );
			EventDelegate.Add( uiButton.onClick , OpenAccountPopup );
		}


		public override void OpenPopup( bool isIndependent , bool isFadeDirecting = true , bool isScaleDirecitng = true )
		{
			base.OpenPopup( isIndependent , isFadeDirecting , isScaleDirecitng );
			// Labels are refreshed after the base open, so a language or BGM choice changed while
			// the popup was closed is shown.
			SetUI();
		}



		/// <summary>
		/// ポップアップ開いたときの動作
		/// </summary>
		private void SetUI()
		{
			//言語
			_languageLabel.text = FENNODEXUtil.GetLocalizeNationName( TableSingleton<StringTableLoader>.instance.localizing );

			//サウンド
			_curBgm = PJPlayerPrefs.GetInt( PJConst.BGM_SAVE + GSingleton<StorageUser>.instance.userNo , 1 );
			_bgmLabel.text = TableSound.GetBGMTitle( _curBgm );
		}



		private void BGMValueChangeAction( float value )
		{
			// Each slider change is written straight to GameOptionController; nothing here batches
			// the changes or waits for the popup to close.
			GSingleton<GameOptionController>.instance.SetSettingValue( GameOptionController.OptionFlag.BGM_SOUND , value );
		}

		private void SFXValueChangeAction( float value )
		{
			GSingleton<GameOptionController>.instance.SetSettingValue( GameOptionController.OptionFlag.EFFECT_SOUND , value );
		}

		private void FPSFlagSettingAction( int value )
		{
			// Saves the flag, then re-marks every frame-rate button. For example, choosing 1
			// lights the button whose buttonValue is 1 and clears the one with 0.
			GSingleton<GameOptionController>.instance.SetSettingFlag( GameOptionController.OptionFlag.FPS , value );
			OptionToggleButton toggleButton = null;
			for ( int i = 0 ; i < _frameToggleButtonList.Count ; i++ ) {
				toggleButton = _frameToggleButtonList[ i ];
				toggleButton.SetValue( ( value == toggleButton.buttonValue ) );
			}
		}


		/// <summary>
		/// 言語ボタン押下時の動作
		/// </summary>
		private void ChangeLanguageButtonClick()
		{
			LanguageSelectPopup popup = PopupBase.GetPopup<LanguageSelectPopup>( UIPopupNo.kLanguageSelectPopup );
			popup.OpenPopup( true , false , false );
			// The selection callback is attached after the language popup has been opened.
			popup.SetLanguageSelectAction( LanguageSelectAction );
		}

		/// <summary>
		/// 言語ボタン押下後の動作
		/// </summary>
		private void LanguageSelectAction( int language )
		{
			TableCustomDataManager.SettingLanguageData tableData = TableCustomDataManager.GetTableCustomData< TableCustomDataManager.SettingLanguageData >( TableCustomDataManager.TableCustomDataType.kSettingLanguageData );
			// Languages that the settings table marks as not selectable are refused, with a toast
			// shown for 0.75 seconds.
			if ( tableData.IsSettingAbleLocalizingNations( ( LocalizingNations )language ) == false ) {
				MonoSingleton<ToastMessage>.instance.SetMessage( TableUIString.GetUIString( 397 ) , 0.75f , 0f );
				return;
			}

			// Picking the language already in use does nothing.
			if ( language == (int)TableSingleton<StringTableLoader>.instance.localizing ) {
				return;
			}

			// The language is saved only after the player confirms the yes/no dialog; the UI is
			// then blocked and the game restarts from the Logo scene.
			GSingleton<GlobalMessagePopup>.instance.OpenPopup( GlobalMessagePopup.PopupType.YesNo , TableUIString.GetUIString( 570 ) , TableUIString.GetUIString( 666 ) , TableUIString.GetUIString( 667 ) ,
				() => {
					PlayerPrefs.SetInt( LANGUAGE_KEY , language );
					MonoSingleton<GlobalUIEventBlocker>.instance.SetEventBlocker( true , EventBlockType.None , -1 , -1f );
					SceneChanger.ChangeScene( SceneList.Logo , true );
				} 
				, TableUIString.GetUIString( 668 ) );
		}


		/// <summary>
		/// ニックネームの変更ボタン押下時の処理
		/// </summary>
		private void ChangeNickNameButtonClick()
		{
			// While the tutorial table number is at or below 1400, a nickname change is refused
			// with a toast and the failure sound.
			if ( MonoSingleton<TutorialProcessInfo>.instance.currentTutorialTableNo <= 1400 ) {
				FENNODEXUtil.OnToastMessageAndEffectSound( TableUIString.GetUIString( 982 ) , "Sound/Se/" , "failure_sound" );
				return;
			}

			// ニックネームの入力ポップアップ表示.
			ChangeNamePopup popup = GetPopup<ChangeNamePopup>( UIPopupNo.kChangeNamePopup );
			popup.SetDataWithOpenPopup( false , true , false , false );
		}



		/// <summary>
		/// サウンドボタン押下時の処理
		/// </summary>
		private void ChangeSoundButtonClick()
		{
			SoundSelectPopup popup = GetPopup<SoundSelectPopup>( UIPopupNo.kSoundSelectPopup );
			popup.OpenPopup( true , false , false );
			// The current BGM is passed so the selector starts on it; SoundSelectAction receives
			// the new choice.
			popup.SetSoundPopup( _curBgm , SoundSelectAction );
		}

		/// <summary>
		/// サウンド選択後の処理
		/// </summary>
		private void SoundSelectAction( int bgm )
		{
			// Updates the field, the label and the per-user pref together, so the next SetUI reads
			// back the same value.
			_curBgm = bgm;
			_bgmLabel.text = TableSound.GetBGMTitle( _curBgm );
			PJPlayerPrefs.SetInt( PJConst.BGM_SAVE + GSingleton<StorageUser>.instance.userNo , _curBgm );
		}

		//***************************************************************************************************

		private void PushNotificationButtonClick( int value )
		{
			// Requests the opposite of the current local state; the local state itself stays
			// unchanged until the server answers.
			bool isAllowPush = !GSingleton<GameOptionController>.instance.isPushNotificationEnable;

			HTTPRequest request = new HTTPRequest( "user/push" );
			request.EncodeStr( "key" , GSingleton<StorageUser>.instance.key );
			request.EncodeUInt64( "userNo" , GSingleton<StorageUser>.instance.userNo );
			request.EncodeStr( "pushRegId" , GSingleton<FirebaseNotificationManager>.instance.GetToken() );
			request.EncodeBool( "enablePush" , isAllowPush );

			NetSingleton<GameHTTPHandler_Clone>.instance.SendRequest( request , ( HTTPResponse res , object[] param ) =>
			{
				// The enablePush value returned by the server, not the one requested, is applied
				// to the controller, the local push manager and the toggle.
				isAllowPush = res.DecodeBool( "enablePush" );

				GSingleton<GameOptionController>.instance.SetPushNotificationEnable( isAllowPush );
				MonoSingleton<LocalPushManager>.instance.isLocalPushEnable = isAllowPush;
				_allowPushButton.SetValue( isAllowPush );

				Debug.LogWarning( "Change Push State : " + isAllowPush );
			} );
		}

		/// <summary>
		/// 省電力設定ボタン
		/// </summary>
		private void PowerSavingButtonClick( int value )
		{
			// Each click reads, flips and saves the stored flag, then shows the saved value, so
			// two clicks return to the starting state.
			bool powerSavingState = GSingleton<GameOptionController>.instance.GetSettingBoolean( GameOptionController.OptionFlag.POWER_SAVING , false );
			powerSavingState = !powerSavingState;
			GSingleton<GameOptionController>.instance.SetSettingBoolean( GameOptionController.OptionFlag.POWER_SAVING , powerSavingState );
			_powerSavingButton.SetValue( powerSavingState );
		}

		/// <summary>
		/// バイブレーション設定ボタン
		/// </summary>
		private void VibrateButtonClick( int value )
		{
			// Same read, flip and save cycle as power saving, applied to the vibration flag.
			bool vibrateSettingState = GSingleton<GameOptionController>.instance.GetSettingBoolean( GameOptionController.OptionFlag.VIBRATE , false );
			vibrateSettingState = !vibrateSettingState;
			GSingleton<GameOptionController>.instance.SetSettingBoolean( GameOptionController.OptionFlag.VIBRATE , vibrateSettingState );
			_vibrateButton.SetValue( vibrateSettingState );
		}

		//***************************************************************************************************

		/// <summary>
		/// アカウントポップアップの開く.
		/// </summary>
		private void OpenAccountPopup()
		{
			// Records in the shared static field which option popup is current before opening the
			// account popup.
			currentOptionPopup = UIPopupNo.kGameAccountOptionPopup;
			GameOptionAccountPopup popup = GetPopup<GameOptionAccountPopup>( UIPopupNo.kGameAccountOptionPopup );
			popup.OpenPopup( false , false , false );
		}



		//========================================================
		public static UIPopupNo currentOptionPopup = UIPopupNo.kGameSettingOptionPopup;
	}
}
