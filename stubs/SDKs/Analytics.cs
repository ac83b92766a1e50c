// Stand-in for Unity Analytics (UnityEngine.Analytics): custom events are recorded in a list and sent nowhere.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        private static readonly List<KeyValuePair<string, Dictionary<string, object>>> _recordedEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();

        /// <summary>
        /// Every custom event so far: its name and a copy of its data, oldest first.
        /// </summary>
        public static IReadOnlyList<KeyValuePair<string, Dictionary<string, object>>> recordedEvents
        {
            get { return _recordedEvents; }
        }

        /// <summary>
        /// The data is copied, since callers reuse and clear their dictionary.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            _recordedEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
        }
    }
}
