/*
 * A BoosterPackContainInfo subtype that adds no members, so league reward tooltips can find it by
 * its own type.
 */
namespace FENNODEX {
  public class LeagueRewardContainInfo : BoosterPackContainInfo {
  }
}
