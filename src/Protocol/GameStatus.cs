/*
 * Four game status values numbered 0 to 3, with WAIT as the zero default.
 */
#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  public enum GameStatus
  {
    WAIT = 0,
    SUCCEED = 1,
    CANCEL = 2,
    RECONN = 3,
  }
}
#pragma warning restore 1591, 0612, 3021
