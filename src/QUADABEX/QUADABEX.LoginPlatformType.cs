using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Account provider used to sign in; Guest means no outside account.
    /// </summary>
    public enum LoginPlatformType
    {
        NONE, // 0
        Guest, // 게스트
        Google, // 구글
        Apple, // 애플
        Facebook // 페이스북
    }
}
