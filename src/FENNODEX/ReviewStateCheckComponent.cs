/*
 * Decides whether the running build is the one under store review. It downloads a text file from
 * the configured file server and compares its content with Application.version. CheckReviewState
 * refuses to start while a check is running or when no callback is given. It reports false at once
 * in debug builds and on any OS other than iOS and Android. The download coroutine reports true
 * only when the versions compare equal. If the request fails, it shows a popup whose button quits
 * the application, and the callback is not invoked.
 */
using QUADABEX;
using System.Collections;
using UnityEngine;
namespace FENNODEX
{
    public class ReviewStateCheckComponent : MonoBehaviour
    {
        private const string REVIEW_STATE_PATH = "review.txt";
        private const string HASH_POSTFIX = "?hash=";

        private bool _isCheckingReviewState = false;

        public void CheckReviewState(System.Action<bool> checkEndAction)
        {
            if (_isCheckingReviewState)
            {
                QUADABEX.Debug.LogError("[ReviewStateCheckManager] CheckReviewState, Already checking review state.");
                return;
            }

            if (checkEndAction == null)
            {
                QUADABEX.Debug.LogError("[ReviewStateCheckManager] CheckReviewState, checkEndAction is null.");
                return;
            }

            if(GSingleton<PJConfigHandler>.instance.IsDebug())
            {
                checkEndAction.Invoke(false);
                return;
            }
            
            OSType currencOSType = PlatformInfoManager.GetCurrentOSType();
            switch (currencOSType)
            {
                case OSType.IOS:
                    QUADABEX.Debug.Log("[ReviewStateCheckManager] CheckReviewState, Check OSType.IOS.");
                    break;
                case OSType.Android:
                    QUADABEX.Debug.Log("[ReviewStateCheckManager] CheckReviewState, Check OSType.Android.");
                    break;
                default:
                    QUADABEX.Debug.LogWarning("[ReviewStateCheckManager] CheckReviewState, Not supported check reviwe state OSType." + currencOSType);
                    checkEndAction.Invoke(false);
                    return;
            }

            // Starting by method name runs DownloadReviewStateData up to its first yield straight
            // away, so the busy flag is already set when this call returns.
            StartCoroutine("DownloadReviewStateData", checkEndAction);
        }

        IEnumerator DownloadReviewStateData(System.Action<bool> checkEndAction)
        {
            _isCheckingReviewState = true;

            System.DateTime utcTime = System.DateTime.UtcNow;
            // The hash is built from the current UTC time down to the millisecond and appended as
            // a query parameter, so the URL changes from one request to the next.
            Hash128 downloadHash = new Hash128((uint)utcTime.Hour, (uint)utcTime.Minute, (uint)utcTime.Second, (uint)utcTime.Millisecond);
            string downloadHashPostfix = HASH_POSTFIX + downloadHash;

            WWW reviewStateFile = new WWW(GSingleton<PJConfigHandler>.instance.fileServerURL + REVIEW_STATE_PATH + downloadHashPostfix);

            yield return reviewStateFile;

            if (!string.IsNullOrEmpty(reviewStateFile.error))
            {
                GSingleton<GlobalMessagePopup>.instance.OpenPopup(QUADABEX.GlobalMessagePopup.PopupType.Yes, QUADABEX.TableUIString.GetUIString(405),
                    QUADABEX.TableUIString.GetUIString(736), QUADABEX.TableUIString.GetUIString(311), Application.Quit, string.Empty, null);
                QUADABEX.Debug.LogErrorWithAdditionalData("[ReviewStateCheckManager] DownloadReviewStateData, www has error. error= ", reviewStateFile.error);

                yield break;
            }

            string reviewVersion = reviewStateFile.text;

            // A CompareVersion result of 0 counts as a match and makes isReview true; any other
            // result makes it false.
            bool isReview = FENNODEXUtil.CompareVersion(Application.version, reviewVersion) == 0;

            checkEndAction.Invoke(isReview);

            _isCheckingReviewState = false;
        }
    }
}
