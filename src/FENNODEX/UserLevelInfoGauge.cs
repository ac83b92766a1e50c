/*
 * Animates a user's experience gauge and level label. SetData shows values at once.
 * UpdateDataWithDirection stores a new target and restarts the GainEffect coroutine. That
 * coroutine first fills the bar level by level to each level's cap while global UI events are
 * blocked, shows a level-up popup, then counts experience toward the target. The _prev fields hold
 * what is on screen, the _current fields hold the target, and SetUI redraws from whichever set it
 * is given.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
	public class UserLevelInfoGauge : MonoBehaviour
	{
		/// <summary>
		/// Values are keys into the child map that TREE.GetChildList returns for this object.
		/// </summary>
		private enum Parts
		{
			kSlider				= 1,
			kValueLabel			= 2,
			kLevel				= 10,	// 레벨 표시
		}
		
		/// <summary>
		/// Passed both when blocking and when releasing, so the release matches this gauge's own
		/// block.
		/// </summary>
		private const int BLOCK_KEY = 193785;
		private const string EXP_GAUGE = "exp_progress";
		private const string MAX_EXP_GAUGE = "max_exp_progress";
		private const float DIRECTION_TIME = 0.75f;
		
		private	UIWidget _uiWidget = null;
		private UISlider _gaugeSlider = null;
		private	UISprite _gaugeSprite = null;
		private	UILabel	_gaugeValueLabel = null;
		private UILabel _userLevel = null;
		
		private	float	_directionTime = DIRECTION_TIME;

		private	int		_currentExp = 0;
		private	int	_prevExp = 0;
		private	int		_currentMaxExp = 0;
		private	int	_prevMaxExp = 0;
		
		private int		_currentLevel = 0;
		private int _prevLevel = 0;
		private int 	_userMaxLevel = 0;
		
		private	bool	_isInitialize = false;
		/// <summary>
		/// Records whether this gauge holds the global blocker, so ReleaseBlocker never releases it
		/// twice.
		/// </summary>
		private	bool	_isBlocking = false;
		
		public UIWidget uiWidget { get { return _uiWidget; } }
		public float directionTime { get { return _directionTime; } }
		public int currentExp { get { return _currentExp; } }
		public int currentLevel { get { return _currentLevel; } }
		
		private void Initialize()
		{
			if(_isInitialize == true) return;
			
			_uiWidget = GetComponent<UIWidget>();			
			Dictionary<int, GameObject> dic = TREE.GetChildList<GameObject>(gameObject);
			_gaugeSlider = dic[(int)Parts.kSlider].GetComponent<UISlider>();
			_gaugeSprite = _gaugeSlider.GetComponent<UISprite>();
			_gaugeValueLabel = dic[(int)Parts.kValueLabel].GetComponent<UILabel>();
			_userLevel = dic[(int)Parts.kLevel].GetComponent<UILabel>();
			_userMaxLevel = TableInitTable.GetUserMaxLvLimit(1);
			_isInitialize = true;
		}
		
		/// <summary>
		/// 방향표현에 걸리는 총 시간설정
		/// </summary>
		public void SetDirectionTime(float directionTime)
		{
			_directionTime = directionTime;
		}
				
		private int GetMaxExp(int level)
		{
			// Returns the experience needed for the next level, or -1 once level has reached the
			// user max level read in Initialize.
			int maxExp = -1;
			
			if(level < _userMaxLevel)
			{
				maxExp = TableUserLevel.GetNeedExp(level+1);
			}
			
			return maxExp;
		}
		
		/// <summary>
		/// 데이터 초기 설정
		/// </summary>
		public void SetData(int currentExp_, int currentLevel_)
		{
			Initialize();

			// Resets any duration set by SetDirectionTime and makes previous equal current, so a
			// later update animates from these values.
			_directionTime = DIRECTION_TIME;
			_currentExp = currentExp_;
			_prevExp = _currentExp;
			_currentMaxExp = GetMaxExp(currentLevel_);
			_prevMaxExp = _currentMaxExp;
			_currentLevel = currentLevel_;
			_prevLevel = _currentLevel;
			
			SetUI(_currentExp, _currentMaxExp, _currentLevel);
		}
		
		/// <summary>
		/// 데이터 업데이트, 이전 데이터로부터 방향효과한다.
		/// </summary>
		public void UpdateDataWithDirection(int currentExp_, int currentLevel_, float startDelay = 0.0f)
		{
			_currentExp = currentExp_;
			_currentMaxExp = GetMaxExp(currentLevel_);
			_currentLevel = currentLevel_;
			
			transform.localScale = Vector3.one;

			if(gameObject.activeInHierarchy == true)
			{
				// Stopping by name matches the string-started coroutine. The blocker is released
				// first because the restarted coroutine takes it again when the level changed.
				StopCoroutine("GainEffect");
				ReleaseBlocker();
				StartCoroutine("GainEffect", startDelay);
			}
			else
			{
				// Coroutines cannot run on an inactive object, so the gauge jumps straight to the
				// target values.
				StopDirection();
			}
		}		
		
		/// <summary>
		/// 방향 중단
		/// </summary>
		public void StopDirection()
		{
			StopCoroutine("GainEffect");
			ReleaseBlocker();
			SetUI(_currentExp, _currentMaxExp, _currentLevel);
		}
		
		private void OnDisable()
		{
			// Deactivation stops GainEffect before it reaches its own ReleaseBlocker call, so the
			// block is dropped here instead.
			ReleaseBlocker();
		}
		
		private void ReleaseBlocker()
		{
			if(_isBlocking == false) return;
			_isBlocking = false;
			GlobalUIEventBlocker.instance.SetEventBlocker(false, BLOCK_KEY);
		}
		
		/// <summary>
		/// 인터페이스에 데이터 표시
		/// </summary>
		private void SetUI(int currentExp, int currentMaxExp, int currentLevel_)
		{
			// The max-level display is chosen from _currentLevel, the target level, not from the
			// level argument. It fills the bar and shows only the experience through UI string
			// 407.
			bool isMaxLevel = ( _currentLevel == _userMaxLevel );
			if(isMaxLevel == true)
			{
				_gaugeSlider.value = 1.0f;
				_gaugeSprite.spriteName = MAX_EXP_GAUGE;
				_gaugeValueLabel.text = string.Format(TableUIString.GetUIString(407), currentExp);
				_userLevel.text = currentLevel_.ToString();
				return;
			}
			
			// 슬라이더 수치 Update
			_gaugeSlider.value = (float)currentExp / (float)currentMaxExp;
			_gaugeSprite.spriteName = EXP_GAUGE;
			// 게이지값 Label 수치 Update
			_gaugeValueLabel.text = Util.StringFormat(currentExp.ToString(), "/", currentMaxExp.ToString());
			_userLevel.text = currentLevel_.ToString();
		}
		
		/// <summary>
		/// 수치 변화에 따른 텍스쳐 흔들림 적용
		/// </summary>
		private void SetGainTweenEffect()
		{
			// Skips while this gauge is scaled above 1.08, as during the 1.2 level-up pop, so
			// wobbles don't stack on it.
			if(transform.localScale.x > 1.08f) return ;

			// 확대&출렁이는 효과.
			Vector3 targetScale = Vector3.one;
			targetScale.x = 1.1f;
			targetScale.y = 0.8f;
			iTween.ScaleTo(_gaugeValueLabel.gameObject, iTween.Hash(
								"scale", targetScale, "islocal", true, 
								"time", 0.05f, 
								"easetype", iTween.EaseType.easeOutSine));
			iTween.ScaleTo(_gaugeValueLabel.gameObject, iTween.Hash(
								"scale", Vector3.one, "islocal", true, 
								"time", 0.05f, "delay", 0.06f, 
								"easetype", iTween.EaseType.easeOutSine));
		}
		
		
		private IEnumerator GainEffect(float startDelay)
		{
			#region 레벨업 방향 연출
			if(_prevLevel != _currentLevel)
			{
				GlobalUIEventBlocker.instance.SetEventBlocker(true, BLOCK_KEY);
				_isBlocking = true;
			}
			yield return new WaitForSeconds(startDelay);
			
			// 레벨업 여러단계를 했을 경우를 생각
			if(_prevLevel != _currentLevel)
			{
				float t = 0.0f;
				
				float lerpValue = 0.0f;
				int adjustLerpValue = 0;
				int startValue = _prevExp;
				
				// 최대치로 표시하기까지
				while(t < 1.0f)
				{
				    // Each level segment runs three times faster, taking a third of
				    // _directionTime: at the default 0.75 s that is 0.25 s per level.
				    t = Mathf.Clamp01(t + (Time.deltaTime * 3) / _directionTime);
				    lerpValue = Mathf.Lerp(startValue, _prevMaxExp, t);
					
				    // Rounds to nearest, so 89.5 becomes 90. Starting at 80 of 100, t = 0.5 gives
				    // 90.
				    adjustLerpValue = (int)( lerpValue + 0.5f );
					
				    if(_prevExp != adjustLerpValue)
				    {
				    	_prevExp = adjustLerpValue;
						
						if(_prevExp == _prevMaxExp)
						{
							// Reaching the cap restarts the lerp from 0 toward the next level's
							// cap, which is how several levels gained at once are each filled.
							t = 0.0f;
							startValue = 0;
							
							// 레벨업
							_prevLevel++;							
							_prevMaxExp = GetMaxExp(_prevLevel);
						}
						
						SetUI(_prevExp, _prevMaxExp, _prevLevel);
						SetGainTweenEffect();
						
						if(_prevLevel == _currentLevel)
						{
							break;
						}
					}
										
					yield return null;
				}
				
				// 값 조정
				_prevExp = 0;
				_prevMaxExp = _currentMaxExp;
				_prevLevel = _currentLevel;
				
				// 레벨업 연출
				Vector3 targetScale = Vector3.one * 1.2f;
				iTween.ScaleTo(gameObject, iTween.Hash(
									"scale", targetScale, "islocal", true, 
									"time", 0.05f, 
									"easetype", iTween.EaseType.easeOutSine));
				iTween.ScaleTo(gameObject, iTween.Hash(
									"scale", Vector3.one, "islocal", true, 
									"time", 0.05f, "delay", 0.06f, 
									"easetype", iTween.EaseType.easeOutSine));
				
				UserLevelUpPopup popup = PopupBase.GetPopup<UserLevelUpPopup>(UIPopupNo.kUserLevelUpPopup);
				popup.OpenPopup(false, true, false);
				// The popup is given currentLevel - 1 and currentLevel, plus the user's tier.
				popup.SetData(_currentLevel-1, _currentLevel, GSingleton<StorageUser>.instance.userData.tier);
				
				ReleaseBlocker();
			}
			
			if(_prevExp != _currentExp)
			{
				float t = 0.0f;
				
				float lerpValue = 0.0f;
				int adjustLerpValue = 0;
				int startValue = _prevExp;
				
				while(t < 1.0f)
				{
				    // Runs at normal speed, so this phase takes the whole _directionTime.
				    t = Mathf.Clamp01(t + Time.deltaTime / _directionTime);
				    lerpValue = Mathf.Lerp(startValue, _currentExp, t);
					
				    adjustLerpValue = (int)( lerpValue + 0.5f );
					
				    if(_prevExp != adjustLerpValue)
				    {				
				    	_prevExp = adjustLerpValue;
						SetUI(_prevExp, _currentMaxExp, _currentLevel);
						SetGainTweenEffect();
					}
					
					if(_prevExp == _currentExp)
					{
						break;
					}
					
					yield return null;
				}
				
				_prevExp = _currentExp;
			}
			
			// This final redraw shows the target values even when neither phase ran.
			SetUI(_currentExp, _currentMaxExp, _currentLevel);
			#endregion 레벨업 방향 연출
		}
	}
}
