/*
 * Drives a camp object's death and damage presentation in battle. On death the HP bar is hidden
 * and a coroutine pulses the camp, shrinks it almost to nothing, and only then runs the base death
 * handling. It then widens the main camera's field of view by 7 degrees and finally sets
 * StorageBattle's isEndDirection flag. Damage shows an ally or enemy alert and punches the camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using QUADABEX;

namespace FENNODEX
{
    public class FennodexCampController : FennodexObjControllerBase
    {
        public float awakePlayTime = 0;
        
        
        /// <summary>
        /// [외부호출] 데이터 셋팅
        /// 사용자의 번호를 통해 적군의 정보인지, 우리 부대의 정보인지 판단한다.
        /// isAlly = true -> 아군
        /// isAlly = false -> 적군
        /// </summary>
        public override void Init(InGameSummonDataBase data)
        {
            base.Init(data);
            OnAnimation(_objData.state);
        }

        

        /// <summary>
        /// [상속으로 사용자 재정의] 유닛이 사망했을 경우
        /// </summary>
        protected override void OnDead()
        {
            
            // Base death handling is deferred to the coroutine, so it runs about 1.6 seconds later
            // (1 + 0.3 + 0.3), after the shrink has finished.
            _progressBar.DeactiveHpProgress();

            CampDestroyDirection(_objData.userNo);
        }

        /// <summary>
        /// [상송으로 사용자 재정의] 제거될때
        /// </summary>
        protected override void OnRemove()
        {
            // 지우질 마라.. 캠프가 지워지는 순간 이상해짐..
        }

        /// <summary>
        /// [상속으로 사용자 재정의] 영웅 대기
        /// </summary>
        protected override void OnSpecialIdle()
        {
            GetAnimator().Play(_aniList[UnitState.SpecialIdle], -1, 0);
        }

        /// <summary>
        /// [상송으로 사용자 재정의] 영웅 전진
        /// </summary>
        protected override void OnSpecialMove()
        {
            base.OnSpecialMove();
            // Re-shows the HP bar, which OnDead hides.
            _progressBar.ActiveHpProgress();
        }
        
        protected override void OnDamage()
        {
            base.OnDamage();
            bool isAlly =  false;
            // The alert side follows StorageBattle's view of the owner's user number, and the
            // camera punch here is twice the guard's strength.
            if( GSingleton<StorageBattle>.instance.IsAlly(_objData.userNo) ) isAlly = true;
            
            MonoSingleton<InGameUIDirectionController>.instance.EnableAlert(isAlly);
            _directingController.PunchCamera( Vector3.up *10f, 0.2f);
        }
        
       
        private void CampDestroyDirection(ulong destroyUserNo)
        {
            StartCoroutine( StartCampDestroyDirection(destroyUserNo) );
        }
        
        private IEnumerator StartCampDestroyDirection(ulong destroyUserNo)
        {
            yield return YieldUtil.GetWaitForSeconds(1f);
            bool isFOVComplete = false;
            iTween.PunchScale( gameObject, iTween.Hash( "amount", Vector3.one*0.3f, "islocal", true, "time", 0.4f ) );

            yield return YieldUtil.GetWaitForSeconds(0.3f);
            Vector3 targetScale = Vector3.one*0.01f;
            iTween.ScaleTo(gameObject,	iTween.Hash("scale", targetScale, "islocal", true, "time", 0.3f, "easeType", iTween.EaseType.easeInCubic));
          
            yield return YieldUtil.GetWaitForSeconds(0.3f);

            base.OnDead();
            
            // The target is 7 degrees wider than the current FOV. Each frame closes 3 × deltaTime
            // of the remaining gap: at 60 toward 67 with deltaTime 0.0167, the FOV moves 0.35 to
            // 60.35. Because it only approaches the target, the 0.02 tolerance below snaps it
            // there.
            float targetSize = Camera.main.fieldOfView + 7f;
            while(true)
            {
                yield return null;
                
                if(Camera.main.fieldOfView < targetSize)
                {
                    Camera.main.fieldOfView -= (Camera.main.fieldOfView - targetSize) * (Time.deltaTime *3f);
                }
                
                if(isFOVComplete == false && Camera.main.fieldOfView >= targetSize - 0.02f)
                {
                    Camera.main.fieldOfView = targetSize;

                    yield return new WaitForSeconds(0.05f);
                    isFOVComplete = true;

                    Camera.main.fieldOfView = targetSize;
                    
                    break;
                }
            }

             // Raised only once the FOV has settled, marking the end of the destroy presentation.
             GSingleton<StorageBattle>.instance.isEndDirection = true;
        }

        
        void CameraWalk(float duration)
        {
        }
    }
}
