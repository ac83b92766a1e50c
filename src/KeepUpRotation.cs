/*
 * Resets world rotation every frame to its Awake value, cancelling parent rotation.
 */
using UnityEngine;

public class KeepUpRotation : MonoBehaviour
{
	private Quaternion _originQuaternion;

	void Awake()
	{
		_originQuaternion = transform.rotation;
	}

	void Update()
	{
		transform.rotation = _originQuaternion;
	}

}
