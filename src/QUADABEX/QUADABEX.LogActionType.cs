using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Kind of action in an activity log entry.
    /// </summary>
    public enum LogActionType
    {
        NONE, // 0
        Admission, // 입장
        Buy, // 구매
        Collection, // 수집
        Donation, // 기부
        Give, // 지급
        Open, // 오픈
        Reward, // 보상
        Upgrade, // 업그레이드
    }
}
