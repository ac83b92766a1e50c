/*
 * Sets up the startup screen. StartUpUIRoot, on Start, calls Initialize on every StartUpUIBase
 * child that TREE.GetChildList finds under its object. Each child's OnInitialize runs at most
 * once, and its guard flag is set only after it returns, so a child that throws can be retried.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocol;


namespace FENNODEX
{
	public abstract class StartUpUIBase : MonoBehaviour
	{		
		#region Initialize Method
		bool _isInitialize;
		
		protected abstract void OnInitialize();
		public void Initialize()
		{
			if ( _isInitialize )
				return;
			
			OnInitialize();
			_isInitialize = true;
		}
		#endregion
	}
	public class StartUpUIRoot : MonoBehaviour
	{
		Dictionary<int, StartUpUIBase> _startUpUIList = null;
		
		#region Unity Event
		void Start()
		{
			Initialize();
		}
		#endregion


		#region Initialize Methods
		public void Initialize()
		{

			_startUpUIList = TREE.GetChildList<StartUpUIBase>( this.gameObject );
			
			IDictionaryEnumerator enumerator = _startUpUIList.GetEnumerator();
			while( enumerator.MoveNext() ){
				StartUpUIBase child = (StartUpUIBase)enumerator.Value;
				child.Initialize();
			}
		}
		#endregion
	}
}
