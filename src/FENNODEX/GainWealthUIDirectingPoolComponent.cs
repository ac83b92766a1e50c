/*
 * Keeps two pools of effect objects as children of this transform for wealth-gain effects. One
 * pool holds icon flight effects, built from a prefab path set in Initialize; the other holds
 * delta-value popups from a fixed prefab path. Initialize prebuilds the requested counts once.
 * Each SetUI...Data call takes the first inactive pooled object, or creates and appends a new one
 * when all are active, then activates it and forwards the parameters to its SetData. This class
 * never deactivates pooled objects, so an object is reused only after something else turns it off.
 */
namespace FENNODEX
{
	using System.Collections.Generic;
	using UnityEngine;
	using QUADABEX;

	public class GainWealthUIDirectingPoolComponent : MonoBehaviour
	{
		private const string GAIN_WEALTH_UI_DIRECTING_OBJECT_PREFIX = "Directing/";
		private const string GAIN_WEALTH_UI_DELTA_VALUE_DIRECTING_OBJECT = "Directing/GainWealthUIDeltaValueDirectingObject";

		private bool _isInitialize = false;

		private string _gainWealthUIDirectingObjectPath = string.Empty;

		private List<GainWealthUIDirectingObject> _directionObjectList = new List<GainWealthUIDirectingObject>();
		private List<GainWealthUIDeltaValueDirectingObject> _deltaValueDirectionObjectList = new List<GainWealthUIDeltaValueDirectingObject>();

		public void Initialize(string directingObjectName, int gainDirectiongObjectCount, int gainDeltaDirectingObjectCount)
		{
			if(_isInitialize)
			{
				return;
			}

			// For example, directingObjectName "Coin" gives "Directing/Coin". This must run before
			// SetUIDirectingData, since CreateUIDirectingObject reads this path.
			_gainWealthUIDirectingObjectPath = GAIN_WEALTH_UI_DIRECTING_OBJECT_PREFIX + directingObjectName;

			// A count of zero prebuilds nothing; the first request then creates the object on
			// demand.
			for(int i = 0; i < gainDirectiongObjectCount; ++i)
			{
				_directionObjectList.Add(CreateUIDirectingObject());
			}

			for(int i = 0; i < gainDeltaDirectingObjectCount; ++i)
			{
				_deltaValueDirectionObjectList.Add(CreateUIDeltaDirectingObject());
			}

			_isInitialize = true;
		}

		#region 獲得演出
		//! 演出オブジェクト生成
		private GainWealthUIDirectingObject CreateUIDirectingObject()
		{
			GameObject instanceObject = ResourceLoader.CreatePrefab(_gainWealthUIDirectingObjectPath, transform, false);
			// Created inactive so the lookup treats it as free.
			instanceObject.SetActive(false);
			return instanceObject.GetComponent<GainWealthUIDirectingObject>();
		}

		//! 演出オブジェクトを取得
		private GainWealthUIDirectingObject GetUIDirectingObject()
		{
			GainWealthUIDirectingObject directionObject = null;
			for(int i = 0; i < _directionObjectList.Count; ++i)
			{
				// 非アクティブの演出オブジェクトを取得
				if(!_directionObjectList[i].gameObject.activeInHierarchy)
				{
					directionObject = _directionObjectList[i];
					break;
				}
			}

			// 存在しなかった場合は追加で作る
			if(directionObject == null)
			{
				directionObject = CreateUIDirectingObject();
				_directionObjectList.Add(directionObject);
			}

			// Activated before returning, so a second request in the same frame cannot pick the
			// same object.
			directionObject.gameObject.SetActive(true);

			return directionObject;
		}

		//! 演出を起動
		public void SetUIDirectingData(string iconName, Vector3 startPosition, Vector3 endPosition, Vector3 randomAdditionalPosition, float durationTime, float delayTime)
		{
			GainWealthUIDirectingObject directionObject = GetUIDirectingObject();
			// Only the flight parameters are passed on; the pooled object's SetData runs the
			// effect.
			directionObject.SetData(iconName, startPosition, endPosition, randomAdditionalPosition, durationTime, delayTime);
		}
		#endregion

		#region 獲得値表示
		//! 獲得値表示オブジェクト生成
		private GainWealthUIDeltaValueDirectingObject CreateUIDeltaDirectingObject()
		{
			GameObject instanceObject = ResourceLoader.CreatePrefab(GAIN_WEALTH_UI_DELTA_VALUE_DIRECTING_OBJECT, transform, false);
			instanceObject.SetActive(false);
			return instanceObject.GetComponent<GainWealthUIDeltaValueDirectingObject>();
		}

		//! 獲得値表示オブジェクトを取得
		private GainWealthUIDeltaValueDirectingObject GetUIDeltaDirectingObject()
		{
			GainWealthUIDeltaValueDirectingObject directionObject = null;
			// Same first-inactive-or-create lookup as the icon pool, over the delta-value list.
			for(int i = 0; i < _deltaValueDirectionObjectList.Count; ++i)
			{
				// 非アクティブの演出オブジェクトを取得
				if(!_deltaValueDirectionObjectList[i].gameObject.activeInHierarchy)
				{
					directionObject = _deltaValueDirectionObjectList[i];
					break;
				}
			}

			// 存在しなかった場合は追加で作る
			if(directionObject == null)
			{
				directionObject = CreateUIDeltaDirectingObject();
				_deltaValueDirectionObjectList.Add(directionObject);
			}

			directionObject.gameObject.SetActive(true);

			return directionObject;
		}

		//! 獲得値表示を起動
		public void SetUIDeltaDirectingData(ulong deltaValue, Vector3 startPosition, float moveUpPower, float durationTime, float delayTime)
		{
			GainWealthUIDeltaValueDirectingObject directionObject = GetUIDeltaDirectingObject();
			// The gained amount is an unsigned 64-bit value, passed on unchanged to the popup's
			// SetData.
			directionObject.SetData(deltaValue, startPosition, moveUpPower, durationTime, delayTime);
		}
		#endregion
	}
}
