/*
 * Flashes an allied alert object for a fixed 0.7 s. Awake binds the alert child and hides it.
 * EnableAlert does nothing in replay mode or for non-ally calls, and it starts a flash only when
 * none is running, so calls made during a flash are dropped.
 */
using QUADABEX;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FENNODEX
{
    public class InGameUIDirectionController : MonoSingleton<InGameUIDirectionController>
    {
        private bool _isInitialize;

        private Dictionary<int, GameObject> _parts;
        private GameObject _alliesAlert;

        /// <summary>
        /// 연출이 재생해야 할 쿨타임 타임
        /// </summary>
        private float _directionCoolTime;

        /// <summary>
        /// True only while AliiesAlertDirection is running, which blocks overlapping flashes.
        /// </summary>
        private bool _isDirectionPlay;

        private enum Parts
        {
            AllertParent = 1
        };

        private enum AlertParts
        {
            AlliesAlert = 1
        }

        private void Initialize()
        {
            _parts = TREE.GetChildList(gameObject);

            // The alert parent is forced active, so the child alone controls whether the alert is
            // visible.
            _parts[(int)Parts.AllertParent].SetActive(true);

            _alliesAlert = TREE.GetChildList(_parts[(int)Parts.AllertParent])[(int)AlertParts.AlliesAlert];
            _directionCoolTime = 0.7f;

            _alliesAlert.SetActive(false);
            _isDirectionPlay = false;

            _isInitialize = true;
        }

        private void Awake()
        {
            Initialize();
        }

        public void EnableAlert(bool isAlly)
        {
            if(GSingleton<StorageBattle>.instance.playMode == PlayMode.REPLAY)
            {
                return;
            }

            // Handles a call that arrives before Awake has run.
            if(_isInitialize == false)
            {
                Initialize();
            }

            if(isAlly == true)
            {
                if(_isDirectionPlay == false)
                {
                    // Started by string name, and nothing in this class stops it early.
                    StartCoroutine("AliiesAlertDirection");
                }
            }
        }

        IEnumerator AliiesAlertDirection()
        {
            _isDirectionPlay = true;

            _alliesAlert.SetActive(true);

            yield return YieldUtil.GetWaitForSeconds(_directionCoolTime);

            _isDirectionPlay = false;

            _alliesAlert.SetActive(false);
        }
    }
}
