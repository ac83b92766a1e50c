/*
 * Switches every Animator under the object, its own included, on or off together; both public
 * calls share one loop and differ only in the flag.
 */
using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Starts and stops all the Animators under its object together.
    /// </summary>
    public class AnimationController : MonoBehaviour
    {
        public void StartAnimation()
        {
            SetAnimatorEnabled(true);
        }

        public void StopAnimation()
        {
            SetAnimatorEnabled(false);
        }

        private void SetAnimatorEnabled(bool isEnabled)
        {
            // True also collects Animators on inactive children, so they change too.
            Animator[] animatorList = GetComponentsInChildren<Animator>(true);
            for (int i = 0; i < animatorList.Length; i++)
            {
                animatorList[i].enabled = isEnabled;
            }
        }
    }
}
