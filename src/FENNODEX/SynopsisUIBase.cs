/*
 * Sets up the synopsis screen. SynopsisUIRoot, on Start, calls Initialize on every SynopsisUIBase
 * child that TREE.GetChildList finds under its object. Each child's OnInitialize runs at most
 * once, and its flag is set only after it returns, so a child that throws can be retried.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


namespace FENNODEX
{
	public abstract class SynopsisUIBase : MonoBehaviour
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
	public class SynopsisUIRoot : MonoBehaviour
	{
		Dictionary<int, SynopsisUIBase> _synopsisUIList = null;
		
		#region Unity Event
		void Start()
		{
			Initialize();
		}
		#endregion
		
		
		#region Initialize Methods
		public void Initialize()
		{			
			_synopsisUIList = TREE.GetChildList<SynopsisUIBase>( this.gameObject );
			
			IDictionaryEnumerator enumerator = _synopsisUIList.GetEnumerator();
			while( enumerator.MoveNext() ){
				SynopsisUIBase child = (SynopsisUIBase)enumerator.Value;
				child.Initialize();
			}
		}
		#endregion
	}
}
