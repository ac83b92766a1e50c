/*
 * Lets a caller play one of an Animation component's clips by its position in the list collected
 * at Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectedAnimationPlay : MonoBehaviour
{
	[SerializeField]
	private UnityEngine.Animation _targetAnimationObject = null;

	private List<AnimationClip> _animationClipList = new List<AnimationClip>();

	private void Start()
	{
		if( _targetAnimationObject == null)
		{
			Debug.LogError("[SelectedAnimationPlay] Start : _targetAnimationObject is NULL");
			return;
		}

		// Enumerating an Animation yields its AnimationStates, and their order defines the indices
		// used by AnimationPlayByIndex.
		IEnumerator enumerator = _targetAnimationObject.GetEnumerator();

		AnimationState anistate = null;
		while(enumerator.MoveNext() == true)
		{
			anistate = enumerator.Current as AnimationState;
			_animationClipList.Add(anistate.clip);
			
			Debug.Log("Animation Clip Name : " + anistate.clip.name);
		}
	}
	public void AnimationPlayByIndex( int index )
	{
		if( _targetAnimationObject == null )
		{
			Debug.LogWarning("[SelectedAnimationPlay] AnimationPlayByIndex : _targetAnimationObject is NULL");
			return;
		}

		// Stopping happens before the index check, so an out-of-range index still halts the
		// current clip. Before Start runs the list is empty and every index is rejected.
		if( _targetAnimationObject.isPlaying == true)
		{
			_targetAnimationObject.Stop();
		}

		if(index < 0 || index >= _animationClipList.Count)
		{
			Debug.LogError("[SelectedAnimationPlay] AnimationPlayByIndex : Wrong Index. Index[" + index.ToString() + "]");
			return;
		}
		
		string clipName = _animationClipList[index].name;
		_targetAnimationObject.Play(clipName);
	}
}
