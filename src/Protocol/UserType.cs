/*
 * Kind of user: none, a player or an observer.
 */
#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  public enum UserType
  {
    NONE_UT = 0,
    PLAYER = 1,
    OBSERVER = 2,
  }
}
#pragma warning restore 1591, 0612, 3021
