/*
 * Wraps a general-purpose popup whose content is handled by a UIMultiPurposeObject part and whose
 * OK button runs an action supplied by the caller. OpenPopup clears the object's data and the
 * stored action, so callers must open the popup first. After that they set texts, sprite names,
 * texture paths and the OK action, and call SetUI last to render them.
 */
namespace FENNODEX
{
    public class UIMultiPurposePopup : QUADABEX.PopupBase
    {
        private enum Parts
        {
            kUIMultiPurposeObject = 1,
            kOkButton = 98,
        }

        private UIMultiPurposeObject _uiMultiPurposeObject;
        /// <summary>
        /// SetOkButtonAction sets this and every OpenPopup resets it to null, so an action set
        /// before opening is discarded.
        /// </summary>
        private System.Action _okButtonClickAction;

        protected override void OnInitialize()
        {
            _uiMultiPurposeObject = GetPart<UIMultiPurposeObject>(Parts.kUIMultiPurposeObject);
            _uiMultiPurposeObject.Initialize();

            var okButton = GetPart<UIButton>(Parts.kOkButton);
            // The handler is wired once here and reads the current action when clicked, so the
            // button does nothing while the action is null.
            EventDelegate.Add(okButton.onClick, new EventDelegate.Callback(OkButtonClick));
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent, isFadeDirecting, isScaleDirecitng);

            // Clearing here keeps content from an earlier opening out of the next one, which is
            // why every Set call has to come after OpenPopup.
            _uiMultiPurposeObject.ClearData();
            _okButtonClickAction = null;
        }

        public override void ClosePopup()
        {
            base.ClosePopup();
        }

        public void SetOkButtonAction(System.Action action)
        {
            _okButtonClickAction = action;
        }

        public void SetTexts(params string[] texts)
        {
            _uiMultiPurposeObject.SetTexts(texts);
        }

        public void SetSpriteNames(params string[] spriteNames)
        {
            _uiMultiPurposeObject.SetSpriteNames(spriteNames);
        }

        public void SetTexturePaths(params string[] texturePaths)
        {
            _uiMultiPurposeObject.SetTexutrePaths(texturePaths);
        }

        public void SetUI()
        {
            _uiMultiPurposeObject.SetUI();
        }

        private void OkButtonClick()
        {
            if (_okButtonClickAction != null)
                _okButtonClickAction();
        }
    }
}
