namespace FENNODEX
{
    /// <summary>
    /// Builds NGUI event delegates that call a method by name with fixed arguments.
    /// </summary>
    public static class UI
    {
        public static EventDelegate MakeEventDelegate(UnityEngine.MonoBehaviour target, string methodName, params object[] parameters)
        {
            EventDelegate eventDelegate = new EventDelegate(target, methodName);
            for (int i = 0; i < parameters.Length; i++)
            {
                eventDelegate.parameters[i].value = parameters[i];
            }

            return eventDelegate;
        }
    }
}
