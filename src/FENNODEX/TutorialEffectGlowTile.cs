/*
 * Makes a chosen run of board tiles pulse from black to a color for as long as this object lives.
 * Awake picks every InGameTile that matches the line type and tile type and whose tileNo lies
 * between _glowStartTileNo and _glowEndTileNo, gathers the renderers under them and starts
 * GlowColor, which sets every material color each frame. OnDestroy stops it and leaves the
 * materials black.
 */
namespace FENNODEX
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using QUADABEX;
	
	public class TutorialEffectGlowTile : MonoBehaviour 
	{
		[SerializeField] private LineType 			    _glowTileLineType;
		[SerializeField] private InGameTile.TileType 	_glowTileType;
		/// <summary>
		/// Both ends are inclusive; with the start above the end no tile passes.
		/// </summary>
		[SerializeField, Range(0, 13)] private int 		_glowStartTileNo = 0;
		[SerializeField] private Color     		        _tileGlowColor = Color.white;
		[SerializeField, Range(0, 13)] private int 		_glowEndTileNo = 13;
		[SerializeField] private float			        _directionTime = 0.2f;
		
		private List<InGameTile> _tileList = new List<InGameTile>();//directing 에 사용하는 리스트라 heap 영역을 사용해도 될것 같음
		private List<Renderer> _tileRendererList = new List<Renderer>();
		
		private void Awake()
		{
			Setup();
		}
		
		private void Setup()
		{
			_tileList.Clear();
			_tileRendererList.Clear();
			
			InGameTile[] inGameTiles = UnityEngine.Object.FindObjectsOfType<InGameTile>();
			InGameTile tempInGameTile = null;
			for ( int count = 0; count < inGameTiles.Length; ++count )
			{
				tempInGameTile = inGameTiles[count];
				if ( tempInGameTile.lineType != _glowTileLineType )
				{
					continue;
				}
				
				if ( tempInGameTile.tileType != _glowTileType )
				{
					continue;
				}
				
				if ( tempInGameTile.tileNo < _glowStartTileNo )
				{
					continue;
				}
				
				if ( tempInGameTile.tileNo > _glowEndTileNo )
				{
					continue;
				}
				
				_tileList.Add( tempInGameTile );
			}
			
			Renderer[] tempRenderres = null;
			for ( int count = 0; count < _tileList.Count; ++count )
			{
				tempInGameTile = _tileList[count];
				tempRenderres = tempInGameTile.GetComponentsInChildren<Renderer>();
				// A tile without renderers is logged and skipped here but stays in _tileList.
				if ( tempRenderres.Length == 0 )
				{
					QUADABEX.Debug.LogWarning("[TutorialEffectGlowTile] Setup, tempRenderers.Length == 0.");
					continue;
				}

				_tileRendererList.AddRange( tempRenderres );
			}
			
			StartCoroutine( "GlowColor" );
		}
		
		private void OnDestroy()
		{
			StopAllCoroutines();
			for ( int count = 0; count < _tileRendererList.Count; ++count )
			{
				_tileRendererList[count].material.color = Color.black;
			}
		}
		
		/// <summary>
		/// Same ping-pong as the placement glow: t moves by deltaTime / _directionTime per frame
		/// and reverses once it passes 0 or 1. Renderer.material gives each renderer its own
		/// material instance, so only these tiles change color.
		/// </summary>
		private IEnumerator GlowColor()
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
				
				for ( int count = 0; count < _tileRendererList.Count; ++count )
				{
					_tileRendererList[count].material.color = Color.Lerp( Color.black, _tileGlowColor, t );	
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
