/*
 * A pause state with NONE = 0 as default, then Pause and NotPause.
 */
namespace QUADABEX {
    public enum PauseType {
        NONE = 0,
        Pause = 1,
        NotPause = 2,
    }
}
