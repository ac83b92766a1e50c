using System.Collections.Generic;
using UnityEngine;

namespace QUADABEX
{
    /// <summary>
    /// Shares one WaitForSeconds a duration between coroutines.
    /// </summary>
    public static class YieldUtil
    {
        private static Dictionary<float, WaitForSeconds> _waitForSecondsList = new Dictionary<float, WaitForSeconds>();

        public static WaitForSeconds GetWaitForSeconds(float seconds)
        {
            WaitForSeconds wait;
            // Keys are exact floats, so durations that print alike but differ in the last bit get
            // separate entries; the cache is never cleared.
            if (_waitForSecondsList.TryGetValue(seconds, out wait) == false)
            {
                wait = new WaitForSeconds(seconds);
                _waitForSecondsList.Add(seconds, wait);
            }

            return wait;
        }
    }
}
