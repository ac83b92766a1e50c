/*
 * Values for GameResultReq.EndType; TIMEOUT is zero, the value decoding resets to.
 */
#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  public enum GameEndType
  {
    TIMEOUT = 0,
    COLDGAME = 1,
  }
}
#pragma warning restore 1591, 0612, 3021
