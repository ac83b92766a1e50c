/*
 * Wraps the engine's logger in static methods and separately gathers text for a saved log. The
 * LogErrorOnLocal overloads log exactly as LogError does. The saved text grows in memory until
 * ClearLogSave, and ExportSaveLog does not clear it, so a second export writes everything again.
 */
using System.IO;
using System.Text;

namespace QUADABEX
{
    /// <summary>
    /// The game's log: writes through the engine's log and keeps the lines given to LogSave, which
    /// ExportSaveLog writes to a file under the persistent data path.
    /// </summary>
    public class Debug
    {
        private static StringBuilder _saveLog = new StringBuilder();

        public static void Log(object message)
        {
            UnityEngine.Debug.Log(message);
        }

        public static void LogWarning(object message)
        {
            UnityEngine.Debug.LogWarning(message);
        }

        public static void LogError(object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public static void LogError(object message, UnityEngine.Object context)
        {
            UnityEngine.Debug.LogError(message, context);
        }

        public static void LogErrorOnLocal(object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public static void LogErrorOnLocal(object message, UnityEngine.Object context)
        {
            UnityEngine.Debug.LogError(message, context);
        }

        /// <summary>
        /// The data is appended by string concatenation, so null adds nothing and any other object
        /// adds its ToString text.
        /// </summary>
        public static void LogErrorWithAdditionalData(string message, object additionalData)
        {
            UnityEngine.Debug.LogError(message + additionalData);
        }

        #region Save Log
        public static void LogSave(string message)
        {
            _saveLog.AppendLine(message);
        }

        public static void ClearLogSave()
        {
            _saveLog.Clear();
        }

        public static void ExportSaveLog(string title)
        {
            // The file is named title plus .txt and overwrites any file of that name, so title
            // must be a valid file name.
            File.WriteAllText(Path.Combine(UnityEngine.Application.persistentDataPath, title + ".txt"), _saveLog.ToString());
        }
        #endregion
    }
}
