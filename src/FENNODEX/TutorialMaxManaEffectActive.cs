/*
 * Turns on the max-mana effect in the in-game hand UI while this object exists and turns it off
 * when it is destroyed.
 */
namespace FENNODEX
{
	using System.Collections.Generic;
	using UnityEngine;
	using QUADABEX;
	
	public class TutorialMaxManaEffectActive : MonoBehaviour 
	{
		private enum DirectingParts
        {
            DirectingPartsParent = 100,
        }
		
		private enum UIHandsParts
		{
			kMaxManaEffect = 11,
		}
		
		private GameObject _maxManaEffect = null;
		
		private void Awake()
		{
			Setup();
		}
		
		private void Setup()
		{
			// The effect is found by key path under the hand UI: child 100, then its child 11.
			// With no hand UI in the scene it logs and leaves the effect untouched.
			InGameUIUserHandBase ingameUIHands = FindObjectOfType<InGameUIUserHandBase>();
			if ( ingameUIHands == null )
			{
				QUADABEX.Debug.LogError("[TutotiralMaxManaEffectActive] SetUp, ingameUIHands is null");
				return;
			}
			
			Dictionary<int, GameObject> childDictionary = TREE.GetChildList<GameObject>( ingameUIHands.gameObject );
			GameObject directingParent = childDictionary[(int)DirectingParts.DirectingPartsParent];
			
			Dictionary<int, GameObject> directingPartsDictionary = TREE.GetChildList<GameObject>( directingParent );
			_maxManaEffect = directingPartsDictionary[(int)UIHandsParts.kMaxManaEffect];
			
			_maxManaEffect.SetActive( true );
		}
		
		private void OnDestroy()
		{
			_maxManaEffect.SetActive( false );
		}
	} // end class
	
} // end namespace
