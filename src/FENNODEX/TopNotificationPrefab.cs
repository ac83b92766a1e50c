/*
 * Plays a one-shot banner animation. SetData stores a title and a message and restarts the
 * Direction coroutine, which pops the banner in, types out the title and opens the message
 * background. It then scrolls the message if it is too wide, collapses everything, and finally
 * calls the caller's end callback. Child references are cached once, by Initialize from Awake, and
 * SetData relies on them. Calling SetData again while a banner is playing cancels the running
 * sequence and starts over with the new texts, so the earlier callback is never called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class TopNotificationPrefab : MonoBehaviour
    {
        /// <summary>
        /// Values are keys into the dictionary that TREE.GetChildList returns for this object, so
        /// they must match the prefab's child layout.
        /// </summary>
        private enum Parts
        {
            kTitleLabel = 1,

            kMessageAreaBackground = 2,

            kMessageScroll = 3,
        }

        /// <summary>
        /// Key of the message label among the scroll view's own children.
        /// </summary>
        private enum MessageScrollParts
        {
            kMessageLabel = 1,
        }

        private string _titleText = string.Empty;
        private string _messageText = string.Empty;

        private UIPanel _parentPanel = null;

        private UILabel _titleLabel = null;

        private Transform _messageAreaBackground = null;

        private UIScrollView _messageScrollView = null;
        private UILabel _messageLabel = null;

        /// <summary>
        /// Set at the end of Initialize so the child lookups run only once.
        /// </summary>
        private bool _isInitialize = false;

        // 演出時間
        [SerializeField]
        private float _firstDisplayTime = 2.0f;

        // 表示時間
        [SerializeField]
        private float _lastDisplayTime = 1.2f;

        // タイトルの1文字目の表示時間
        private const float TITLE_ONE_TEXT_DIRECTION_TIME = 0.1f;
        // タイトルが最大値に達した時間
        private const float TITLE_MAX_DIRECTION_TIME = 0.1f;
        // メッセージが動く時間（1pxあたり）
        private const float MESSAGE_TIME = 0.03f;

        private void Awake()
        {
            Initialize();
        }

        private void Initialize()
        {
            if (_isInitialize)
            {
                return;
            }

            var childList = TREE.GetChildList<GameObject>(gameObject);

            // Panel on this object itself; Direction sets its alpha directly at the start and
            // before the closing fade.
            _parentPanel = gameObject.GetComponent<UIPanel>();

            _titleLabel = childList[(int)Parts.kTitleLabel].GetComponent<UILabel>();

            _messageAreaBackground = childList[(int)Parts.kMessageAreaBackground].transform;

            _messageScrollView = childList[(int)Parts.kMessageScroll].GetComponent<UIScrollView>();
            var messageScrollViewChildren = TREE.GetChildList<GameObject>(_messageScrollView.gameObject);

            _messageLabel = messageScrollViewChildren[(int)MessageScrollParts.kMessageLabel].GetComponent<UILabel>();

            _isInitialize = true;
        }

        public void SetData(string titleText, string messageText, System.Action noticeEndAction)
        {
            _titleText = titleText;
            _messageText = messageText;

            // Both calls use the string overload, which lets StopCoroutine cancel a sequence
            // started here; a sequence cancelled this way never reaches noticeEndAction.
            StopCoroutine("Direction");
            StartCoroutine("Direction", noticeEndAction);
        }

        // 演出コルーチン
        private IEnumerator Direction(System.Action noticeEndAction)
        {
            // メッセージのパネルサイズ情報を取得
            var panelSize = _messageScrollView.panel.GetViewSize();

            // Resets to the hidden start state so that a restarted sequence does not begin from
            // the previous banner's leftovers.
            _titleLabel.text = string.Empty;
            _messageLabel.text = _messageText;
            _messageAreaBackground.gameObject.SetActive(false);
            _messageScrollView.gameObject.SetActive(false);
            _parentPanel.alpha = 0.0f;

            // Fades the panel in over 0.3 s while the 0.35 s pop-in scale runs; the wait below
            // matches the scale tween.
            TweenAlpha.Begin(gameObject, 0.3f, 1.0f, 0.0f);

            transform.localScale = Vector3.zero;

            iTween.ScaleTo(
                gameObject,
                iTween.Hash(
                    "scale", Vector3.one,
                    "islocal", true,
                    "time", 0.35f,
                    "easetype", iTween.EaseType.easeOutBack
                )
            );

            yield return QUADABEX.YieldUtil.GetWaitForSeconds(0.35f);

            // タイトル表示の演出時間
            var titleDirectionTime = Mathf.Min(TITLE_ONE_TEXT_DIRECTION_TIME * _titleText.Length, TITLE_MAX_DIRECTION_TIME);
            // Both constants are 0.1, so any non-empty title finishes typing in about 0.1 s, which
            // is about six frames at 60 fps.
            var titleTimer = 0.0f;
            var currentDisplayLength = 0;

            // タイトル名の動きを演出
            while (titleTimer < 1.0f)
            {
                // Mathf.Lerp clamps its factor to 1, so the pass in which titleTimer reaches 1
                // sets the full title before the loop ends; the int cast truncates, so each
                // character appears only once its whole share of the time has passed.
                titleTimer += Time.deltaTime / titleDirectionTime;

                // 経過割合から表示文字数を算出
                var displayTitleLength = (int)Mathf.Lerp(0.0f, (float)_titleText.Length, titleTimer);

                // 値が同じだった場合は次のフレームで呼び出し
                if (currentDisplayLength == displayTitleLength)
                {
                    // The label text is reassigned only when the visible character count changes.
                    yield return null;
                }
                else
                {
                    currentDisplayLength = displayTitleLength;

                    _titleLabel.text = _titleText.Substring(0, currentDisplayLength);

                    yield return null;
                }
            }

            // The background opens in two 0.5 s stages: first it widens as a strip 0.1 high, then,
            // after a delay equal to the first stage, it grows to full height.
            var messageAreaAppearDirectionTime = 0.5f;

            // メッセージ欄の出現演出
            _messageAreaBackground.localScale = new Vector3(0.0f, 0.1f, 0.0f);
            _messageAreaBackground.gameObject.SetActive(true);
            iTween.ScaleTo(
                _messageAreaBackground.gameObject,
                iTween.Hash(
                    "scale", new Vector3(1.0f, 0.1f, 0.0f),
                    "islocal", true,
                    "time", messageAreaAppearDirectionTime,
                    "easetype", iTween.EaseType.easeOutBack
                )
            );

            iTween.ScaleTo(
                _messageAreaBackground.gameObject,
                iTween.Hash(
                    "scale", Vector3.one,
                    "islocal", true,
                    "time", messageAreaAppearDirectionTime,
                    "delay", messageAreaAppearDirectionTime,
                    "easetype", iTween.EaseType.easeOutBack
                )
            );

            // Waits for both stages (2 × 0.5 s) before showing the message.
            yield return new WaitForSeconds(messageAreaAppearDirectionTime * 2.0f);

            // Recentres the label before the scroll view is shown, so a previous scroll offset
            // does not carry over; panelSize was read at the start of Direction.
            _messageLabel.transform.localPosition = Vector3.zero;
            _messageScrollView.gameObject.SetActive(true);

            // テキストのはみ出している距離
            var deltaSize = _messageLabel.printedSize.x - panelSize.x;

            // はみ出している場合はスクロール演出
            if (deltaSize > 0)
            {
                // メッセージが移動する距離
                var movePosition = deltaSize * 0.5f;

                // 一度右にテキストを移動させておく
                _messageLabel.transform.localPosition = Vector3.right * movePosition;
                // Example: a label printed 500 px wide in a 300 px view gives deltaSize 200 and
                // movePosition 100. The text starts at x = +100, holds for _firstDisplayTime, then
                // slides linearly to x = -100 in 100 × 0.03 = 3 s, bringing both overflowing ends
                // into view.
                yield return new WaitForSeconds(_firstDisplayTime);

                // スクロールアイテムの移動時間
                var durationTime = movePosition * MESSAGE_TIME;

                // テキストを左へ移動させてはみ出し領域を表示
                iTween.MoveTo(
                    _messageLabel.gameObject,
                    iTween.Hash(
                        "position", Vector3.left * movePosition,
                        "islocal", true,
                        "time", durationTime,
                        "easeType", iTween.EaseType.linear
                    )
                );

                // Waits out the whole tween, so the final hold starts only after the text has
                // stopped.
                yield return new WaitForSeconds(durationTime);
            }
            else
            {
                // Text that fits gets the same first hold, with no movement.
                yield return new WaitForSeconds(_firstDisplayTime);
            }

            // 最後の表示時間
            yield return new WaitForSeconds(_lastDisplayTime);

            // Hides the message first, so the text is not visible while the background collapses.
            _messageScrollView.gameObject.SetActive(false);

            // 終了時の演出
            var messageAreaDisappearDirectionTime = 0.25f;

            // The close reverses the open: the background flattens to a strip 0.1 high, then
            // shrinks to nothing, 0.25 s per stage.
            _messageAreaBackground.localScale = Vector3.one;
            iTween.ScaleTo(
                _messageAreaBackground.gameObject,
                iTween.Hash(
                    "scale", new Vector3(1.0f, 0.1f, 0.0f),
                    "islocal", true,
                    "time", messageAreaDisappearDirectionTime,
                    "easetype", iTween.EaseType.easeInBack
                )
            );
            iTween.ScaleTo(
                _messageAreaBackground.gameObject,
                iTween.Hash(
                    "scale", Vector3.zero,
                    "islocal", true,
                    "time", messageAreaDisappearDirectionTime,
                    "delay", messageAreaDisappearDirectionTime,
                    "easetype", iTween.EaseType.easeInBack
                )
            );

            yield return new WaitForSeconds(messageAreaDisappearDirectionTime * 2.0f);

            _messageAreaBackground.gameObject.SetActive(false);

            iTween.ScaleTo(
                gameObject,
                iTween.Hash(
                    "scale", new Vector3(1.0f, 0.1f, 0.0f),
                    "islocal", true,
                    "time", messageAreaAppearDirectionTime,
                    "easetype", iTween.EaseType.easeInBack
                )
            );

            _parentPanel.alpha = 1.0f;
            TweenAlpha.Begin(gameObject, 0.2f, 0.0f, 0.0f);

            // Snaps the scale back to 1 before the final 0.2 s shrink to zero, which runs
            // alongside the 0.2 s fade-out.
            transform.localScale = Vector3.one;
            iTween.ScaleTo(
                gameObject,
                iTween.Hash(
                    "scale", Vector3.zero,
                    "islocal", true,
                    "time", 0.2f,
                    "easetype", iTween.EaseType.easeInBack
                )
            );

            yield return new WaitForSeconds(0.2f);

            // The callback fires only after the closing wait, once the banner has shrunk away;
            // null is allowed.
            if (noticeEndAction != null)
            {
                noticeEndAction();
            }
        }
    }
}
