/*
 * Numbers the PvP server's error outcomes from 0 to 16, with NONE_E at zero, so a
 * default-initialised ErrorCode means no error.
 */
#pragma warning disable 1591, 0612, 3021
namespace Protocol
{
  /// <summary>
  /// PvP server error; (int)value is the key into TablePvpServerError.
  /// </summary>
  public enum ErrorCode
  {
    NONE_E = 0,
    UNHANDLED = 1,
    NETWORK_TIMEOUT = 2,
    NETWORK_BAD_CONDITION = 3,
    NOT_MATCHED_GAMEDATA = 4,
    ABUSING_DOUBT = 5,
    MATCHING_FAILED = 6,
    GAMESTART_FAILED = 7,
    GAMERESULT_FAILED = 8,
    SUMMON_FAILED = 9,
    SUMMON_NOT_ENOUGH_MANA = 10,
    TILECHANGE_FAILED = 11,
    TILECHANGE_ALREADY_CHANGED = 12,
    TILECHANGE_ALREADY_VOTING = 13,
    DESTROYUNIT_FAILED = 14,
    PLUNDERCARD_FAILED = 15,
    /// <summary>
    /// PLUNDERCARD_WRONG_PICK is the highest value, so valid codes span 0 to 16.
    /// </summary>
    PLUNDERCARD_WRONG_PICK = 16,
  }
}
#pragma warning restore 1591, 0612, 3021
