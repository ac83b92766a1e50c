/*
 * Opens a message box as a prefab under the scene's UIRoot and logs each message. The plain box
 * uses MessagePopup, while the description and timer forms use MessagePopupWithDescription.
 * CreatePopup loads the prefab and checks that the expected component is on it, and the callers
 * fill in the data only when it returns a popup. The timer form also runs a once-a-second check on
 * the popup itself, which closes the box and then calls timeOverAction.
 */
using System;
using System.Collections;
using FENNODEX;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Opens the message box over every screen: a MessagePopup (MessagePopupWithDescription when
    /// there is a description or an end time) made from its prefab under the scene's UIRoot. Its
    /// buttons run their action and close it. Each message also goes to the log.
    /// </summary>
    public class GlobalMessagePopup : GSingleton<GlobalMessagePopup>
    {
        public enum PopupType
        {
            Yes,
            YesNo,
        }

        private const string MESSAGE_POPUP_PATH = "UIPrefab/MessagePopup";
        private const string MESSAGE_POPUP_WITH_DESCRIPTION_PATH = "UIPrefab/MessagePopupWithDescription";
        /// <summary>
        /// Year-month-day with 24-hour hours and minutes, the text the timer box shows as its
        /// description.
        /// </summary>
        private const string END_TIME_FORMAT = "yyyy-MM-dd HH:mm";

        public void OpenPopup(PopupType popupType, string title, string message, string okText = "", Action okAction = null, string cancelText = "", Action cancelAction = null)
        {
            Debug.Log("[GlobalMessagePopup] " + title + ": " + message);

            MessagePopup messagePopup = CreatePopup<MessagePopup>(MESSAGE_POPUP_PATH);
            if (messagePopup != null)
            {
                messagePopup.SetData(popupType, title, message, okText, okAction, cancelText, cancelAction);
            }
        }

        public void OpenDescriptionPopup(PopupType popupType, string title, string message, string description, string okText = "", Action okAction = null, string cancelText = "", Action cancelAction = null)
        {
            Debug.Log("[GlobalMessagePopup] " + title + ": " + message + " " + description);

            MessagePopupWithDescription messagePopup = CreatePopup<MessagePopupWithDescription>(MESSAGE_POPUP_WITH_DESCRIPTION_PATH);
            if (messagePopup != null)
            {
                messagePopup.SetData(popupType, title, message, description, okText, okAction, cancelText, cancelAction);
            }
        }

        /// <summary>
        /// The description shows endTime (UTC, in local time); when it is reached the box closes
        /// and timeOverAction runs.
        /// </summary>
        public void OpenTimerPopup(PopupType popupType, string title, string message, DateTime endTime, Action timeOverAction, string okText, Action okAction, string cancelText, Action cancelAction)
        {
            // The "u" format writes the universal sortable form, so the log shows endTime without
            // local conversion.
            Debug.Log("[GlobalMessagePopup] " + title + ": " + message + " until " + endTime.ToString("u"));

            MessagePopupWithDescription messagePopup = CreatePopup<MessagePopupWithDescription>(MESSAGE_POPUP_WITH_DESCRIPTION_PATH);
            if (messagePopup != null)
            {
                // ToLocalTime treats a time of unspecified kind as UTC, so endTime should be UTC
                // or unspecified for the shown time to be right.
                messagePopup.SetData(popupType, title, message, endTime.ToLocalTime().ToString(END_TIME_FORMAT), okText, okAction, cancelText, cancelAction);
                // The wait runs on the popup's own component, so it ends with the popup object,
                // and timeOverAction then never runs.
                messagePopup.StartCoroutine(WaitEndTime(messagePopup, endTime, timeOverAction));
            }
        }

        private T CreatePopup<T>(string prefabPath) where T : MessagePopup
        {
            UIRoot uiRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();
            // Without a UIRoot in the scene, the parent passed is null.
            GameObject popupObject = ResourceLoader.CreatePrefab(prefabPath, uiRoot != null ? uiRoot.transform : null);
            T messagePopup = popupObject != null ? popupObject.GetComponent<T>() : null;
            if (messagePopup == null)
            {
                Debug.LogErrorWithAdditionalData("[GlobalMessagePopup] CreatePopup, no message popup in the prefab. path= ", prefabPath);
                // A prefab that loaded without the expected component is destroyed so no dead box
                // stays on screen; the null return makes the callers skip SetData.
                if (popupObject != null)
                {
                    UnityEngine.Object.Destroy(popupObject);
                }
            }

            return messagePopup;
        }

        private IEnumerator WaitEndTime(MessagePopup messagePopup, DateTime endTime, Action timeOverAction)
        {
            // Checked first at once, then every second, so an endTime already past closes the box
            // right away, and later ones may close up to a second late.
            while (Util.IsTimeOver(endTime) == false)
            {
                yield return YieldUtil.GetWaitForSeconds(1f);
            }

            // Closes the box before the action runs, so the action can open a new box without this
            // one still on top.
            messagePopup.ClosePopup();
            if (timeOverAction != null)
            {
                timeOverAction();
            }
        }
    }
}
