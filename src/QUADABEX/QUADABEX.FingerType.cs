using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Finger draws a pointing hand; NotFinger draws lines, marked areas or text.
    /// </summary>
    public enum FingerType
    {
        NONE, // 0
        Finger,         // 손가락
        NotFinger,      // 선, 영역 표시, 텍스트
    }
}
