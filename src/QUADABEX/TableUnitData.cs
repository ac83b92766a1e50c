/*
 * Builds one unit row from a tab-separated line of at least 49 fields, converting each column by
 * fixed position into typed fields exposed through read-only properties. Groups of optional
 * columns use the text "-1" to mean empty and are gathered into lists, so each list holds only the
 * filled slots, in column order. ChangeLocalizeData later swaps in a localized unit name, and
 * every other value stays as parsed.
 */
using System;
using System.Collections.Generic;

namespace QUADABEX
{    
	    
	        
	//----------------------------------------
	// Generic Script - Table
	//----------------------------------------

	public class TableUnitData
	{
		protected int _no;
		protected string _unitName;
		protected FlyingType _attackPossibleFlyingType;
		protected FlyingType _flyingType;
		protected int _minionNo;
		protected float _targetCount;
		protected float _strikeRange;
		protected float _attackSpeed;
		protected float _attackMinReach;
		protected float _attackReach;
		protected float _moveSpeed;
		protected float _eyesightRange;
		protected int _buildingLifeTime;
		protected int _statusEffect;
		protected UnitCreateType _createType;
		protected int _enemyUnitLink;
		protected string _resourceName;
		protected float _resourceSizeControl;
		protected string _attackUnitSound;
		protected float _attackUnitDelayTime;
		protected string _attackEffectSound;
		protected float _attackEffectDelayTime;
		protected string _hitSound;
		protected float _hitSoundDelayTime;
		protected string _moveSound;
		protected float _moveStartSoundDelayTime;
		protected float _moveLoopDelayTime;
		protected string _deadSound;
		protected float _deadSoundDelayTime;
		protected string _attackSkillSound;
		protected float _attackSkillSoundDelayTime;
		protected string _idleSkillSound;
		protected float _idleSkillSoundDelayTime;
		protected string _moveSkillSound;
		protected float _moveSkillSoundDelayTime;
        /// <summary>
        /// Filled from columns 3 to 5; holds zero to three entries.
        /// </summary>
        protected List<UnitSummonType> _attackPossibleSummonTypeList = new List<UnitSummonType>();
		/// <summary>
		/// Filled from columns 17 to 21; holds zero to five entries.
		/// </summary>
		protected List<StatusEffectImmunityType> _statusEffectImmunityList = new List<StatusEffectImmunityType>();
		/// <summary>
		/// Raw text of columns 23 to 28, kept unconverted; zero to six entries.
		/// </summary>
		protected List<string> _propertyValueList = new List<string>();

		/// <summary>
		/// Indexes splitData up to 48, so a shorter row throws IndexOutOfRangeException, and a
		/// numeric cell that fails to parse throws FormatException. Enum casts have no range check.
		/// </summary>
		public TableUnitData(string[] splitData)
		{
			_no = Convert.ToInt32(splitData[0]);
			_unitName = splitData[1];
			_attackPossibleFlyingType = (FlyingType)(Convert.ToInt32(splitData[2]));
			// Only the exact text "-1" counts as empty; any other value is parsed and cast.
			if (splitData[3] != "-1")
				_attackPossibleSummonTypeList.Add((UnitSummonType)(Convert.ToInt32(splitData[3])));
			if (splitData[4] != "-1")
				_attackPossibleSummonTypeList.Add((UnitSummonType)(Convert.ToInt32(splitData[4])));
			if (splitData[5] != "-1")
				_attackPossibleSummonTypeList.Add((UnitSummonType)(Convert.ToInt32(splitData[5])));
			_flyingType = (FlyingType)(Convert.ToInt32(splitData[6]));
			_minionNo = Convert.ToInt32(splitData[7]);
			// The table is read with the invariant culture (TableSingleton), so the sheet's
			// decimal point reads the same on every device.
			_targetCount = Convert.ToSingle(splitData[8]);
			_strikeRange = Convert.ToSingle(splitData[9]);
			_attackSpeed = Convert.ToSingle(splitData[10]);
			_attackMinReach = Convert.ToSingle(splitData[11]);
			_attackReach = Convert.ToSingle(splitData[12]);
			_moveSpeed = Convert.ToSingle(splitData[13]);
			_eyesightRange = Convert.ToSingle(splitData[14]);
			_buildingLifeTime = Convert.ToInt32(splitData[15]);
			_statusEffect = Convert.ToInt32(splitData[16]);
			// Empty slots leave no gap: with columns 17 to 21 reading "2", "-1", "5", "-1", "-1"
			// the list becomes [2, 5], so a list index does not map back to a column.
			if (splitData[17] != "-1")
				_statusEffectImmunityList.Add((StatusEffectImmunityType)(Convert.ToInt32(splitData[17])));
			if (splitData[18] != "-1")
				_statusEffectImmunityList.Add((StatusEffectImmunityType)(Convert.ToInt32(splitData[18])));
			if (splitData[19] != "-1")
				_statusEffectImmunityList.Add((StatusEffectImmunityType)(Convert.ToInt32(splitData[19])));
			if (splitData[20] != "-1")
				_statusEffectImmunityList.Add((StatusEffectImmunityType)(Convert.ToInt32(splitData[20])));
			if (splitData[21] != "-1")
				_statusEffectImmunityList.Add((StatusEffectImmunityType)(Convert.ToInt32(splitData[21])));
			_createType = (UnitCreateType)(Convert.ToInt32(splitData[22]));
			// These values are added as strings, so any conversion is left to the code that reads
			// propertyValueList.
			if (splitData[23] != "-1")
				_propertyValueList.Add(splitData[23]);
			if (splitData[24] != "-1")
				_propertyValueList.Add(splitData[24]);
			if (splitData[25] != "-1")
				_propertyValueList.Add(splitData[25]);
			if (splitData[26] != "-1")
				_propertyValueList.Add(splitData[26]);
			if (splitData[27] != "-1")
				_propertyValueList.Add(splitData[27]);
			if (splitData[28] != "-1")
				_propertyValueList.Add(splitData[28]);
			_enemyUnitLink = Convert.ToInt32(splitData[29]);
			// From here the columns alternate sound name and delay time, except the move sound,
			// which is followed by two delay values.
			_resourceName = splitData[30];
			_resourceSizeControl = Convert.ToSingle(splitData[31]);
			_attackUnitSound = splitData[32];
			_attackUnitDelayTime = Convert.ToSingle(splitData[33]);
			_attackEffectSound = splitData[34];
			_attackEffectDelayTime = Convert.ToSingle(splitData[35]);
			_hitSound = splitData[36];
			_hitSoundDelayTime = Convert.ToSingle(splitData[37]);
			_moveSound = splitData[38];
			_moveStartSoundDelayTime = Convert.ToSingle(splitData[39]);
			_moveLoopDelayTime = Convert.ToSingle(splitData[40]);
			_deadSound = splitData[41];
			_deadSoundDelayTime = Convert.ToSingle(splitData[42]);
			_attackSkillSound = splitData[43];
			_attackSkillSoundDelayTime = Convert.ToSingle(splitData[44]);
			_idleSkillSound = splitData[45];
			_idleSkillSoundDelayTime = Convert.ToSingle(splitData[46]);
			_moveSkillSound = splitData[47];
			_moveSkillSoundDelayTime = Convert.ToSingle(splitData[48]);
		}

		public int no
		{
			get { return _no; }
		}

		public string unitName
		{
			get { return _unitName; }
		}

		public FlyingType attackPossibleFlyingType
		{
			get { return _attackPossibleFlyingType; }
		}

		/// <summary>
		/// Returns the stored list itself, so changes made by a caller persist in this row.
		/// </summary>
		public List<UnitSummonType> attackPossibleSummonTypeList
		{
			get { return _attackPossibleSummonTypeList; }
		}

		public FlyingType flyingType
		{
			get { return _flyingType; }
		}

		public int minionNo
		{
			get { return _minionNo; }
		}

		public float targetCount
		{
			get { return _targetCount; }
		}

		public float strikeRange
		{
			get { return _strikeRange; }
		}

		public float attackSpeed
		{
			get { return _attackSpeed; }
		}

		public float attackMinReach
		{
			get { return _attackMinReach; }
		}

		public float attackReach
		{
			get { return _attackReach; }
		}

		public float moveSpeed
		{
			get { return _moveSpeed; }
		}

		public float eyesightRange
		{
			get { return _eyesightRange; }
		}

		public int buildingLifeTime
		{
			get { return _buildingLifeTime; }
		}

		public int statusEffect
		{
			get { return _statusEffect; }
		}

		public List<StatusEffectImmunityType> statusEffectImmunityList
		{
			get { return _statusEffectImmunityList; }
		}

		public UnitCreateType createType
		{
			get { return _createType; }
		}

		public List<string> propertyValueList
		{
			get { return _propertyValueList; }
		}

		public int enemyUnitLink
		{
			get { return _enemyUnitLink; }
		}

		public string resourceName
		{
			get { return _resourceName; }
		}

		public float resourceSizeControl
		{
			get { return _resourceSizeControl; }
		}

		public string attackUnitSound
		{
			get { return _attackUnitSound; }
		}

		public float attackUnitDelayTime
		{
			get { return _attackUnitDelayTime; }
		}

		public string attackEffectSound
		{
			get { return _attackEffectSound; }
		}

		public float attackEffectDelayTime
		{
			get { return _attackEffectDelayTime; }
		}

		public string hitSound
		{
			get { return _hitSound; }
		}

		public float hitSoundDelayTime
		{
			get { return _hitSoundDelayTime; }
		}

		public string moveSound
		{
			get { return _moveSound; }
		}

		public float moveStartSoundDelayTime
		{
			get { return _moveStartSoundDelayTime; }
		}

		public float moveLoopDelayTime
		{
			get { return _moveLoopDelayTime; }
		}

		public string deadSound
		{
			get { return _deadSound; }
		}

		public float deadSoundDelayTime
		{
			get { return _deadSoundDelayTime; }
		}

		public string attackSkillSound
		{
			get { return _attackSkillSound; }
		}

		public float attackSkillSoundDelayTime
		{
			get { return _attackSkillSoundDelayTime; }
		}

		public string idleSkillSound
		{
			get { return _idleSkillSound; }
		}

		public float idleSkillSoundDelayTime
		{
			get { return _idleSkillSoundDelayTime; }
		}

		public string moveSkillSound
		{
			get { return _moveSkillSound; }
		}

		public float moveSkillSoundDelayTime
		{
			get { return _moveSkillSoundDelayTime; }
		}

        /// <summary>
        /// Only the first value is used, and only the unit name changes; an empty list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void ChangeLocalizeData(List<string> localizeString)
        {
			_unitName = localizeString[0];
		}
    }

}
