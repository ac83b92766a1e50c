/*
 * Shakes the scene's main camera when a unit changes state. Awake runs Initialize, which finds the
 * CameraShaker once and keeps it in a static field shared by every CameraDirector. Initialize also
 * installs CheckStateToCameraDirection as the cameraDirectorAction of the
 * FennodexSummonControllerBase on the same GameObject. When that action fires with a state, each
 * entry in cameraShakeDataList whose triggerState matches starts its own coroutine. That coroutine
 * waits startDelayTime seconds and then calls Shake with the entry's intensity and duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace FENNODEX
{
    [System.Serializable]
    public class CameraShakeData
    {
        public UnitState triggerState;
        public float startDelayTime;
        public float durationTime = 1.0f;
        public float intensity = 1.0f;
    }

    public class CameraDirector : MonoBehaviour
    {
        private bool _isInitialize = false;
        private static QUADABEX.CameraShaker _mainCameraShaker = null;

        public List<CameraShakeData> cameraShakeDataList;
        void Awake()
        {
            Initialize();
        }

        void Initialize()
        {
            // This guard keeps repeated calls from searching the scene again or reinstalling the
            // action.
            if (_isInitialize)
            {
                return;
            }

            if (_mainCameraShaker == null)
            {
                _mainCameraShaker = FindObjectOfType(typeof(QUADABEX.CameraShaker)) as QUADABEX.CameraShaker;
            }

            // Requires a FennodexSummonControllerBase on the same GameObject; assignment replaces
            // any earlier cameraDirectorAction.
            transform.GetComponent<FennodexSummonControllerBase>().cameraDirectorAction = CheckStateToCameraDirection;

            _isInitialize = true;
        }

        void CheckStateToCameraDirection(UnitState state)
        {
            Initialize();

            // With no shaker in the scene, state changes are ignored.
            if (_mainCameraShaker == null)
            {
                return;
            }

            // Matches do not exclude each other: two entries with the same state start two
            // overlapping shake sequences.
            for (int i = 0; i < cameraShakeDataList.Count; i++)
            {
                if (cameraShakeDataList[i].triggerState == state)
                {
                    StartCoroutine(StartCameraShakeSequence(cameraShakeDataList[i]));
                }
            }
        }

        IEnumerator StartCameraShakeSequence(CameraShakeData data)
        {
            yield return new WaitForSeconds(data.startDelayTime);

            _mainCameraShaker.Shake(data.intensity, data.durationTime);
        }
    }
}
