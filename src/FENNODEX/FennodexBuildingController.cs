using UnityEngine;
using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// 빌딩관련 컨트롤러
    /// </summary>
    
    public class FennodexBuildingController : FennodexObjControllerBase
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
        /// [외부호출] 데이터 갱신 후 바뀐점 체크해서 빌딩의 동그라미를 갱신시킨다.
        /// </summary>
        public override void UpdateController()
        {
            if (_objData != null)
            {
                SetDirection(_objData.curDirection);
                if (_progressBar != null)
                {
                    // Passes false as the last argument, unlike other callers that may pass true.
                    _progressBar.UpdateValue(_objData.curMaxShieldHP, _objData.curShieldHP, _objData.curHP, false);
                }
            }
        }
    }
}
