/*
 * Lets the user pick an age from 1 to 50 with left and right buttons, then checks it against a
 * minimum age read from a table before running a confirm callback. The two buttons' press
 * listeners only record which button is held. Update turns a held button into repeated steps until
 * both buttons are released. Each open resets the age to 10, and SetConfirmAction must be called
 * before confirm is clicked for a valid age to reach the caller.
 */
using QUADABEX;

namespace FENNODEX
{
    public class AgeSelectPopup : PopupBase
    {
		/// <summary>
		/// These values are the part numbers passed to GetPart, so they must match the ids set on
		/// the popup's parts: kPrivacyLink is 2, kAge 3 and kRightButton 12.
		/// </summary>
		private enum Parts
        {
            kConfirm = 1,
            kPrivacyLink,
            kAge,

            kLeftButton = 11,
            kRightButton,
        }

        UIButton _confirm;
        UIButton _privacyLink;
        UILabel _ageLabel;
        
        UIButton _leftButton;
        UIButton _rightButton;

        int _age;
        System.Action _confirmAction;

        /// <summary>
        /// _coolTime counts down the seconds until the next repeated step while a button is held.
        /// _isUpdate lets Update skip all work once neither button has been held since the last
        /// release.
        /// </summary>
        float _coolTime;
        bool _leftPress;
        bool _rightPress;
        bool _isUpdate;

        readonly int MIN_AGE = 1;
        readonly int MAX_AGE = 50;
        readonly int DEFAULT_AGE = 10;

		
		override protected void OnInitialize()
		{
			_confirm = GetPart<UIButton>((int)Parts.kConfirm);
            EventDelegate.Add(_confirm.onClick, new EventDelegate.Callback(ConfirmAction));

            _privacyLink = GetPart<UIButton>((int)Parts.kPrivacyLink);
            EventDelegate.Add(_privacyLink.onClick, new EventDelegate.Callback(PrivacyPolicyButtonClick));

            _ageLabel = GetPart<UILabel>((int)Parts.kAge);

            _leftButton = GetPart<UIButton>((int)Parts.kLeftButton);
            UIEventListener onLeftPress = _leftButton.GetComponent<UIEventListener>();
            // onPress fires with true on press and false on release, so the handlers only store
            // the held state and leave the stepping to Update.
            onLeftPress.onPress = OnLeftAction;

            _rightButton = GetPart<UIButton>((int)Parts.kRightButton);
            onLeftPress = _rightButton.GetComponent<UIEventListener>();
            onLeftPress.onPress = OnRightAction;

            
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            // Every open starts from the default age, not from the value picked last time.
            _age = DEFAULT_AGE;
            _ageLabel.text = _age.ToString();
        }

        public void SetConfirmAction(System.Action action)
        {
            _confirmAction = action;
        }

        void ConfirmAction()
        {
            int limitAge = TableInitTable.GetSnsConnectedAge();
            // Below the table's limit the confirm callback is not run. A message popup is shown
            // whose OK button closes this age popup, and the return skips the normal close below.
            if (_age < limitAge)
            {
                GlobalMessagePopup popup = GSingleton<GlobalMessagePopup>.instance;
                
                string title = TableUIString.GetUIString(404);
                string message = TableUIString.GetUIString(1008);

                System.Action okAction = ClosePopup;

                popup.OpenPopup(
                    GlobalMessagePopup.PopupType.Yes,
                    title,
                    message,
                    TableUIString.GetUIString(260),
                    new System.Action(okAction)
                   );
                return;
            }

            // The callback runs before ClosePopup, while this popup is still open.
            if (_confirmAction != null)
            {
                _confirmAction();
            }

            ClosePopup();
        }

        void Update()
        {
            if (!_isUpdate)
            {
                return;
            }

            // Right is checked first, so holding both buttons only increases the age. The first
            // step happens on the frame the press is seen, because _coolTime is 0 then. At 60 fps
            // (delta about 0.0167) the 0.06 cool time runs out over four frames, so a held button
            // steps every fifth frame, about 12 times a second.
            if (_rightPress)
            {
                if (_coolTime <= 0)
                {
                    RightAction();
                    _coolTime = 0.06f;
                }
                else
                {
                    _coolTime -= UnityEngine.Time.deltaTime;
                }
            }
            else if (_leftPress)
            {
                if (_coolTime <= 0)
                {
                    LeftAction();
                    _coolTime = 0.06f;
                }
                else
                {
                    _coolTime -= UnityEngine.Time.deltaTime;
                }
            }
            else
            {
                // Once neither button is held, the timer is cleared so the next press steps at
                // once, and Update goes idle.
                _coolTime = 0.0f;
                _isUpdate = false;
            }
        }

        void OnLeftAction(UnityEngine.GameObject go, bool press )
        {
            _leftPress = press;
            _isUpdate = true;
        }

        void OnRightAction (UnityEngine.GameObject go, bool press)
        {
            _rightPress = press;
            _isUpdate = true;
        }

        void LeftAction()
        {
            _age--;
            // The age is clamped at 1, so further presses at the minimum keep showing 1.
            if (_age < MIN_AGE)
            {
                _age = MIN_AGE;
            }
            _ageLabel.text = _age.ToString();
        }

        void RightAction()
        {
            _age++;
            // The '+' appears only on a press past the limit. Going from 49 to 50 shows "50", and
            // another press keeps 50 but shows "50+". A later LeftAction shows the plain number
            // again.
            if (_age > MAX_AGE)
            {
                _age = MAX_AGE;
                _ageLabel.text = _age.ToString() + '+';
                
            }else
            {
                _ageLabel.text = _age.ToString();
            }
        }

		 private void PrivacyPolicyButtonClick()
        {
            TableCustomDataManager.SettingLanguageData settingLanguage = TableCustomDataManager.GetTableCustomData<TableCustomDataManager.SettingLanguageData>(TableCustomDataManager.TableCustomDataType.kSettingLanguageData);
            // Without the language settings table, no page is opened.
            if (settingLanguage == null)
            { return; }

            // The page is picked by the string table loader's current localizing setting.
            string link = settingLanguage.GetLocalizingPageLink(TableSingleton<StringTableLoader>.instance.localizing, TableCustomDataManager.SettingLanguageData.PAGE_LINK_TYPE.kPersonalInformationCollection);

            UnityEngine.Application.OpenURL(link);
        }
    }
}
