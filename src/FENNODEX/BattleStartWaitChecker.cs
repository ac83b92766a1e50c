/*
 * Shows a waiting counter while the battle manager's play state is WAIT and destroys itself once
 * the state changes. OpenChecker sets up the label on first use, then starts the polling coroutine
 * by its string name.
 */
using QUADABEX;

using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace FENNODEX
{
    /// <summary>
    /// Battle Start
    /// </summary>
    public class BattleStartWaitChecker : MonoBehaviour
    {
        private enum Parts
        {
            WaitTimeLabel = 1,
        }

        private UILabel _waitTime;

        private bool _isInitialize = false;

        public void OpenChecker()
        {
            if (!_isInitialize)
                this.Initialize();

            StartCoroutine("StartWaitCheck");
        }

        private void Initialize()
        {
            Dictionary<int, GameObject> _parts = TREE.GetChildList<GameObject>(gameObject);

            this._waitTime = _parts[(int)Parts.WaitTimeLabel].GetComponent<UILabel>();

			this._isInitialize = true;
        }

		private IEnumerator StartWaitCheck()
		{
			float checkTime = 0.1f;
			float waitTime = 0f;
            UnityEngine.WaitForSeconds wait = QUADABEX.YieldUtil.GetWaitForSeconds(checkTime);

			// Elapsed time is counted as 0.1 per pass of the loop rather than measured, and it is
			// shown truncated to whole seconds (1.5 shows 1). If the state is not WAIT at start,
			// the label is never written and the object is destroyed at once.
			while (QUADABEX.MonoSingleton<BattleController>.instance.battleManager.playState == PlayState.WAIT)
			{
				waitTime += checkTime;
                this._waitTime.text = string.Format(TableUIString.GetUIString(487), (int)waitTime);
				yield return wait;
			}

            Destroy(gameObject);
		}

    }
}
