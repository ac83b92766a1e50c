/*
 * Queues title and message pairs and shows them one at a time. SetMessage enqueues a pair and
 * calls ShowNextMessage, which passes the head of the queue to the banner with MessageEnd as its
 * callback; MessageEnd clears the busy flag and pulls the next pair. Server notices first wait in
 * a coroutine for their start time, then are queued the same way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Notices shown one after another in the banner at the top (TopNotificationPrefab, from
    /// PREFAB_PATH). A server notice is shown its show count times while its time range lasts,
    /// once per sequence number. Each notice also goes to the log. It stays across scene loads.
    /// </summary>
    public class TopNotification : MonoSingleton<TopNotification>
    {
        private const string PREFAB_PATH = "UIPrefab/TopNotification";

        private Queue<KeyValuePair<string, string>> _messageQueue = new Queue<KeyValuePair<string, string>>();
        /// <summary>
        /// Sequences stay here for the object's life, even for notices dropped as expired, so a
        /// resent sequence is never shown again.
        /// </summary>
        private HashSet<ulong> _noticeSequenceList = new HashSet<ulong>();
        private TopNotificationPrefab _notificationPrefab = null;
        private bool _isShowing = false;

        protected override void OnInitialize()
        {
            DontDestroyOnLoad(gameObject);

            GameObject prefabObject = ResourceLoader.CreatePrefab(PREFAB_PATH, transform);
            if (prefabObject != null)
            {
                _notificationPrefab = prefabObject.GetComponent<TopNotificationPrefab>();
            }
        }

        public void SetMessage(string title, string message)
        {
            _messageQueue.Enqueue(new KeyValuePair<string, string>(title, message));
            ShowNextMessage();
        }

        /// <summary>
        /// Times are unix times in milliseconds, read against the lobby server's clock.
        /// </summary>
        public void SetMessage(ulong sequence, long startTime, long endTime, int showCount, string title, string message)
        {
            // HashSet.Add returns false for a sequence already seen, and this check runs before
            // any time test.
            if (_noticeSequenceList.Add(sequence) == false)
            {
                return;
            }

            StartCoroutine(WaitNoticeTime(Util.ConvertUnixTimeToDateTime(startTime), Util.ConvertUnixTimeToDateTime(endTime), showCount, title, message));
        }

        private IEnumerator WaitNoticeTime(DateTime startTime, DateTime endTime, int showCount, string title, string message)
        {
            // Polls once a second, so a notice can start up to about a second after its start
            // time.
            while (GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, startTime) == false)
            {
                yield return YieldUtil.GetWaitForSeconds(1f);
            }

            // A notice that arrives after its end time is dropped without being shown or logged.
            if (GSingleton<ServerTimeManager>.instance.IsTimeOver(ServerType.kLobby, endTime))
            {
                yield break;
            }

            // Each copy is queued on its own, so a showCount of 3 shows the notice three times in
            // a row; zero or less queues nothing.
            for (int i = 0; i < showCount; i++)
            {
                SetMessage(title, message);
            }
        }

        private void ShowNextMessage()
        {
            if (_isShowing || _messageQueue.Count == 0)
            {
                return;
            }

            KeyValuePair<string, string> titleMessage = _messageQueue.Dequeue();
            QUADABEX.Debug.Log("[TopNotification] " + titleMessage.Key + ": " + titleMessage.Value);
            // With no banner the pair is only logged, and the recursion drains the whole queue
            // this way, one call level per pair.
            if (_notificationPrefab == null)
            {
                ShowNextMessage();
                return;
            }

            // Set before SetData so that a SetMessage arriving while the banner is up only queues
            // its pair.
            _isShowing = true;
            _notificationPrefab.SetData(titleMessage.Key, titleMessage.Value, MessageEnd);
        }

        private void MessageEnd()
        {
            _isShowing = false;
            ShowNextMessage();
        }
    }
}
