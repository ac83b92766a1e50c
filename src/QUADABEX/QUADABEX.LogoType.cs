using QUADABEX;

namespace QUADABEX
{
    /// <summary>
    /// Parts of a kingdom emblem. Each shape has its own colour entry next to it.
    /// </summary>
    public enum LogoType
    {
        NONE, // 0
        Pattern,            // 무늬
        PatternColor,       // 무늬 컬러
        Symbol,             // 심볼
        SymbolColor,        // 심볼 컬러
        Border              // 테두리
    }
}
