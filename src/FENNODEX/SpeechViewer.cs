/*
 * Shows tutorial speech: a character image, a speech bubble whose text is split into pages, and an
 * optional extra prefab, all inside one NGUI panel. The single instance is created lazily from a
 * prefab under the scene's UIRoot, and Initialize wires up its parts. SetSpeech fills the parts
 * from a TableTutorialData row and restarts SpeechSequence. SpeechSequence fades the panel in,
 * moves through the pages on a timer or on end-button clicks, fades out, hides the object and
 * calls the end callback. The skip button instead stops every coroutine, fades out and calls the
 * skip callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public class SpeechViewer : MonoBehaviour
    {
        private const string SPEECHVIEWER_PREFAB_PATH = "UIPrefab/SpeechViewer";
        private const string ONLY_PREFAB_TEXT = "-";
        /// <summary>
        /// Serves both as the extra width added beside the measured text and as the fade speed, in
        /// alpha per second.
        /// </summary>
        private const float SPEECH_BACKGROUND_ADDING_VALUE = 15;

        /// <summary>
        /// Fades run between this alpha and 1.
        /// </summary>
        private const float MAIN_PANEL_MINIMUM_ALPHA = 0.05f;

        private static SpeechViewer _instance = null;

        public enum State
        {
            None,
            OnSpeech,
            SpeechStopped,
        }
        /// <summary>
        /// Stays None until the fade-in finishes, then becomes SpeechStopped; OnEndClick reacts
        /// only in SpeechStopped.
        /// </summary>
        State _currentSpeechState = State.None;

        private enum Parts
        {
            kBackground,
            kSkipButton,
            kEndButton,
            kCharacterParent,
            kSpeechLabel,
            kSpeechLabelBackground,
            kPrefabParent,
        }

        private enum SpeechBackgroundTails
        {
            /// <summary>
            /// These numbers are compared with the keys of _speechLabelBackgroundTail, so they must
            /// match the keys of the tail children.
            /// </summary>
            kLeft = 1,
            kRight = 2,
        }

        UIPanel _mainPanel;
        UISprite _backgroundSprite;
        UIButton _skipButton;
        UIButton _endButton;
        Transform _characterParent;
        /// <summary>
        /// Holds one instance per character path, created on first use and kept under
        /// _characterParent.
        /// </summary>
        Dictionary<string, GameObject> _characterPoolDictionary = new Dictionary<string, GameObject>();
        UILabel _speechLabel;
        UISprite _speechLabelBackground;
        Dictionary<int, GameObject> _speechLabelBackgroundTail;
        Transform _prefabParent;

        List<string> _speechStringList = new List<string>();
        /// <summary>
        /// Index of the page being asked for; the timer and OnEndClick raise it, and SpeechSequence
        /// shows it.
        /// </summary>
        int _currentSpeechOrder = 0;
        /// <summary>
        /// Total seconds for all pages, shared evenly among them.
        /// </summary>
        float _speechKeepTime = 0f;

        System.Action _endClickAction = null;
        System.Action _skipClickAction = null;

        bool _speechFinish = false;
        bool _isProcessSkip = false;

        public static SpeechViewer instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = CreateInstance();
                }
                return _instance;
            }
        }

        void OnDestroy()
        {
            // Lets the next access to instance build a new viewer after this one is destroyed.
            _instance = null;
        }

        static SpeechViewer CreateInstance()
        {
            // Requires a UIRoot in the loaded scene; the viewer is parented to the first one
            // found.
            UIRoot mUIRoot = GameObject.FindObjectOfType<UIRoot>();

            _instance = ResourceLoader.CreatePrefab(SPEECHVIEWER_PREFAB_PATH, mUIRoot.transform, false).GetComponent<SpeechViewer>();
            // The viewer starts hidden; SetSpeech activates it.
            _instance.gameObject.SetActive(false);

            _instance.Initialize();

            return _instance;
        }

        void Initialize()
        {
            _mainPanel = _instance.transform.GetComponent<UIPanel>();

            // Each part is looked up in childList by its Parts number, from kBackground 0 to
            // kPrefabParent 6, so the prefab's children must line up with that enum.
            var childList = TREE.GetChildList<GameObject>(_instance.gameObject);

            _backgroundSprite = childList[(int)Parts.kBackground].GetComponentInChildren<UISprite>();

            _skipButton = childList[(int)Parts.kSkipButton].GetComponentInChildren<UIButton>();
            EventDelegate.Add(_skipButton.onClick, OnSkipClick);

            _endButton = childList[(int)Parts.kEndButton].GetComponent<UIButton>();
            EventDelegate.Add(_endButton.onClick, OnEndClick);

            _characterParent = childList[(int)Parts.kCharacterParent].transform;

            _speechLabel = childList[(int)Parts.kSpeechLabel].GetComponent<UILabel>();

            _speechLabelBackground = childList[(int)Parts.kSpeechLabelBackground].GetComponent<UISprite>();
            _speechLabelBackgroundTail = TREE.GetChildList<GameObject>(_speechLabelBackground.gameObject);

            _prefabParent = childList[(int)Parts.kPrefabParent].transform;
        }

        GameObject GetCharacter(string characterPath)
        {
            //캐릭터 폴더
            if (!_characterPoolDictionary.ContainsKey(characterPath))
            {
                // A failed load is not cached, so the next call with the same path tries again.
                var characterResource = ResourceLoader.CreatePrefab(characterPath, _characterParent, false);
                if (characterResource == null)
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[SpeechViewer] GetCharacter, Can't create character. characterPath= ", characterPath);
                    return null;
                }

                _characterPoolDictionary.Add(characterPath, characterResource);
            }

            return _characterPoolDictionary[characterPath];
        }

        void DeactiveCharacter()
        {
            //캐릭터 폴더
            IDictionaryEnumerator enumerator = _characterPoolDictionary.GetEnumerator();
            GameObject tempObject = null;
            while (enumerator.MoveNext())
            {
                tempObject = enumerator.Value as GameObject;
                // Hides every cached character; SetCharacter then re-enables only the one
                // requested.
                tempObject.SetActive(false);
            }
        }

        public void SetCharacter(string characterPath)
        {
            //캐릭터 폴더
            DeactiveCharacter();
            GameObject currentCharacter = null;

            currentCharacter = GetCharacter(characterPath);

            if (currentCharacter == null)
            {
                return;
            }

            currentCharacter.SetActive(true);
        }

        void SetSpeechLabelBackgroundTail(SpeechBackgroundTails tail)
        {
            IDictionaryEnumerator enumerator = _speechLabelBackgroundTail.GetEnumerator();
            int index = 0;
            GameObject temp = null;
            while (enumerator.MoveNext())
            {
                index = (int)enumerator.Key;

                temp = enumerator.Value as GameObject;
                // Only the tail whose key equals the requested value stays active; every other
                // tail child is hidden.
                temp.SetActive(index == (int)tail);
            }
        }

        void SetSpeechText(string text)
        {
            // Switching to ResizeFreely first makes printedSize report the unwrapped width of the
            // new text.
            _speechLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
            _speechLabel.text = text;

            var textPrintedSize = _speechLabel.printedSize;
            var textSizeX = textPrintedSize.x;
            var textPosX = _speechLabel.transform.localPosition.x;

            textPosX += textPrintedSize.x;
            textPosX += SPEECH_BACKGROUND_ADDING_VALUE;

            // Screen width is converted into UI units with the first UIRoot's pixelSizeAdjustment
            // before the comparison.
            var screenSizeX = (float)Screen.width;
            if (UIRoot.list.Count > 0)
            {
                var root = UIRoot.list[0];
                screenSizeX = screenSizeX * root.pixelSizeAdjustment;
            }
            var middleOfScreenX = screenSizeX / 2.0f;
            // Keeps the bubble's right edge from passing the middle of the screen. For example, a
            // width of 1080 with adjustment 1 gives a middle of 540. A label at x 200 with text
            // 400 wide reaches 200 + 400 + 15 = 615, so 75 is cut and the width becomes 325.
            if (textPosX > middleOfScreenX)
            {
                var offsetX = textPosX - middleOfScreenX;
                textSizeX -= offsetX;
            }

            // ResizeHeight then wraps the text at the computed width and lets the label grow in
            // height.
            _speechLabel.overflowMethod = UILabel.Overflow.ResizeHeight;
            _speechLabel.width = (int)textSizeX;
        }

        public void SetSpeech(TableTutorialData tableData, System.Action actionForEndSpeech, System.Action skipButtonAction = null)
        {
            // Resetting to None makes end clicks do nothing until the new fade-in has finished.
            _currentSpeechState = State.None;

            this.gameObject.SetActive(true);
            _mainPanel.alpha = MAIN_PANEL_MINIMUM_ALPHA;

            _endClickAction = actionForEndSpeech;
            _skipClickAction = skipButtonAction;

            bool isSkipApply = tableData.skipButtonExposure == SkipButtonExposure.Use;
            _skipButton.gameObject.SetActive(isSkipApply);
            // Cleared so the skip button works again for this speech.
            _isProcessSkip = false;

            _speechKeepTime = tableData.tutorialKeepTime;
            // A negative keep time turns the timer into an effectively endless wait, so pages move
            // on only through end clicks.
            if (_speechKeepTime < 0)
            {
                _speechKeepTime = float.MaxValue;
            }

            //캐릭터 폴더
            var characterFolder = tableData.tutorialCharacterIMG;
            if (characterFolder.HasStringValue())
            {
                var characterRoute = tableData.tutorialCharacterUIRoute + characterFolder;
                SetCharacter(characterRoute);
            }
            else
            {
                DeactiveCharacter();
            }

            if (tableData.tutorialCharacterDirection == TutorialCharacterDirectionType.NONE)
            {
                _characterParent.localScale = Vector3.one;
                SetSpeechLabelBackgroundTail(SpeechBackgroundTails.kLeft);
            }
            else
            {
                // Any direction other than NONE mirrors the character horizontally and uses the
                // right-hand tail.
                _characterParent.localScale = new Vector3(-1, 1, 1);
                SetSpeechLabelBackgroundTail(SpeechBackgroundTails.kRight);
            }

            //캐릭터 폴더, 말풍선 폴더
            _characterParent.transform.localPosition = new Vector3(tableData.characterXLocation, tableData.characterYLocation, 0f);

            //말풍선 배경
            _speechStringList.Clear();

            var speechText = tableData.tutorialText;
            // When the text is exactly the prefab-only marker, no bubble is shown and the page
            // list stays empty.
            bool isOnlyPrefab = speechText.Equals(ONLY_PREFAB_TEXT);

            _speechLabelBackground.gameObject.SetActive(!isOnlyPrefab);
            if (!isOnlyPrefab)
            {
                // Pages are separated by ';'; a text without one is a single page.
                var speechCharaterBackgroundNames = tableData.tutorialText.Split(';');
                for (int i = 0; i < speechCharaterBackgroundNames.Length; i++)
                {
                    _speechStringList.Add(speechCharaterBackgroundNames[i]);
                }

                _currentSpeechOrder = 0;
                _speechLabel.transform.localPosition = new Vector3(tableData.textXLocation, tableData.textYLocation, 0f);
                SetSpeechText(_speechStringList[0]);
            }
            else
            {
                _speechLabel.text = string.Empty; //없으면 이전 스피치텍스트 남아있음
            }

            // The prefab from the previous speech is removed even when this row has none.
            NGUITools.DestroyChildren(_prefabParent);
            //프리팹
            var prefabString = tableData.prefabString;
            if (prefabString.HasStringValue())
            {
                var prefabRoute = tableData.tutorialPrefabRoute + prefabString;
                var prefab = ResourceLoader.CreatePrefab(prefabRoute, _prefabParent, false);
                if (prefab != null)
                {
                    _prefabParent.localPosition = new Vector3(tableData.prefabXLocation, tableData.prefabYLocation);
                    // A prefab with a UISortBehavior is given the background and bubble sprites to
                    // sort against.
                    var sorting = prefab.GetComponent<UISortBehavior>();
                    if (sorting != null)
                    {
                        sorting._baseWidget = _backgroundSprite;
                        sorting.anotherWidget = _speechLabelBackground;
                    }
                }
                else
                {
                    QUADABEX.Debug.LogErrorWithAdditionalData("[SpeechViewer] SetSpeech, Can't create prefab. prefabPath= ", prefabRoute);
                }
            }

            // Both calls use the method name because StopCoroutine with a string stops only
            // coroutines started with that string; this ends a sequence still running from an
            // earlier SetSpeech.
            StopCoroutine("SpeechSequence");
            StartCoroutine("SpeechSequence");
        }

        public void ClearSpeechViewer()
        {
            NGUITools.DestroyChildren(_prefabParent);
            this.gameObject.SetActive(false);
        }

        IEnumerator SpeechSequence()
        {
            _mainPanel.alpha = MAIN_PANEL_MINIMUM_ALPHA;

            yield return YieldUtil.GetWaitForSeconds(0.01f);

            yield return StartCoroutine("FadeIn");
            _currentSpeechState = State.SpeechStopped;

            float timer = 0f;
            // Each page gets keep time divided by page count: 6 seconds over 3 pages gives 2
            // seconds a page. With no pages (prefab only), the division by zero gives infinity or
            // NaN, which timer never reaches, so only an end click closes the viewer.
            var autoFinishTime = _speechKeepTime / (float)_speechStringList.Count;
            var talkingOrder = _currentSpeechOrder;

            while (true)
            {
                // timer counts 0.1 per loop pass rather than measuring elapsed time.
                timer += 0.1f;
                if (timer >= autoFinishTime)
                {
                    _currentSpeechOrder++;
                }

                // A raised order shows the next page and restarts its timer; once it goes past the
                // last page, the loop ends.
                if (talkingOrder < _currentSpeechOrder)
                {
                    if (_speechStringList.Count > _currentSpeechOrder)
                    {
                        talkingOrder = _currentSpeechOrder;
                        SetSpeechText(_speechStringList[talkingOrder]);
                        timer = 0f;
                    }
                    else
                    {
                        break;
                    }
                }

                yield return YieldUtil.GetWaitForSeconds(0.1f);
            }

            yield return StartCoroutine("FadeOut");

            this.gameObject.SetActive(false);

            if (_endClickAction != null)
            {
                _endClickAction.Invoke();
            }
        }

        IEnumerator FadeIn()
        {
            _mainPanel.alpha = MAIN_PANEL_MINIMUM_ALPHA;
            while (_mainPanel.alpha < 1.0f)
            {
                // At 15 alpha per second, going from 0.05 to 1 takes about 0.06 seconds.
                _mainPanel.alpha += Time.deltaTime * SPEECH_BACKGROUND_ADDING_VALUE;
                yield return null;
            }

            yield return null;
        }

        IEnumerator FadeOut()
        {
            _mainPanel.alpha = 1.0f;
            while (_mainPanel.alpha > MAIN_PANEL_MINIMUM_ALPHA)
            {
                _mainPanel.alpha -= Time.deltaTime * SPEECH_BACKGROUND_ADDING_VALUE;
                yield return null;
            }

            yield return null;
        }

        IEnumerator SkipProgress()
        {
            // Skipping hides the viewer and calls only the skip callback, so the end callback does
            // not run.
            yield return StartCoroutine("FadeOut");

            this.gameObject.SetActive(false);

            if (_skipClickAction != null)
            {
                _skipClickAction.Invoke();
            }
        }

        void OnEndClick()
        {
            if (_currentSpeechState == State.OnSpeech)
            {
                _currentSpeechState = State.SpeechStopped;
            }
            else if (_currentSpeechState == State.SpeechStopped)
            {
                // SpeechSequence picks up the raised order on its next 0.1-second pass.
                _currentSpeechOrder++;
            }
        }

        public void OnSkipClick()
        {
            if (_isProcessSkip)
            {
                return;
            }

            _isProcessSkip = true;
            // StopAllCoroutines ends SpeechSequence and any fade in progress before the fade-out
            // starts; _isProcessSkip blocks a second skip until the next SetSpeech.
            StopAllCoroutines();
            StartCoroutine("SkipProgress");
        }
    }
}
