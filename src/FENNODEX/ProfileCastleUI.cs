/*
 * Fills a profile panel with the player's level and with the hit points, range, attack speed and
 * damage of the castle and guardian units for the player's tier. Initialize indexes the child
 * widgets once into two nested dictionaries, keyed first by stat row and then by part within the
 * row. RefreshUI reads _profileData and the game tables and writes the value labels, so Initialize
 * must run before it.
 */
using System.Collections;
using System.Collections.Generic;

namespace FENNODEX
{
	public class ProfileCastleUI : ProfileBase
	{
		/// <summary>
		/// Keys of the panel's children as returned by TREE.GetChildList.
		/// </summary>
		private enum CastleInfoParts
		{
			kUserLevel = 1,
			kCastleStatInfo = 2,
			kGuardianStatInfo = 3,
		}

		/// <summary>
		/// Row keys inside each stat group; the castle and guardian groups use the same layout.
		/// </summary>
		private enum StatInfoParts
		{
			kHitPoint = 1,
			kRange = 2,
			kHitSpeed = 3,
			kDamage = 4,
		}

		private enum StatParts
		{
			kIcon = 1,
			kStatName = 2,
			kStatValue = 3,
		}

		private UILabel						_userLevelLabel;

		/// <summary>
		/// Maps a stat row key to that row's widgets, keyed by StatParts. Only kStatValue is
		/// written here.
		/// </summary>
		private Dictionary<int, Dictionary<int, UIWidget>>		_userLevelInfoCastleStatDictionary = new Dictionary<int, Dictionary<int, UIWidget>>();
		private Dictionary<int, Dictionary<int, UIWidget>>		_userLevelInfoGuardianStatDictionary = new Dictionary<int, Dictionary<int, UIWidget>>();

		public ProfileCastleUI() {}

		#region Public
		#region Public Initialize Function

		/// <summary>
		/// Each child of the castle and guardian groups becomes one entry holding its own child
		/// widgets. Dictionary.Add throws on a repeated key, so a second Initialize call on the
		/// same instance fails.
		/// </summary>
		public override void Initialize()
		{
			Dictionary<int, UnityEngine.GameObject>	parts = TREE.GetChildList<UnityEngine.GameObject>(gameObject);

			_userLevelLabel			= parts[(int)CastleInfoParts.kUserLevel].GetComponent<UILabel>();

			Dictionary<int, UnityEngine.GameObject>	castleStatDictionary = TREE.GetChildList<UnityEngine.GameObject>(parts[(int)CastleInfoParts.kCastleStatInfo]);
			IDictionaryEnumerator enumerator = castleStatDictionary.GetEnumerator();

			UnityEngine.GameObject	parent = null;
			while(enumerator.MoveNext())
			{
				parent = enumerator.Value as UnityEngine.GameObject;
				_userLevelInfoCastleStatDictionary.Add((int)enumerator.Key, TREE.GetChildList<UIWidget>(parent));
			}

			Dictionary<int, UnityEngine.GameObject>	guardianStatDictionary = TREE.GetChildList<UnityEngine.GameObject>(parts[(int)CastleInfoParts.kGuardianStatInfo]);
			enumerator = guardianStatDictionary.GetEnumerator();
			while(enumerator.MoveNext())
			{
				parent = enumerator.Value as UnityEngine.GameObject;
				_userLevelInfoGuardianStatDictionary.Add((int)enumerator.Key, TREE.GetChildList<UIWidget>(parent));
			}
			_isInitialize = true;
		}

		#endregion Public Initialize Function

		#region Public Refresh UI

		public override void RefreshUI()
		{
			_userLevelLabel.text				= _profileData.userLevel.ToString();

			// Stat rows are zero-based while levels start at 1, so level 3 reads
			// statTableLinkList[2].
			int userLevel = _profileData.userLevel - 1;

			UILabel	statLabel = null;			

			// Load Castle Info
			QUADABEX.TableCardData castleTableCardData = QUADABEX.TableCard.GetData(QUADABEX.TableLadderTier.GetCastleUnitNo((int)_profileData.userTier));
			// Only the first linked unit and the first stat control of the card are read. Together
			// with the tier lookup above, they lead to the stat row for this level.
			QUADABEX.TableUnitData castleTableUnitData = QUADABEX.TableUnit.GetData(castleTableCardData.unitLinkList[0]);
			QUADABEX.TableUnitStatControlData castleTableUnitStatControlData = QUADABEX.TableUnitStatControl.GetData(castleTableCardData.unitLinkStatList[0]);
			QUADABEX.TableUnitStatData castleTableUnityStatData = QUADABEX.TableUnitStat.GetData(castleTableUnitStatControlData.statTableLinkList[userLevel]);

			// Hit points and damage come from the level's stat row. Range and attack speed come
			// from the unit row, so they do not change with level.
			statLabel					= _userLevelInfoCastleStatDictionary[(int)StatInfoParts.kHitPoint][(int)StatParts.kStatValue] as UILabel;
			statLabel.text				= castleTableUnityStatData.baseHp.ToString();

			statLabel					= _userLevelInfoCastleStatDictionary[(int)StatInfoParts.kRange][(int)StatParts.kStatValue] as UILabel;
			statLabel.text				= castleTableUnitData.attackReach.ToString();

			statLabel					= _userLevelInfoCastleStatDictionary[(int)StatInfoParts.kHitSpeed][(int)StatParts.kStatValue] as UILabel;
			statLabel.text				= castleTableUnitData.attackSpeed.ToString();

			statLabel					= _userLevelInfoCastleStatDictionary[(int)StatInfoParts.kDamage][(int)StatParts.kStatValue] as UILabel;
			statLabel.text				= castleTableUnityStatData.attack.ToString();


			// Load Guardian Info
			QUADABEX.TableCardData guardianTableCardData = QUADABEX.TableCard.GetData(QUADABEX.TableLadderTier.GetGuardianUnitNo((int)_profileData.userTier));
			// The guardian follows the same chain as the castle, starting from GetGuardianUnitNo
			// for the same tier.
			QUADABEX.TableUnitData guardianTableUnitData = QUADABEX.TableUnit.GetData(guardianTableCardData.unitLinkList[0]);
			QUADABEX.TableUnitStatControlData guardianTableUnitStatControlData = QUADABEX.TableUnitStatControl.GetData(guardianTableCardData.unitLinkStatList[0]);
			QUADABEX.TableUnitStatData guardianTableUnitStatData = QUADABEX.TableUnitStat.GetData(guardianTableUnitStatControlData.statTableLinkList[userLevel]);

			statLabel					= _userLevelInfoGuardianStatDictionary[(int)StatInfoParts.kHitPoint][(int)StatParts.kStatValue] as UILabel;
			statLabel.text				= guardianTableUnitStatData.baseHp.ToString();

			statLabel					= _userLevelInfoGuardianStatDictionary[(int)StatInfoParts.kRange][(int)StatParts.kStatValue] as UILabel;
			statLabel.text				= guardianTableUnitData.attackReach.ToString();

			statLabel					= _userLevelInfoGuardianStatDictionary[(int)StatInfoParts.kHitSpeed][(int)StatParts.kStatValue] as UILabel;
			statLabel.text				= guardianTableUnitData.attackSpeed.ToString();

			statLabel					= _userLevelInfoGuardianStatDictionary[(int)StatInfoParts.kDamage][(int)StatParts.kStatValue] as UILabel;
			statLabel.text				= guardianTableUnitStatData.attack.ToString();

		}
		
		#endregion Public Refresh UI

		#endregion Public
	}
}
