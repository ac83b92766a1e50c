using System.Collections;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// A short message over the screen: after a delay it shows for a time, then hides. A new
    /// message replaces the one showing. Its look comes from the prefab at PREFAB_PATH; each
    /// message also goes to the log. It stays across scene loads.
    /// </summary>
    public class ToastMessage : MonoSingleton<ToastMessage>
    {
        private const string PREFAB_PATH = "UIPrefab/ToastMessage";

        private GameObject _messageObject = null;
        private UILabel _messageLabel = null;

        protected override void OnInitialize()
        {
            DontDestroyOnLoad(gameObject);

            _messageObject = ResourceLoader.CreatePrefab(PREFAB_PATH, transform);
            if (_messageObject != null)
            {
                _messageLabel = _messageObject.GetComponentInChildren<UILabel>(true);
                _messageObject.SetActive(false);
            }
        }

        public void SetMessage(string message, float durationTime, float delayTime = 0f)
        {
            StopAllCoroutines();
            StartCoroutine(ShowMessage(message, durationTime, delayTime));
        }

        private IEnumerator ShowMessage(string message, float durationTime, float delayTime)
        {
            if (_messageObject != null)
            {
                _messageObject.SetActive(false);
            }

            if (delayTime > 0f)
            {
                yield return YieldUtil.GetWaitForSeconds(delayTime);
            }

            QUADABEX.Debug.Log("[ToastMessage] " + message);
            if (_messageObject == null)
            {
                yield break;
            }

            if (_messageLabel != null)
            {
                _messageLabel.text = message;
            }

            _messageObject.SetActive(true);
            yield return YieldUtil.GetWaitForSeconds(durationTime);
            _messageObject.SetActive(false);
        }
    }
}
