#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  /// <summary>
  /// Side of a player. TEAM_NONE and None are other spellings of NONE_TD, and LEFT of TEAM_LEFT,
  /// as the callers write them.
  /// </summary>
  public enum TeamDirection
  {
    NONE_TD = 0,
    TEAM_LEFT = 1,
    TEAM_RIGHT = 2,
    TEAM_NONE = NONE_TD,
    None = NONE_TD,
    LEFT = TEAM_LEFT,
  }
}
#pragma warning restore 1591, 0612, 3021
