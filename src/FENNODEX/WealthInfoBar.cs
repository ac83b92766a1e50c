/*
 * Shows a currency amount, optionally as amount/max, with a plus button whose click runs an action
 * supplied by the caller. UpdateDataWithDirection snaps the label to the old value, stores the new
 * one and starts GainEffect. GainEffect counts the label from _prevValue to _currentValue over
 * _directionTime and wobbles the bar only while the amount rises. Initialize resolves the child
 * widgets once and is called by SetData and SetPlusButtonActive before they use them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
	/// <summary>
	/// 재화를 표시하는 Bar(소유중인 금,별 표시자 등)
	/// </summary>
	public class WealthInfoBar : MonoBehaviour
	{
		/// <summary>
		/// Keys into the child map returned by TREE.GetChildList.
		/// </summary>
		private enum Parts
		{
			kValueLabel			= 2,
			kPlusButton			= 5,
		}
		
		private const float DIRECTION_TIME = 0.75f;
		
		private	UIWidget _uiWidget = null;
		private	UILabel	_gaugeValueLabel = null;
		private	UIButton _plusButton = null;
		private	float	_directionTime = DIRECTION_TIME;

		private ulong _currentValue = 0;
		private ulong	_prevValue = 0;

		/// <summary>
		/// Zero means no maximum, and SetUI then omits the "/max" part.
		/// </summary>
		private	ulong _displayMaxValue = 0;
		
		private Action _plusButtonClickAction = null;
		
		private	bool	_isInitialize = false;
		
		public UIWidget uiWidget { get { return _uiWidget; } }
		public float directionTime { get { return _directionTime; } }
		public ulong currentValue { get { return _currentValue; } }
		
		private void Initialize()
		{
			if(_isInitialize == true) return;

			_uiWidget = GetComponent<UIWidget>();			
			Dictionary<int, GameObject> dic = TREE.GetChildList<GameObject>(gameObject);
			_gaugeValueLabel = dic[(int)Parts.kValueLabel].GetComponent<UILabel>();
			_plusButton = dic[(int)Parts.kPlusButton].GetComponent<UIButton>();			
			
			EventDelegate.Add(_plusButton.onClick, PlusButtonClick);
			
			_isInitialize = true;
		}
		
		private void OnDisable()
		{
			// StopDirection redraws the label, which exists only after Initialize.
			if(_isInitialize == true)
			{
				StopDirection();
			}
		}
		
		/// <summary>
		/// 더하기 버튼 동작 액션
		/// </summary>
		public void SetPlusButtonAction(Action plusButtonAction)
		{
			_plusButtonClickAction = plusButtonAction;
		}
		
		/// <summary>
		/// 데이터 초기 설정
		/// </summary>
		public void SetData(ulong currentQuantity, ulong displayMaxValue = 0)
		{
			Initialize();
			transform.localScale = Vector3.one;			
			
			_directionTime = DIRECTION_TIME;
			_currentValue = currentQuantity;
			_prevValue = _currentValue;
			_displayMaxValue = displayMaxValue;
			SetUI(_currentValue);
		}
		
		/// <summary>
		/// 방향표현에 걸리는 총 시간설정
		/// </summary>
		public void SetDirectionTime(float directionTime)
		{
			_directionTime = directionTime;
		}
		
		/// <summary>
		/// 데이터 업데이트, 이전 데이터로부터 방향효과한다.
		/// </summary>
		public void UpdateDataWithDirection(ulong currentValue, float startDelay = 0.0f)
		{
			// An unchanged amount returns without touching a running animation.
			if(_currentValue == currentValue) return;
			
			// Cancels any running count and tween and redraws with the old target before the new
			// one is stored.
			StopDirection();
			_currentValue = currentValue;
			
			transform.localScale = Vector3.one;
			
			if(gameObject.activeInHierarchy == true)
			{
				StopCoroutine("GainEffect");
				StartCoroutine("GainEffect", startDelay);
			}
			else
			{
				StopDirection();
			}
		}		
		
		/// <summary>
		/// 방향 중단
		/// </summary>
		public void StopDirection()
		{
			StopCoroutine("GainEffect");
			iTween.Stop(gameObject);
			transform.localScale = Vector3.one;
			SetUI(_currentValue);
		}
		
		/// <summary>
		/// 더하기 버튼 On/Off 설정
		/// </summary>
		public void SetPlusButtonActive(bool isActive)
		{
			Initialize();
			_plusButton.gameObject.SetActive(isActive);
		}
		
		/// <summary>
		/// 인터페이스에 데이터 표시
		/// </summary>
		private void SetUI(ulong currentQuantity)
		{
			string valueString = Util.GetPriceStringFromValue( currentQuantity );
			if(_displayMaxValue != 0)
			{
				valueString +=  "/" + Util.GetPriceStringFromValue( _displayMaxValue );
			}
			_gaugeValueLabel.text = valueString;
		}
				
		/// <summary>
		/// 수치 변화에 따른 텍스쳐 흔들림 적용
		/// </summary>
		private void SetGainTweenEffect()
		{
			if(transform.localScale.x > 1.08f) return ;

			// 확대&출렁이는 효과.
			Vector3 targetScale = Vector3.one;
			targetScale.x = 1.1f;
			targetScale.y = 0.8f;
			iTween.ScaleTo(gameObject, iTween.Hash(
								"scale", targetScale, "islocal", true, 
								"time", 0.05f, 
								"easetype", iTween.EaseType.easeOutSine));
			iTween.ScaleTo(gameObject, iTween.Hash(
								"scale", Vector3.one, "islocal", true, 
								"time", 0.05f, "delay", 0.06f, 
								"easetype", iTween.EaseType.easeOutSine));
		}
		
		private IEnumerator GainEffect(float startDelay)
		{
			if(_prevValue != _currentValue)
			{				
				float t = 0.0f;
				
				// Starts at 0, so the first frame's value is drawn unless that value is itself 0.
				ulong previousDisplayValue = 0;
				ulong currentDisplayValue = 0;
				int tempValue = 0;
				
				yield return new WaitForSeconds(startDelay);
				
				bool isMinusDirection = ((_prevValue > _currentValue) ? true : false);
				// Works on the unsigned difference as a magnitude plus a sign flag, since a ulong
				// cannot go negative.
				int directionValue = (isMinusDirection == true) ? (int)(_prevValue-_currentValue) : (int)(_currentValue-_prevValue);
				
				while(t < 1.0f)
				{
				    t = Mathf.Clamp01(t + Time.deltaTime / _directionTime);
				    // Truncates rather than rounds. From 100 to 250 the difference is 150, so at t
				    // = 0.5 the offset is 75 and the label shows 175.
				    tempValue = (int)Mathf.Lerp(0.0f, directionValue, t);
				    currentDisplayValue = (ulong)((isMinusDirection == true) ? ((long)_prevValue-tempValue) : ((long)_prevValue+tempValue));
					
				    if(previousDisplayValue != currentDisplayValue)
				    {			    	
						previousDisplayValue = currentDisplayValue;
						SetUI(previousDisplayValue);
						
						// Only increases wobble; decreases just count down.
						if(_prevValue < _currentValue)
						{
							SetGainTweenEffect();
						}
					}
				    
				    yield return null;
				}
				// Records the shown value so the next update animates from here.
				_prevValue = _currentValue;
			}
			SetUI(_currentValue);
		}
		
		private void PlusButtonClick()
		{			
			// The action is read at click time, so SetPlusButtonAction may be called before or
			// after Initialize.
			if(_plusButtonClickAction != null)
			{
				_plusButtonClickAction();
			}
		}
	}
}
