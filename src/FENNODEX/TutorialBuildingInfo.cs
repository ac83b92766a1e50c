/*
 * Runs an auto-advancing slideshow of tutorial pages. Initialize collects each page root under the
 * page panel and the textures inside it, wires the buttons and looks up a SpeechViewer, then Awake
 * starts TutorialPhaseSequence. The sequence holds each page for phaseTime, fades the panel out,
 * moves to the next page, loads its textures and fades back in, looping until stopped. After the
 * last page it wraps to the first and sets _isFinish, which shows the skip button. Pressing that
 * button ends the loop and forwards to the SpeechViewer's skip handler.
 */
using QUADABEX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class TutorialBuildingInfo : MonoBehaviour
    {
        /// <summary>
        /// Texture paths are this prefix, then the page index, an underscore and the texture's
        /// index within the page; page 2, texture 0 gives "texturetutorial/tutorial_building_2_0".
        /// </summary>
        const string TUTORIAL_TEXTURE_PATH_PREFIX = "texturetutorial/tutorial_building_";

        private enum Parts
        {
            kPageParent = 1,
            kButtonsParent
        }

        private enum ButtonsParts
        {
            kLeftButton = 1,
            kRightButton,
            kSkipButton
        }

        // ユーザー説明ページ
        private List<GameObject> _pageParentList = new List<GameObject>();
        /// <summary>
        /// Parallel to _pageParentList: entry n holds the textures of page n, and both are filled
        /// in the same loop.
        /// </summary>
        private List<List<UITexture>> _pageTextureList = new List<List<UITexture>>();

        // ボタン
        private UIButton _leftButton = null;
        private UIButton _rightButton = null;
        private UIButton _skipButton = null;

        // 現在ページのインデックス
        private int _currentPageIndex = 0;

        private bool _isInitialize = false;

        /// <summary>
        /// Seconds each page stays fully visible; it is read on every hold, including the first.
        /// </summary>
        public float phaseTime = 0.0f;

        private UIPanel _pagePanel = null;

        /// <summary>
        /// Becomes true once every page has been shown, and the loop never resets it.
        /// </summary>
        private bool _isFinish = false;

        // スキップボタンでスピーチのスキップを実行する
        private System.Action _skipAction = null;

        void Awake()
        {
            Initialize();

            // 一枚ずつページを動かす
            StartCoroutine("TutorialPhaseSequence");
        }

        private void Initialize()
        {
            if (_isInitialize)
                return;

            var childList = TREE.GetChildList<GameObject>(gameObject);

            Dictionary<int, GameObject> childChildList;

            // ページ
            _pagePanel = childList[(int)Parts.kPageParent].GetComponent<UIPanel>();
            childChildList = TREE.GetChildList<GameObject>(_pagePanel.gameObject);

            // 各ページルート順でテクスチャを取得してリストに格納
            {
                // Pages are indexed in the dictionary's enumeration order, and that index also
                // selects the texture path numbers.
                var pageEnumerator = (IDictionaryEnumerator)childChildList.GetEnumerator();

                GameObject rootObject;

                // 親要素でループ
                while (pageEnumerator.MoveNext())
                {
                    rootObject = (GameObject)pageEnumerator.Value;
                    _pageParentList.Add(rootObject);

                    List<UITexture> textureList = new List<UITexture>();
                    var texturePageChildList = TREE.GetChildList<UITexture>(rootObject);
                    var page_enumerator = (IDictionaryEnumerator)texturePageChildList.GetEnumerator();
                    UITexture uiTexture;

                    // 子要素でループ
                    while (page_enumerator.MoveNext())
                    {
                        uiTexture = (UITexture)page_enumerator.Value;
                        textureList.Add(uiTexture);
                    }
                        
                    _pageTextureList.Add(textureList);
                }
            }

            // 各ボタン
            var buttonList = TREE.GetChildList<GameObject>(childList[(int)Parts.kButtonsParent]);
            _leftButton = buttonList[(int)ButtonsParts.kLeftButton].GetComponent<UIButton>();
            EventDelegate.Add(_leftButton.onClick, new EventDelegate.Callback(this.LeftButtonClick));

            _rightButton = buttonList[(int)ButtonsParts.kRightButton].GetComponent<UIButton>();
            EventDelegate.Add(_rightButton.onClick, new EventDelegate.Callback(this.RightButtonClick));

            // The SpeechViewer is looked up only once, here; if none exists at this moment, the
            // skip button later only stops the slideshow.
            var speechViewer = GameObject.FindObjectOfType<SpeechViewer>();
            if (speechViewer != null)
            {
                _skipAction = speechViewer.OnSkipClick;
            }
            _skipButton = buttonList[(int)ButtonsParts.kSkipButton].GetComponent<UIButton>();
            EventDelegate.Add(_skipButton.onClick, new EventDelegate.Callback(this.SkipButtonClick));

            // 最初のページのインデックスを指定しておく
            _currentPageIndex = 0;

            // The skip button stays hidden until all pages have been seen.
            _skipButton.gameObject.SetActive(false);
            _isFinish = false;

            _isInitialize = true;
        }

        IEnumerator TutorialPhaseSequence()
        {
            // Shows page 0 before the first hold.
            SetPageUI();
            SetButtonsUI();

            // 1ページ目の表示時間
            yield return YieldUtil.GetWaitForSeconds(phaseTime);

            while (true)
            {
                // フェードアウト演出
                while (true)
                {
                    // Alpha steps by 0.1 every 0.05 s, so going from fully visible takes about ten
                    // steps, roughly half a second; the fade-in below mirrors it.
                    _pagePanel.alpha -= 0.1f;

                    if (_pagePanel.alpha <= 0.0f)
                        break;
                    yield return YieldUtil.GetWaitForSeconds(0.05f);
                }

                // ページを送って表示をリセット
                _currentPageIndex++;

                // The index wraps to 0 after the last page, so the slideshow repeats, and the skip
                // button appears from this SetButtonsUI on.
                if(_currentPageIndex == _pageParentList.Count)
                {
                    _currentPageIndex = 0;
                    _isFinish = true;
                }

                SetPageUI();
                SetButtonsUI();
                // フェードイン演出
                while (true)
                {
                    _pagePanel.alpha += 0.1f;

                    if (_pagePanel.alpha >= 1.0f)
                        break;
                    yield return YieldUtil.GetWaitForSeconds(0.05f);
                }

                // ページの表示時間
                yield return YieldUtil.GetWaitForSeconds(phaseTime);
            }
        }

        // ページ表示に関しての処理
        private void SetPageUI()
        {
            // Page
            for (int i = 0; i < _pageParentList.Count; i++)
            {
                _pageParentList[i].SetActive(i == _currentPageIndex);
            }

            // Texture
            var textureList = _pageTextureList[_currentPageIndex];
            // Textures are reloaded every time a page is shown.
            var texturePath = TUTORIAL_TEXTURE_PATH_PREFIX + _currentPageIndex + "_";
            for (int i = 0; i < textureList.Count; i++)
            {
                textureList[i].mainTexture = QUADABEX.ResourceLoader.LoadResource<Texture>(texturePath + i, true);
            }
        }

        // ボタンに関しての処理
        private void SetButtonsUI()
        {
            // The left and right buttons are hidden on every refresh, so pages advance only
            // through the timed loop.
            _leftButton.gameObject.SetActive(false);
            _rightButton.gameObject.SetActive(false);
            _skipButton.gameObject.SetActive(_isFinish);
        }

        // 左ボタンを押したら前のページ
        private void LeftButtonClick()
        {
            if (_currentPageIndex <= 0)
                return;

            // Only the index changes here; the visible page follows it at the sequence's next
            // SetPageUI call.
            _currentPageIndex--;
        }

        // 右ボタンを押したら次のページ
        private void RightButtonClick()
        {
            if (_currentPageIndex >= _pageTextureList.Count + 1)
                return;

            _currentPageIndex++;
        }

        // スキップボタンを押したらチュートリアルをスキップする
        // 各チュートリアルのスキップを呼び出す
        private void SkipButtonClick()
        {
            // Stops TutorialPhaseSequence, leaving the current page as it is, before handing the
            // skip to the speech viewer.
            StopAllCoroutines();

            if(_skipAction != null)
            {
                _skipAction();
            }
        }
    }
}
