using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// 가디언 관련 컨트롤러
    /// </summary>
    
    public class FennodexGuardController : FennodexObjControllerBase
    {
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
            // Unlike the camp, this calls base death at once and spawns the revert effect where
            // the guardian stood.
            _progressBar.DeactiveHpProgress();
            base.OnDead();
            
            // 가디언이 대미지 입어서 사라짐.
            string effectPath = string.Empty;
            if( _objData.isAlly ) effectPath = "FX_Prefab/UnitRevert_blue";
            else effectPath = "FX_Prefab/UnitRevert_red";
            
             GameObject effectObj = ResourceLoader.CreatePrefab( effectPath  , transform.parent, false);
             effectObj.transform.localPosition = transform.localPosition;
        }
        
        protected override void OnDamage()
        {
            base.OnDamage();
            
            bool isAlly =  false;
            if( GSingleton<StorageBattle>.instance.IsAlly(_objData.userNo) ) isAlly = true;
            
            MonoSingleton<InGameUIDirectionController>.instance.EnableAlert(isAlly);
            // Half the camera punch of a camp hit.
            _directingController.PunchCamera( Vector3.up *5f, 0.2f);
        }
    }
}
