using QUADABEX;
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// The camera that draws units shown inside popups; popups switch it on while they show
    /// units.
    /// </summary>
    public class EventCamera : MonoSingleton<EventCamera>
    {
        public void SetActive(bool isActive)
        {
            Camera eventCamera = GetComponent<Camera>();
            if (eventCamera != null)
            {
                eventCamera.enabled = isActive;
            }
        }
    }
}
