/*
 * Makes camps or guardians pulse with a team color while this object is enabled. Setup, run from
 * OnEnable, gathers the DirectingController of each camp or guardian in the scene according to
 * _glowPlacement and sorts them by team direction into the blue (allied) and red (enemy) lists. It
 * then starts one GlowColor coroutine for each team whose flag is set. OnDisable stops the
 * coroutines and sets the added color of every listed controller back to black.
 */
namespace FENNODEX
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using QUADABEX;
	
	public class TutorialEffectGlowPlacement : MonoBehaviour 
	{
		/// <summary>
		/// Only Camp and Guardian select anything; any other value leaves both lists empty and
		/// nothing glows.
		/// </summary>
		[SerializeField] private UnitSummonType 	_glowPlacement;
		
		[SerializeField] private bool 			    _blueTeamGlowActive = false;
		[SerializeField] private bool 			    _redTeamGlowActive = false;
		
		[SerializeField] private Color			    _blueTeamColor = Color.white;
		[SerializeField] private Color			    _redTeamColor = Color.white;
		
		[SerializeField] private float			    _directionTime = 0.2f;
		
		private List<DirectingController> _blueDirectingContollerList = new List<DirectingController>();//directing 에 사용되는 부분이니 heap 영역을 사용해도 될것같다.
		private List<DirectingController> _redDirectingContollerList = new List<DirectingController>();
		
		private void OnEnable()
		{
			Setup();
		}
		
		private void Setup()
		{
			// Clearing first keeps a re-enable from adding the same controllers twice.
			_blueDirectingContollerList.Clear();
			_redDirectingContollerList.Clear();
			
			switch ( _glowPlacement )
			{
				case UnitSummonType.Camp:
                    FennodexCampController[] campControllers = UnityEngine.Object.FindObjectsOfType<FennodexCampController>();
					FennodexCampController tempCampController = null;
					DirectingController tempDirectingController = null;
					for ( int count = 0; count < campControllers.Length; ++count )
					{
						tempCampController = campControllers[count];
						tempDirectingController = tempCampController.GetComponent<DirectingController>();
						// Objects whose direction is neither the allied nor the enemy one are
						// skipped.
						if ( tempCampController.objData.teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection )
						{
							_blueDirectingContollerList.Add( tempDirectingController );
						}
						else if ( tempCampController.objData.teamDirection == GSingleton<StorageBattle>.instance.enemiesTeamDirection )
						{
							_redDirectingContollerList.Add( tempDirectingController );
						}
					}
				break;
				
				case UnitSummonType.Guardian:
					FennodexGuardController[] guardControllers = UnityEngine.Object.FindObjectsOfType<FennodexGuardController>();
					FennodexGuardController tempGuardController = null;
					DirectingController tempGuardDirectingController = null;
					for ( int count = 0; count < guardControllers.Length; ++count )
					{
						tempGuardController = guardControllers[count];
						tempGuardDirectingController = tempGuardController.GetComponent<DirectingController>();
						if ( tempGuardController.objData.teamDirection == GSingleton<StorageBattle>.instance.alliesTeamDirection )
						{
							_blueDirectingContollerList.Add( tempGuardDirectingController );
						}
						else if ( tempGuardController.objData.teamDirection == GSingleton<StorageBattle>.instance.enemiesTeamDirection )
						{
							_redDirectingContollerList.Add( tempGuardDirectingController );
						}
					}
				break;
			}
			
			if ( _blueTeamGlowActive )
			{
				StartCoroutine( GlowColor( _blueDirectingContollerList, _blueTeamColor ) );
			}
			if ( _redTeamGlowActive )
			{
				StartCoroutine( GlowColor( _redDirectingContollerList, _redTeamColor ) );
			}
		}
		
		private void OnDisable()
		{
			// Coroutines are stopped before the reset, otherwise the next frame would write the
			// glow color back.
			StopAllCoroutines();
			for ( int count = 0; count < _blueDirectingContollerList.Count; ++count )
			{
				_blueDirectingContollerList[count].SetAddColor( Color.black );
			}
			
			for ( int count = 0; count < _redDirectingContollerList.Count; ++count )
			{
				_redDirectingContollerList[count].SetAddColor( Color.black );
			}
		}
		
		/// <summary>
		/// Ping-pongs t between 0 and 1 forever: each frame adds deltaTime / _directionTime, so at
		/// 60 fps and 0.2 s a step is about 0.083 and one rise takes about 12 frames. t can pass 1
		/// or 0 by one step before the direction flips; Color.Lerp clamps t, so the color holds at
		/// the end for that frame.
		/// </summary>
		private IEnumerator GlowColor( List<DirectingController> directingController, Color targetColor )
		{
			bool isForward = true;
			float t = 0f;
			float addValue = 0f;
			
			while (true)
			{
				addValue = Time.deltaTime / _directionTime;
				if ( isForward == false )
				{
					addValue *= -1;
				}
				t += addValue;
				
				for ( int count = 0; count < directingController.Count; ++count )
				{
					directingController[count].SetAddColor( Color.Lerp( Color.black, targetColor, t ) );
				}
				
				if ( t > 1 )
				{
					isForward = false;
				}
				else if ( t < 0 )
				{
					isForward = true;
				}
					
				yield return null;
			}//while
		}//func
	
		
	} // end class
	
} // end namespace
