/*
 * Shows a tutorial pointer made of a background, a button and one finger prefab, anchored to a
 * side of the screen. Initialize caches the children and leaves the object hidden, and must run
 * before SetFinger. SetFinger shows the object, hides every pooled finger, shows the one for the
 * given path (created and cached by GetFinger on first use), anchors and rotates it, fades the
 * background in and scales the finger in from zero. Clicking the button hides the object and then
 * runs the stored action.
 */
namespace FENNODEX
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using QUADABEX;

	public class TutorialFinger : MonoBehaviour 
	{
		private enum Parts
		{
			kRootObject = 0,
		}
		
		private enum RootParts
		{
			kBackground = 0,
			kButton = 1,
			kFingerParent = 2,
		}
		
		/// <summary>
		/// Finger prefabs keyed by resource path; each path is created once under
		/// _fingerPrefabParent and reused.
		/// </summary>
		private Dictionary<string, GameObject> _fingerPoolDictionary = new Dictionary<string, GameObject>();
		
		private UIAnchor _uiAnchor = null;
		
		private GameObject _rootObject = null;
		private UITexture _fingerBackground = null;
		private UIButton _fingerButton = null;
		private Transform _fingerPrefabParent = null;
		
		/// <summary>
		/// Alpha and scale read from the prefab in Initialize, used as the targets of every
		/// SetFinger tween.
		/// </summary>
		private float _fingerOriginAlpha = 1f;
		private Vector3 _fingerPrefabeParentOriginScale = Vector3.one;
		
		private Action _fingerButtonClickAction = null;
		
		private bool _isInitialize = false;
		
		public void Initialize()
		{
			if ( _isInitialize == true )
			{
				return;
			}
			
			_uiAnchor = gameObject.GetComponent<UIAnchor>();
			
			
			Dictionary<int, GameObject> childDictionary = TREE.GetChildList<GameObject>( gameObject );
			_rootObject = childDictionary[(int)Parts.kRootObject];
			
			Dictionary<int, GameObject> rootPartsDict = TREE.GetChildList<GameObject>( _rootObject );
			
			_fingerBackground = rootPartsDict[(int)RootParts.kBackground].GetComponent<UITexture>();
			_fingerOriginAlpha = _fingerBackground.alpha;
			
			_fingerButton = rootPartsDict[(int)RootParts.kButton].GetComponent<UIButton>();
			EventDelegate.Add( _fingerButton.onClick, FingerButtonClick );
			
			_fingerPrefabParent = rootPartsDict[(int)RootParts.kFingerParent].transform;
			_fingerPrefabeParentOriginScale = _fingerPrefabParent.localScale;
			
			_isInitialize = true;
			
			gameObject.SetActive( false );
		}
		
		private void FingerButtonClick()
		{
			// Hiding comes before the callback, so an action that calls SetFinger for the next
			// step is not hidden again afterwards.
			gameObject.SetActive( false );
			
			if ( _fingerButtonClickAction != null )
			{
				_fingerButtonClickAction();
			}
		}
		
		public GameObject GetFinger( string fingerPath )
		{
			if ( _fingerPoolDictionary.ContainsKey( fingerPath ) == false )
			{
				GameObject finger = ResourceLoader.CreatePrefab( fingerPath, _fingerPrefabParent, false );
				// A failed load is logged and not cached, so the next call with this path tries
				// again.
				if ( finger == null )
				{
					QUADABEX.Debug.LogErrorWithAdditionalData( "[TutorialFinger] GetFinger, Can't create finger. fingerPath= ", fingerPath );
					return null;
				}
				
				_fingerPoolDictionary.Add( fingerPath, finger );
			}
			
			return _fingerPoolDictionary[fingerPath];
		}
		
		public void SetFinger( string fingerPath, FingerAnchorType fingerAnchorType, Vector3 localPosition, Vector3 localRotaion, Action fingerButtonAction, float settingAlpha = 0f, float targetAlpha = 1f, float alphaTime = 0.5f )
		{
			gameObject.SetActive( true );
			
			IDictionaryEnumerator iterator = (IDictionaryEnumerator)_fingerPoolDictionary.GetEnumerator();
			GameObject tempFinger = null;
			while ( iterator.MoveNext() == true )
			{
				tempFinger = iterator.Value as GameObject;
				tempFinger.SetActive( false );
			}
			
			tempFinger = GetFinger( fingerPath );
			if ( tempFinger != null )
			{
				tempFinger.SetActive( true );
			}
			
			// Center is the fallback for any anchor type the switch does not list.
			UIAnchor.Side uiAnchorType = UIAnchor.Side.Center;
			switch ( fingerAnchorType )
			{
				case FingerAnchorType.BottomLeft:
					uiAnchorType = UIAnchor.Side.BottomLeft;
					break;
				
				case FingerAnchorType.Left:
					uiAnchorType = UIAnchor.Side.Left;
					break;
				
				case FingerAnchorType.TopLeft:
					uiAnchorType = UIAnchor.Side.TopLeft;
					break;
					
				case FingerAnchorType.Top:
					uiAnchorType = UIAnchor.Side.Top;
					break;
					
				case FingerAnchorType.TopRight:
					uiAnchorType = UIAnchor.Side.TopRight;
					break;
					
				case FingerAnchorType.Right:
					uiAnchorType = UIAnchor.Side.Right;
					break;
					
				case FingerAnchorType.BottomRight:
					uiAnchorType = UIAnchor.Side.BottomRight;
					break;
					
				case FingerAnchorType.Bottom:
					uiAnchorType = UIAnchor.Side.Bottom;
					break;
			}
			
			_uiAnchor.side = uiAnchorType;
			_uiAnchor.enabled = true;
			
			_rootObject.transform.localPosition = localPosition;
			_fingerPrefabParent.localRotation = Quaternion.Euler( localRotaion );
			
			_fingerButton.transform.localRotation = Quaternion.Euler( localRotaion );
			_fingerButtonClickAction = fingerButtonAction;
			
			// The background starts at settingAlpha and fades over alphaTime to targetAlpha times
			// the prefab alpha; e.g. with prefab alpha 0.8 and the defaults it fades from 0 to 0.8
			// in 0.5 s.
			_fingerBackground.alpha = settingAlpha;
			TweenAlpha tweenAlpha = TweenAlpha.Begin( _fingerBackground.gameObject, alphaTime, targetAlpha * _fingerOriginAlpha );
			
			// The finger starts at zero scale and, after a 0.01 s delay, grows back to its
			// original scale over 0.01 s.
			_fingerPrefabParent.localScale = Vector3.zero;
			TweenScale tweenScale = TweenScale.Begin( _fingerPrefabParent.gameObject, 0.01f, _fingerPrefabeParentOriginScale );
			tweenScale.delay = 0.01f;
		}
	} // end class
	
} // end namespace
