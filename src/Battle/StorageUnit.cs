using System;
using System.Collections.Generic;
using QUADABEX;
using UnityEngine;
using Debug = QUADABEX.Debug;

/// <summary>
/// Animation and hit timings of every unit, building and spell, by unit table number. The unit
/// prefabs carried them once; they are read from "unitcontroller/UnitController", a sheet shipped
/// with the game as the tables are (tab separated, header row, "-1" for an empty cell).
/// Columns: 0 unit no; 1 attack animation time; 2 attack (bullet) trigger time; 3 attack damage
/// trigger time; 4-6 attack multi-hit times; 7-8 attack bullet move types; 9 special animation
/// time; 10 special trigger time; 11 special damage trigger time; 12-14 special multi-hit times;
/// 15-16 special bullet move types; 17 camp awake time. Times are in seconds.
/// </summary>
public class StorageUnit : GSingleton<StorageUnit>
{
    private const string DATA_PATH = "unitcontroller/UnitController";

    private Dictionary<int, UnitControllerData> _unitControllerDataDictionary;
    private Dictionary<int, SpellControllerData> _spellControllerDataDictionary;

    /// <summary>
    /// Called for each unit the battle preloads. The timings come from the sheet, so the preloaded
    /// object is not read; the sheet is loaded if it was not yet.
    /// </summary>
    public void AddUnitControllerData(UnitSummonType summonType, int unitTableNo, GameObject unitObject)
    {
        LoadData();
        if (summonType == UnitSummonType.Spell ? _spellControllerDataDictionary.ContainsKey(unitTableNo) == false : _unitControllerDataDictionary.ContainsKey(unitTableNo) == false)
        {
            Debug.LogError("[StorageUnit] AddUnitControllerData, no timings for unit " + unitTableNo);
        }
    }

    public UnitControllerData GetUnitControllerData(int unitTableNo)
    {
        LoadData();
        UnitControllerData data;
        _unitControllerDataDictionary.TryGetValue(unitTableNo, out data);
        return data;
    }

    public SpellControllerData GetSpellControllerData(int unitTableNo)
    {
        LoadData();
        SpellControllerData data;
        _spellControllerDataDictionary.TryGetValue(unitTableNo, out data);
        return data;
    }

    private void LoadData()
    {
        if (_unitControllerDataDictionary != null)
        {
            return;
        }

        _unitControllerDataDictionary = new Dictionary<int, UnitControllerData>();
        _spellControllerDataDictionary = new Dictionary<int, SpellControllerData>();

        TextAsset textAsset = ResourceLoader.LoadResource<TextAsset>(DATA_PATH, true);
        string[] lines = textAsset.text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = lines[i].Split('\r')[0].Split('\t');
            if (values.Length <= 1)
            {
                continue;
            }

            int no = Convert.ToInt32(values[0]);
            _unitControllerDataDictionary.Add(no, new UnitControllerData(values));
            _spellControllerDataDictionary.Add(no, new SpellControllerData(values));
        }
    }

    internal static float ReadTime(string value)
    {
        return value == "-1" ? 0f : Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    internal static List<float> ReadTimeList(string[] values, int first, int count)
    {
        List<float> list = new List<float>();
        for (int i = first; i < first + count; i++)
        {
            if (values[i] != "-1")
            {
                list.Add(ReadTime(values[i]));
            }
        }

        return list;
    }

    internal static List<BulletMoveType> ReadBulletMoveTypeList(string[] values, int first, int count)
    {
        List<BulletMoveType> list = new List<BulletMoveType>();
        for (int i = first; i < first + count; i++)
        {
            if (values[i] != "-1")
            {
                list.Add((BulletMoveType)Convert.ToInt32(values[i]));
            }
        }

        return list;
    }
}

/// <summary>
/// A unit's (or building's or camp's) attack and special attack timings, in seconds.
/// </summary>
public class UnitControllerData
{
    public UnitControllerData(string[] values)
    {
        attackAnimationTime = StorageUnit.ReadTime(values[1]);
        attackTriggerTime = StorageUnit.ReadTime(values[2]);
        attackDamageTriggerTime = StorageUnit.ReadTime(values[3]);
        attackMultiTriggerTimeList = StorageUnit.ReadTimeList(values, 4, 3);
        attackBulletMoveTypeList = StorageUnit.ReadBulletMoveTypeList(values, 7, 2);
        specialAnimationTime = StorageUnit.ReadTime(values[9]);
        specialAttackTriggerTime = StorageUnit.ReadTime(values[10]);
        specialDamageTriggerTime = StorageUnit.ReadTime(values[11]);
        specialMultiTriggerTimeList = StorageUnit.ReadTimeList(values, 12, 3);
        specialBulletMoveTypeList = StorageUnit.ReadBulletMoveTypeList(values, 15, 2);
        if (values[17] != "-1")
        {
            addCampData = new CampData(StorageUnit.ReadTime(values[17]));
        }
    }

    public float attackAnimationTime { get; private set; }
    public float attackTriggerTime { get; private set; }
    public float attackDamageTriggerTime { get; private set; }
    public List<float> attackMultiTriggerTimeList { get; private set; }
    public List<BulletMoveType> attackBulletMoveTypeList { get; private set; }
    public float specialAnimationTime { get; private set; }
    public float specialAttackTriggerTime { get; private set; }
    public float specialDamageTriggerTime { get; private set; }
    public List<float> specialMultiTriggerTimeList { get; private set; }
    public List<BulletMoveType> specialBulletMoveTypeList { get; private set; }

    /// <summary>
    /// Camps only: how long a camp takes to wake before it fights.
    /// </summary>
    public CampData addCampData { get; private set; }

    public class CampData
    {
        public CampData(float awakePlayTime_)
        {
            awakePlayTime = awakePlayTime_;
        }

        public float awakePlayTime { get; private set; }
    }
}

/// <summary>
/// A spell's hit timings, in seconds.
/// </summary>
public class SpellControllerData
{
    public SpellControllerData(string[] values)
    {
        attackTriggerTime = StorageUnit.ReadTime(values[2]);
        attackMultiTriggerTimeList = StorageUnit.ReadTimeList(values, 4, 3);
    }

    public float attackTriggerTime { get; private set; }
    public List<float> attackMultiTriggerTimeList { get; private set; }
}
