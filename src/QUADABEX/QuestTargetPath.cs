/*
 * Quest target paths numbered 1 to 3, with NONE = 0 as default.
 */
namespace QUADABEX {
    public enum QuestTargetPath {
        NONE = 0,
        // 훈련소
        Training = 1,
        // 일반
        Normal = 2,
        // 랭킹
        Ranking = 3,
    }
}
