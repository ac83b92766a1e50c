/*
 * Plays the story cutscene prefab tied to a ladder tier inside a popup. SetDataWithOpenPopup
 * checks the tier's table row, opens the popup, locks the back button and instantiates the prefab.
 * Taps advance cuts. Either the skip button or the cutscene's own end callback starts a single
 * fade-out, which restores the music saved at open and then closes the popup. Closing destroys the
 * cutscene instance and unlocks the back button.
 */
using System.Collections;

namespace FENNODEX
{
    public class SynopsisPlayPopup : QUADABEX.PopupBase
    {
        private enum Parts
        {
            kBackground = 0,
            kObjectParent = 1,
            kNextButton = 50,
            kSkipButton = 100,
            kFadePanel = 1000,
        }

        /// <summary>
        /// Passed to the cutscene component together with a tier-based index in
        /// SetSynopsisControlData.
        /// </summary>
        const string ANIMATION_PREFIX = "cut";
        private UnityEngine.Transform _objectParentTransform;

        /// <summary>
        /// Seconds used both for the black fade and for the music crossfade back to the previous
        /// track.
        /// </summary>
        [UnityEngine.SerializeField]
        private float _fadeDirectionTime = 0.5f;

        private UIButton _nextButton;
        private UIButton _skipButton;
        private UIPanel _fadePanel;

        private SynopsisControlComponent _currentSynosisControlComponent;
        private bool _isSkip = false;

        private string _previousBGMName = string.Empty;

        protected override void OnInitialize()
        {
            SetLayerComponent setLayerComponent = null;
            // The background and the cutscene parent are put on separate layers; UI panels inside
            // the loaded prefab get a third layer in SetSynopsisControlData.
            setLayerComponent = parts[(int)Parts.kBackground].AddComponent<SetLayerComponent>();
            setLayerComponent.SetLayer("Default");

            _objectParentTransform = GetPart<UnityEngine.Transform>((int)Parts.kObjectParent);
            setLayerComponent = _objectParentTransform.gameObject.AddComponent<SetLayerComponent>();
            setLayerComponent.SetLayer("LobbySynopsisLayer");

            _nextButton = GetPart<UIButton>((int)Parts.kNextButton);
            EventDelegate.Add(_nextButton.onClick, TouchScreen);

            // Skip shares CloseWithFade with the cutscene's end callback, so both exits fade the
            // same way.
            _skipButton = parts[(int)Parts.kSkipButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(_skipButton.onClick, CloseWithFade);
            
            _fadePanel = GetPart<UIPanel>((int)Parts.kFadePanel);
            _fadePanel.gameObject.SetActive(false);
        }

        public void SetDataWithOpenPopup(QUADABEX.LadderTier tier)
        {
            QUADABEX.TableLadderTierData ladderTierTableData = QUADABEX.TableLadderTier.GetData((int)tier);
            if (ladderTierTableData == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[SynopsisPlayPopup] SetDataWithOpenPopup, ladderTierTableData is null. tier= "
                                                    , tier);

                return;
            }

            // A tier with no scenario prefab path is logged and ignored, and the popup never
            // opens.
            if (!ladderTierTableData.scenarioPrefab.HasStringValue())
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[SynopsisPlayPopup] SetDataWithOpenPopup, ladderTierTableData.scenarioPrefab path is null or -1. tier= "
                                                    , tier);

                return;
            }

            OpenSeparatePopup();

            _isSkip = false;            
            _fadePanel.gameObject.SetActive(false); // OpenPopup하면 cutscene이 넘어가기 전에 Fade이 실행되고 있으니 닫아줌
            // The back button stays locked for the whole cutscene and is only unlocked in
            // ClosePopup, which a cutscene that fails to load calls at once.
            QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.SetLock(true);
            // If the prefab fails to load, SetSynopsisControlData closes the popup straight away.
            SetSynopsisControlData(ladderTierTableData.scenarioPrefab, tier); // Set Synopsis Data
        }

        public override void OpenPopup(bool isIndependent, bool isFadeDirecting = true, bool isScaleDirecitng = true)
        {
            base.OpenPopup(isIndependent,isFadeDirecting,isScaleDirecitng);
            
            // The track playing at open is saved so FadeEffect can return to it when the cutscene
            // ends.
            _previousBGMName = QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.currentPlayingBGM;

            QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.SetLock(true);
        }

        public override void ClosePopup()
        {
            // Destroying the instance removes the cutscene so the next SetDataWithOpenPopup starts
            // from a fresh prefab.
            if (_currentSynosisControlComponent != null && _currentSynosisControlComponent.gameObject != null)
            {
                UnityEngine.Object.Destroy(_currentSynosisControlComponent.gameObject);
            }
            
            QUADABEX.MonoSingleton<QUADABEX.BackButton>.instance.SetLock(false);            
            base.ClosePopup();
        }

        private void SetSynopsisControlData(string synopsisPrefabPath, QUADABEX.LadderTier tier)
        {
            // The prefab is created under the cutscene parent so it picks up that layer and is
            // cleaned up through _currentSynosisControlComponent.
            UnityEngine.GameObject tempGameObject = QUADABEX.ResourceLoader.CreatePrefab(synopsisPrefabPath,
                                                                                   _objectParentTransform);
            if (tempGameObject == null)
            {
                QUADABEX.Debug.LogErrorWithAdditionalData("[SynopsisPlayPopup] SetSynopsisControlData, tempGameObject is null. path= "
                                                    , synopsisPrefabPath);

                ClosePopup();
                return;
            }

            _currentSynosisControlComponent = tempGameObject.GetComponent<SynopsisControlComponent>();
            _currentSynosisControlComponent.Initialize();
            // The index is the tier value minus one. Example: a tier whose enum value is 3 passes
            // 2. CloseWithFade runs when the last cut finishes.
            _currentSynosisControlComponent.SetData(ANIMATION_PREFIX, (int)tier - 1, CloseWithFade);

            // The true argument includes inactive panels, so cuts that start hidden are also moved
            // to the synopsis UI layer.
            UIPanel[] uiPanels = tempGameObject.GetComponentsInChildren<UIPanel>(true);

            UIPanel uiPanel = null;
            SetLayerComponent setLayerComponent = null;

            for (int i = 0; i < uiPanels.Length; i++)
            {
                uiPanel = uiPanels[i];
                setLayerComponent = uiPanel.gameObject.AddComponent<SetLayerComponent>();
                setLayerComponent.SetLayer("LobbySynopsisUILayer");
            }
        }

        private void TouchScreen()
        {
            if (_currentSynosisControlComponent != null)
                _currentSynosisControlComponent.GoToNextCut();
        }
        
        /// <summary>
        /// _isSkip lets only the first of skip or end-of-cutscene start the fade; it is reset in
        /// SetDataWithOpenPopup.
        /// </summary>
        private void CloseWithFade()
        {
            if (_isSkip)
            {
                return;
            }

            // Input is blocked for the length of the fade so no further taps reach the cutscene or
            // the buttons.
            QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(true);
            _isSkip = true;

            // Started by method name, so renaming FadeEffect would stop the fade without any
            // compile error.
            StartCoroutine("FadeEffect");
        }

        private IEnumerator FadeEffect()
        {
            // The music crossfades back over the same duration as the visual fade.
            QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(_previousBGMName, true, _fadeDirectionTime);

            _fadePanel.alpha = 0;
            _fadePanel.gameObject.SetActive(true);

            float time = 0;
            // time advances by the frame time divided by the duration. Example: at 0.5 s and 60
            // fps each frame adds about 0.033, so alpha reaches 1 after about 30 frames.
            while (time < 1)
            {
                time += UnityEngine.Time.deltaTime / _fadeDirectionTime;
                _fadePanel.alpha = UnityEngine.Mathf.Lerp(0, 1, time);
                yield return null;
            }

            // Alpha is set to 1 exactly, because the last step can overshoot or stop just short of
            // it.
            _fadePanel.alpha = 1;
            QUADABEX.MonoSingleton<QUADABEX.GlobalUIEventBlocker>.instance.SetEventBlocker(false);
            ClosePopup();
        }
    }
}
