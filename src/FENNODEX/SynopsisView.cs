/*
 * Plays numbered synopsis cuts in order, then fades out to the scene the caller chose.
 * OnInitialize initializes each SynopsisControlComponent child, wires the next button to advance
 * the current cut and the skip button to leave, then shows cut 0. Leaving blocks UI events during
 * a fade, then unblocks them, records the synopsis as seen for this user and changes scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace FENNODEX
{
	public class SynopsisView : SynopsisUIBase
	{
		#region Enums parts
		enum Parts
		{
			kNextButton	= 50,
			kSkipButton = 100,

			kFadePanel  = 1000,
		};
		
		private const string ANIMATION_PREFIX = "scene";
		private const string SYNOPSIS_POSTFIX = "_SYNOPSIS";
		#endregion
		
		#region Data
		[SerializeField]
		private float _fadeDirectionTime = 0.5f;
		
		#endregion
		
		
		Dictionary<int, GameObject> _parts;
		public Dictionary<int, SynopsisControlComponent> _synopsisControlComponentDictionary = null;
		
		UIButton _nextButton;
		UIButton _skipButton;
		UIPanel _fadePanel;
		
		SynopsisControlComponent _currentSynosisControlComponent = null;
		public int _sceneOrder = 0;
		
		/// <summary>
		/// Static so StartUpView can set it before this scene loads; the value stays set across
		/// scene changes.
		/// </summary>
		static QUADABEX.SceneList _nextScene = QUADABEX.SceneList.None;

		bool _isSkip = false;
		
		
		public static void SetNextScene(QUADABEX.SceneList scene)
		{
			_nextScene = scene;
		}
		
		#region Initialize Method
		protected override void OnInitialize()
		{
			_parts = TREE.GetChildList<GameObject>( this.gameObject );
			_synopsisControlComponentDictionary = TREE.GetChildList<SynopsisControlComponent>( this.gameObject );
			
			IDictionaryEnumerator enumerator = _synopsisControlComponentDictionary.GetEnumerator();
			SynopsisControlComponent temp = null;
			while( enumerator.MoveNext() ){
				temp = enumerator.Value as SynopsisControlComponent;
				temp.Initialize();
			}
			
			_nextButton = _parts[(int)Parts.kNextButton].GetComponent<UIButton>();
			_nextButton.gameObject.SetActive(true);
			EventDelegate.Add(_nextButton.onClick, TouchScreen);
			
			GameObject areaParent = _parts[(int)Parts.kSkipButton];
			areaParent.SetActive( true );
			_skipButton = areaParent.GetComponentInChildren<UIButton>();
			EventDelegate.Add(_skipButton.onClick, GoToNextScene);
			
			_fadePanel = _parts[(int)Parts.kFadePanel].GetComponent<UIPanel>();
			_fadePanel.gameObject.SetActive(false);

			SetSynopsisControlData();
		}
		#endregion
		
		private void SetSynopsisControlData()
		{
			// The sequence ends at the first missing key: with keys 0, 1 and 2, the fourth call
			// finds no key 3 and leaves; with no key 0 it leaves at once.
			if (!_synopsisControlComponentDictionary.ContainsKey (_sceneOrder)) {
				GoToNextScene ();
				return;
			}

			if ( _currentSynosisControlComponent != null )
				_currentSynosisControlComponent.gameObject.SetActive(false);
			
			_currentSynosisControlComponent = _synopsisControlComponentDictionary [_sceneOrder];
			// SetSynopsisControlData is passed as the callback, so each call back from the
			// component shows the next key; _sceneOrder moves on only after SetData returns.
			_currentSynosisControlComponent.SetData (ANIMATION_PREFIX, _sceneOrder, SetSynopsisControlData);
			++_sceneOrder;
		}
		
		#region Event Methods
		void TouchScreen(){
			if (_currentSynosisControlComponent != null) 
				_currentSynosisControlComponent.GoToNextCut ();
		}
		
		void GoToNextScene()
		{
			// A skip press and running out of cuts both end here, but only the first one starts
			// the fade.
			if( _isSkip == true )
				return;
			
			QUADABEX.MonoSingleton< QUADABEX.GlobalUIEventBlocker >.instance.SetEventBlocker( true, QUADABEX.EventBlockType.None, -1 );
			_isSkip = true;
			StartCoroutine("FadeEffect");
		}
		#endregion
		
		#region Animation
		IEnumerator FadeEffect()
		{
			_fadePanel.alpha = 0f;
			_fadePanel.gameObject.SetActive( true );

			float time = 0f;
			while( time < 1f )
			{
				// Progress is normalized to the fade time: with 0.5 and a 60 fps frame of about
				// 0.0167 s, time grows by about 0.033 a frame, so the fade takes about 30 frames.
				time += Time.deltaTime/_fadeDirectionTime;
				_fadePanel.alpha = Mathf.Lerp(0f, 1f, time);
				yield return null;
			}
			
			_fadePanel.alpha = 1f;
			
			QUADABEX.MonoSingleton< QUADABEX.GlobalUIEventBlocker >.instance.SetEventBlocker( false, QUADABEX.EventBlockType.None, -1 );

			// Uses the same key StartUpView.CheckTutorial reads, so this user then goes straight
			// to the next scene.
			string prefsName = GSingleton<StorageUser>.instance.userNo.ToString() + SYNOPSIS_POSTFIX;
			QUADABEX.PJPlayerPrefs.SetBool(prefsName, true);
			QUADABEX.SceneChanger.ChangeScene( _nextScene );
		}
		#endregion
	}
}
