/*
 * Sets up the logo screen. LogoUIRoot, on Start, calls Initialize on every LogoUIBase child that
 * TREE.GetChildList finds under its object, then asks the BGM controller for the logo sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



namespace FENNODEX
{
	public abstract class LogoUIBase : MonoBehaviour
	{		
		#region Initialize Method
		bool _isInitialize;
		
		protected abstract void OnInitialize();
		public void Initialize()
		{
			if ( _isInitialize )
				return;
			
			OnInitialize();
			// Set only after OnInitialize returns, so an exception there leaves it unset and a
			// later call tries again.
			_isInitialize = true;
		}
		#endregion
	}
	public class LogoUIRoot : MonoBehaviour
	{
		Dictionary<int, LogoUIBase> _logoUIList = null;
		
		#region Data
		private string LOGO_SOUND_NAME = "game_start_bgm";
		#endregion
		
		
		#region Unity Event
		void Start()
		{
			Initialize();

			QUADABEX.MonoSingleton<QUADABEX.BGMController>.instance.SetBGM(LOGO_SOUND_NAME, false, 1f);
		}
		#endregion


		#region Initialize Methods
		public void Initialize()
		{
			_logoUIList = TREE.GetChildList<LogoUIBase>( this.gameObject );
			
			IDictionaryEnumerator enumerator = _logoUIList.GetEnumerator();
			while( enumerator.MoveNext() ){
				LogoUIBase child = (LogoUIBase)enumerator.Value;
				child.Initialize();
			}
		}
		#endregion
	}
}
