/*
 * After _timer seconds from Awake, either destroys a target object or shows one that Awake hid;
 * the target defaults to this component's own GameObject.
 */
using UnityEngine;

public class TimerEndAction : MonoBehaviour
{
    enum EndAction
    {
        kNone,
        kDestoryObject,
        kHideAndDelayActive,
    }

    void Awake()
    {
        if (_targetObject == null)
        {
            _targetObject = gameObject;
        }

        switch (_endAction)
        {
            case EndAction.kHideAndDelayActive:
                // Hiding this component's own GameObject is refused, and returning here skips the
                // Invoke, so nothing further happens.
                if (_targetObject.Equals(this.gameObject))
                {
                    Debug.LogError("[TimerEndAction] Awake, EndAction.kHideAndDelayActive can't apply to this.gameObject.");
                    return;
                }
                else
                {
                    _targetObject.SetActive(false);
                }
                break;
        }

        // With kNone, the scheduled call only logs.
        Invoke("EndActionFunction", _timer);
    }

    void EndActionFunction()
    {
        Debug.Log("[TimerEndAction] EndActionFunction, Action = " + _endAction.ToString());
        switch (_endAction)
        {
            case EndAction.kDestoryObject:
                Destroy(_targetObject);
                break;
            case EndAction.kHideAndDelayActive:
                _targetObject.SetActive(true);
                break;
        }
    }

    [SerializeField]
    private GameObject _targetObject;

    [SerializeField]
    private EndAction _endAction;

    /// <summary>
    /// Delay in seconds between Awake and EndActionFunction.
    /// </summary>
    [SerializeField]
    private float _timer = 1f;
}
