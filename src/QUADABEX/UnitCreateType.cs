/*
 * Creation kinds numbered 1 to 45, with NONE = 0 as default. Values 1 to 5 are the Common kinds
 * for unit, building, spell, camp and guard. Values from 6 up name specific kinds, and unit,
 * building and spell entries are interleaved rather than grouped.
 */
namespace QUADABEX
{
	public enum UnitCreateType
	{
		NONE = 0,

		UnitCommon = 1,
		BuildingCommon = 2,
		SpellCommon = 3,
		CampCommon = 4,
		GuardCommon = 5, 
		
		UnitDukeOfNuts = 6,
		UnitSwordFin = 7,
		UnitScorcher = 8,
		UnitGunter = 9,
		SpellTileAbsorption = 10,
		UnitSelfDestructiveness = 11,
		UnitHPSelfDestructiveness = 12,
		UnitSummonSelfDestructiveness = 13,
		UnitNeptr = 14,
		UnitRattleBalls = 15,

		BuildingKingOfMars = 16,
		UnitDeath = 17,
		UnitIceKing = 18,

		BuildingSkeletonTomb = 19,
		BuildingBananaGuardBarracks = 20,

		UnitFireWolfPup = 21,

		UnitBusinessMan = 22,
		UnitMarceline = 23,
		UnitEarlOfLemongrab = 24,
		UnitSkeleton = 25,
		UnitMrGus = 26,

		UnitBlossom = 27,
		UnitButtercup = 28,
		UnitBubbles = 29,
		UnitProhyasWarriorBM = 30,
		UnitVambreWarriorMM = 31,
		UnitXLR8 = 32,
		UnitGwenTennyson = 33,

		SpellChemicalXAntidote = 34,
		
		UnitStevenQuartzUniverse = 35,
		UnitPowerpuffGirls = 36,
		UnitUncleGrandpaRugby = 37,
		UnitPrincessBubblegum = 38,	

		SpellMovingSpeedIncreaseType = 39,
		SpellMovingSpeedDecreaseType = 40,

		SpellTheKeystoneOfBezel = 41,

		UnitIceBear = 42,
		UnitGrizzlyBear = 43,
		UnitPandaBear = 44,

		/// <summary>
		/// 45 is the highest value. Because the list is not grouped by kind, a new member needs a
		/// number that has not been taken, such as 46.
		/// </summary>
		BuildingFireWolfBarracks = 45,
	}
}
