/*
 * A message box with an OK button and an optional Cancel button. Awake runs Initialize, which
 * caches the title label, the message label, the button grid and the buttons keyed by the Buttons
 * values, then binds a click handler to each button. SetData fills the texts, allowing an optional
 * leading font-size block, decides which buttons are visible from the popup type, lays out the
 * grid again and stores the callbacks. A click runs its callback and then ClosePopup, which clears
 * the static current-popup reference and destroys the object. Subclasses extend Initialize and
 * SetData and call the base versions first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX {
  public class MessagePopup : MonoBehaviour {
    /// <summary>
    /// Text may begin with a block such as "[FONT_SIZE:24]Hi", which sets the label's font size to
    /// 24 and shows only "Hi".
    /// </summary>
    const string TEXT_INFO_OPEN_BRACKET                            = "[";
    const string TEXT_INFO_CLOSE_BRACKET                           = "]";
    const char   TEXT_INFO_SPLIT_KEY                               = '&';
    const char   TEXT_INFO_DATA_SPLIT_KEY                          = ':';
    const string TEXT_INFO_FONT_SIZE                               = "FONT_SIZE";

    /// <summary>
    /// Subclasses read more keys, such as 10, from the same _parts dictionary, so they must not
    /// reuse 1, 2 or 100.
    /// </summary>
    enum Parts {
      kTitleLabel                          = 1,
      kMessageLabel                        = 2,
      kButtonsGrid                         = 100,
    }

    /// <summary>
    /// These values are the keys of the buttons found under the grid.
    /// </summary>
    protected enum Buttons {
      kOk                                  = 1,
      kCancel                              = 2,
    }

    protected enum ButtonParts {
      kLabel                               = 1,
    }

    /// <summary>
    /// One static field shared by every MessagePopup, subclasses included, pointing at the popup
    /// that last received SetData.
    /// </summary>
    static MessagePopup _currentMessagePopup                       = null;
    public static MessagePopup currentMessagePopup {
      get {
        return _currentMessagePopup;
      }
    }

    protected Dictionary<int, GameObject> _parts                   = null;
    protected UILabel    _titleLabel                               = null;
    protected UILabel    _messageLabel                             = null;
    protected UIGrid     _buttonsGrid                              = null;
    protected UILabel    _okLabel                                  = null;
    protected UILabel    _cancelLabel                              = null;
    protected System.Action _okButtonClickAction                   = null;
    protected System.Action _cancelButtonClickAction               = null;

    /// <summary>
    /// It starts empty so that the ContainsKey checks never see null; Initialize replaces it with
    /// the grid's buttons.
    /// </summary>
    protected Dictionary<int, UIButton> _buttonsDictionary         = new Dictionary<int, UIButton>();
    protected bool _isInitialize                                   = false;

    /// <summary>
    /// Awake runs when the object first becomes active; SetData also calls Initialize in case it is
    /// called before that.
    /// </summary>
    void Awake() {
      Initialize();
    }

    /// <summary>
    /// Returns true only on the call that does the setup, so subclass overrides can skip their own
    /// setup when it returns false.
    /// </summary>
    protected virtual bool Initialize() {
      if(_isInitialize) return false;

      _parts                       =  TREE.GetChildList<GameObject>(gameObject);
      _titleLabel                  = _parts[(int)Parts.kTitleLabel].GetComponent<UILabel>();
      _messageLabel                = _parts[(int)Parts.kMessageLabel].GetComponent<UILabel>();
      _buttonsGrid                 = _parts[(int)Parts.kButtonsGrid].GetComponent<UIGrid>();

      _buttonsDictionary           = TREE.GetChildList<UIButton>(_buttonsGrid.gameObject);
      _okLabel                     = _buttonsDictionary[(int)Buttons.kOk].GetComponentInChildren<UILabel>();
      _cancelLabel                 = _buttonsDictionary[(int)Buttons.kCancel].GetComponentInChildren<UILabel>();

      // SetButtonEvent clears onClick before adding, so each button ends up with just this one
      // handler.
      SetButtonEvent(Buttons.kOk, OkButtonClick);
      SetButtonEvent(Buttons.kCancel, CancelButtonClick);

      _isInitialize = true;
      return true;
    }

    /// <summary>
    /// 메시지 창 데이터 입력.
    /// 열린 팝업창이 있는 경우 팝업창 객체의 소멸은 명시적으로 ClosePopup()로 호출되어 있어야 합니다.
    /// </summary>
    /// <param name="type">창 타입(OK / OKCancel)</param>
    /// <param name="title">제목</param>
    /// <param name="message">내용</param>
    /// <param name="okButtonString">ok 버튼 글귀</param>
    /// <param name="okCallback">ok 버튼 콜백</param>
    /// <param name="cancelButtonString">cancel 버튼 글귀</param>
    /// <param name="cancelCallback">cancel 버튼 콜백</param>
    public void SetData(QUADABEX.GlobalMessagePopup.PopupType type, string title, string message,
      string okButtonString = "", System.Action okCallback = null, string cancelButtonString = "", System.Action cancelCallback = null) {

      if(!_isInitialize) Initialize();

      //현재 열린 팝업이 있다면 로그 창 출력
      if(_currentMessagePopup != null) {
        // The earlier popup is only logged, not closed, and this one becomes the current popup.
        QUADABEX.Debug.LogErrorWithAdditionalData("[MessagePopup] SetData, _currentMessagePopup already open. Message= ", message);
      }

      //현재 열린 팝업으로 설정
      _currentMessagePopup = this;

      // SetLabelText calls StartsWith on the text, so title and message must not be null.
      SetLabelText(_titleLabel, title);
      SetLabelText(_messageLabel, message);

      //텍스트 입력
      _okLabel.text                = string.IsNullOrEmpty(okButtonString) ? QUADABEX.TableUIString.GetUIString(311) : okButtonString;
      // A null or empty string falls back to a default text from the UI string table.
      _cancelLabel.text            = string.IsNullOrEmpty(cancelButtonString) ? QUADABEX.TableUIString.GetUIString(312) : cancelButtonString;

      //각 버튼의 활성화 여부 설정
      bool isEnableActiveOkButton = true;
      bool isEnableActiveCancelButton = true;
      // Yes hides Cancel; YesNo and any other type leave both buttons visible.
      switch(type) {
        case QUADABEX.GlobalMessagePopup.PopupType.Yes: 
          isEnableActiveCancelButton = false; 
          break;
        case QUADABEX.GlobalMessagePopup.PopupType.YesNo:
          break;
      }
      SetButtonActive(Buttons.kOk, isEnableActiveOkButton);
      SetButtonActive(Buttons.kCancel, isEnableActiveCancelButton);

      // The grid is laid out again after buttons are shown or hidden.
      _buttonsGrid.Reposition();

      //콜백 연결
      _okButtonClickAction = okCallback;
      // Both callbacks are replaced on every call, and a null callback means the button only
      // closes the popup.
      _cancelButtonClickAction = cancelCallback;
    }

    /// <summary>
    /// 메시지창 닫기
    /// </summary>
    public void ClosePopup() {
      // The static reference is cleared even when this popup is not the current one.
      _currentMessagePopup = null;
      // Unity destroys the object at the end of the frame, not at once.
      Destroy(gameObject);
    }

    #region Button Utils
    /// <summary>
    /// A missing button type only logs a warning.
    /// </summary>
    protected void SetButtonEvent(Buttons buttonType, EventDelegate.Callback callBack) {
      if(!_buttonsDictionary.ContainsKey((int)buttonType)) {
        QUADABEX.Debug.LogWarning("[MessagePopup] SetButtonEvent, No Button! Button Type = " + buttonType.ToString());
        return;
      }

      // Clear removes every earlier callback, so the button afterwards has only the one given
      // here.
      _buttonsDictionary[(int)buttonType].onClick.Clear();
      EventDelegate.Add(_buttonsDictionary[(int)buttonType].onClick, callBack);
    }

    protected void SetButtonActive(Buttons buttonType, bool isActive) {
      if(!_buttonsDictionary.ContainsKey((int)buttonType)) {
        QUADABEX.Debug.LogWarning("[MessagePopup] SetButtonActive, No Button! Button Type = " + buttonType.ToString());
        return;
      }

      _buttonsDictionary[(int)buttonType].gameObject.SetActive(isActive);
    }
    #endregion

    #region Text Utils
    /// <summary>
    /// Parsing: "[FONT_SIZE:24]Hi" has its closing bracket at index 13, so Substring(1, 12) gives
    /// "FONT_SIZE:24". Splitting that on ':' gives the key and "24", the font size becomes 24, and
    /// the label shows the text after index 13, which is "Hi".
    /// </summary>
    protected void SetLabelText(UILabel label, string text) {

      // text 의 텍스트 정보 파싱 후 text 에서 제거
      string textValue = text;
      if(textValue.StartsWith(TEXT_INFO_OPEN_BRACKET)) {
        // text 에서 텍스트 정보만 분리
        int endBracketIndex = textValue.IndexOf(TEXT_INFO_CLOSE_BRACKET);
        if(endBracketIndex != -1) {

          bool wasContatinedInfo = false;

          string textInfo = textValue.Substring(1, endBracketIndex - 1);

          // 텍스트 id 에서 텍스트 정보 id 파싱 ( & 로 구분 )
          var textInfoList = textInfo.Split(TEXT_INFO_SPLIT_KEY);
          string textInfoString = string.Empty;
          for(int index = 0; index < textInfoList.Length; ++index) {
            textInfoString = textInfoList[index];
            var textInfoData = textInfoString.Split(TEXT_INFO_DATA_SPLIT_KEY);

            // 각각의 int 정보 확인
            if(textInfoData.Length > 0 && string.Compare(textInfoData[0], TEXT_INFO_FONT_SIZE) == 0) {
              // The entry needs exactly one ':', so "FONT_SIZE:1:2" logs an error and does not
              // count as an info block.
              if(textInfoData.Length == 2) {
                int fontSize = 0;
                if(int.TryParse(textInfoData[1], out fontSize)) {
                  label.fontSize = fontSize;
                }
                else {
                  QUADABEX.Debug.LogErrorWithAdditionalData("[MessagePopup] SetLabelText, TEXT_INFO_FONT_SIZE - parse failed. text= ", textInfoData[1]);
                }

                // This is set even when the number fails to parse, so "[FONT_SIZE:abc]Hi" logs an
                // error, keeps the font size and still shows "Hi".
                wasContatinedInfo = true;
              }
              else {
                QUADABEX.Debug.LogError("[MessagePopup] SetLabelText, TEXT_INFO_FONT_SIZE - tempTextInfoData.length is not 2");
              }
            }
          }

          //기존 텍스트에서 제거
          if(wasContatinedInfo) textValue = textValue.Substring(endBracketIndex + 1);
        }
      }

      // Without a recognised entry the text is shown unchanged, so "[note]Hi" keeps its brackets.
      label.text = textValue;
    }
    #endregion

    /// <summary>
    /// The callback runs before ClosePopup, and the popup closes whether or not a callback was set.
    /// </summary>
    protected void OkButtonClick() {
      if(_okButtonClickAction != null) {
        QUADABEX.Debug.LogWarning("[MessagePopup] OkButtonClick, _okCallback : " + _okButtonClickAction.Method.Name);
        _okButtonClickAction();
      }
      ClosePopup();
    }

    /// <summary>
    /// Works like OkButtonClick but uses the cancel callback.
    /// </summary>
    void CancelButtonClick() {
      if(_cancelButtonClickAction != null) {
        QUADABEX.Debug.LogWarning("[MessagePopup] CancelButtonClick, _cancelCallback : " + _cancelButtonClickAction.Method.Name);
        _cancelButtonClickAction();
      }
      ClosePopup();
    }
  }
}
