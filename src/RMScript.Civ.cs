/*
 * Holds per-civilisation tables of military buildings, of the units each building trains by age,
 * and of wall and gate techs, and answers lookups for a player against them. UtilsGT_PreInit fills
 * every table once, and it must run before any UtilsCH_ helper, because each helper indexes a
 * table directly. A player's row is found by matching GetPlayerCiv against m_CivNameArray. A civ
 * that is not in that array gives index -1, and the table lookup then throws
 * IndexOutOfRangeException. UtilsCH_UpgradeTech creates a new trigger on each call and fills it
 * with tech-status effects.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// A military building of a civilisation, by kind (INF01, INF02, ARC01, CAV01).
/// </summary>
public class FactoryTechInfo {
    /// <summary>
    /// Kind code, such as "INF01", compared by UtilsCH_GetCivFactory with its type argument. It is
    /// also the same code that UnitTechInfo.mType uses to tie a unit to its building.
    /// </summary>
    public string mType;
    public string mProto;

    public FactoryTechInfo(string type, string proto) {
        mType = type;
        mProto = proto;
    }
}

/// <summary>
/// A unit trained at the factory of kind mType, from age mAge (1 to 4).
/// </summary>
public class UnitTechInfo {
    public string mType;
    /// <summary>
    /// Compared inclusively with minAge and maxAge in UtilsCH_GetCivUnitBuiltBy, so a unit of age 3
    /// matches the range 2 to 3 and also 3 to 3.
    /// </summary>
    public int mAge;
    public string mProto;

    public UnitTechInfo(string type, int age, string proto) {
        mType = type;
        mAge = age;
        mProto = proto;
    }
}

/// <summary>
/// A wall or gate tech and the wall level (TechLevelSet.WAL_TechLevel) that sets it active.
/// </summary>
public class MiscTechInfo {
    /// <summary>
    /// A tech is activated when mLevel &lt;= WAL_TechLevel, so level 2 activates the level 1 and
    /// level 2 entries of the civ's list.
    /// </summary>
    public int mLevel;
    public int mTechID;

    public MiscTechInfo(int level, int techID) {
        mLevel = level;
        mTechID = techID;
    }
}

public class MilestoneTechInfo {
}

public struct TechLevelSet {
    /// <summary>
    /// Only this field is read, by UtilsCH_UpgradeTech. A value of 0 or less activates nothing,
    /// since every level in m_MISC_TECH is at least 1.
    /// </summary>
    public int WAL_TechLevel;
}

public partial class RMScript : RandomMap {

    /// <summary>
    /// Fills the civilisation tables that the UtilsCH helpers read. Each table is indexed like
    /// m_CivNameArray.
    /// </summary>
    void UtilsGT_PreInit() {
        // The flag makes later calls return at once, so the tables are built only on the first
        // call and are not replaced after that.
        if (_gtPreInitComplete) {
            return;
        }
        _gtPreInitComplete = true;

        // A civ's position here is its index in m_CivPrefixArray, m_MILITARY_FACTORIES,
        // m_MILITARY_UNITS and m_MISC_TECH. A new civ therefore needs an entry at the same
        // position in every one of them.
        m_CivNameArray = new string[] { "Egyptian", "Babylonian" };
        m_CivPrefixArray = new string[] { "Eg", "Ba" };
        // The factory rows are built from the prefix. For example, "Eg" gives "Eg_Bldg_Barracks",
        // "Eg_Bldg_Fortress", "Eg_Bldg_ArcheryRange" and "Eg_Bldg_Stable".
        m_MILITARY_FACTORIES = new List<FactoryTechInfo>[m_CivPrefixArray.Length];
        for (int civ = 0; civ < m_CivPrefixArray.Length; ++civ) {
            string prefix = m_CivPrefixArray[civ];
            m_MILITARY_FACTORIES[civ] = new List<FactoryTechInfo>(new FactoryTechInfo[] {
                new FactoryTechInfo("INF01", prefix + "_Bldg_Barracks"),
                new FactoryTechInfo("INF02", prefix + "_Bldg_Fortress"),
                new FactoryTechInfo("ARC01", prefix + "_Bldg_ArcheryRange"),
                new FactoryTechInfo("CAV01", prefix + "_Bldg_Stable") });
        }

        // Unlike the factories, the units are written out per civ, so this array's order must
        // follow m_CivNameArray by hand: Egyptian first, then Babylonian.
        m_MILITARY_UNITS = new List<UnitTechInfo>[] {
            new List<UnitTechInfo>(new UnitTechInfo[] {
                new UnitTechInfo("INF01", 1, "Eg_Inf_NomadInf_C"),
                new UnitTechInfo("INF01", 2, "Eg_Inf_Axeman"),
                new UnitTechInfo("INF01", 3, "Eg_Inf_Spearman"),
                new UnitTechInfo("INF02", 4, "Eg_Inf_Khopesh"),
                new UnitTechInfo("ARC01", 2, "Eg_Arc_Slinger"),
                new UnitTechInfo("ARC01", 3, "Eg_Arc_Bowman"),
                new UnitTechInfo("ARC01", 4, "Eg_Arc_ElephantArcher"),
                new UnitTechInfo("CAV01", 2, "Eg_Cav_Camel"),
                new UnitTechInfo("CAV01", 3, "Eg_Cav_Chariot"),
                new UnitTechInfo("CAV01", 4, "Eg_Cav_WarElephant") }),
            new List<UnitTechInfo>(new UnitTechInfo[] {
                new UnitTechInfo("INF01", 1, "Ba_Inf_ShieldBearer"),
                new UnitTechInfo("INF01", 2, "Ba_Inf_Spearman"),
                new UnitTechInfo("INF01", 3, "Ba_Inf_RoyalGuard"),
                new UnitTechInfo("INF02", 4, "Ba_Inf_Immortal"),
                new UnitTechInfo("ARC01", 2, "Ba_Arc_Slinger"),
                new UnitTechInfo("ARC01", 3, "Ba_Arc_Bowman"),
                new UnitTechInfo("ARC01", 4, "Ba_Arc_CompositeBowman"),
                new UnitTechInfo("CAV01", 2, "Ba_Cav_Scout"),
                new UnitTechInfo("CAV01", 3, "Ba_Cav_Chariot"),
                new UnitTechInfo("CAV01", 4, "Ba_Cav_Cataphract") }) };

        // Each civ lists one tech ID per wall level 1 to 3. For example, Babylonian gives 1502,
        // 1504 and 1505.
        m_MISC_TECH = new List<MiscTechInfo>[] {
            new List<MiscTechInfo>(new MiscTechInfo[] { new MiscTechInfo(1, 1500), new MiscTechInfo(2, 1501), new MiscTechInfo(3, 1503) }),
            new List<MiscTechInfo>(new MiscTechInfo[] { new MiscTechInfo(1, 1502), new MiscTechInfo(2, 1504), new MiscTechInfo(3, 1505) }) };
    }

    void UtilsGT_Init() {
        if (_gtInitComplete) {
            return;
        }
        _gtInitComplete = true;
    }

    int UtilsCH_GetCivIndex(int playerID) {
        return Array.IndexOf(m_CivNameArray, GetPlayerCiv(playerID));
    }

    string UtilsCH_GetCivFactory(int playerID, string type) {
        // Returns the first entry whose kind matches, and "" when the kind is not listed for the
        // civ.
        foreach (FactoryTechInfo factory in m_MILITARY_FACTORIES[UtilsCH_GetCivIndex(playerID)]) {
            if (factory.mType == type) {
                return factory.mProto;
            }
        }
        return "";
    }

    /// <summary>
    /// One unit, drawn at random, of those trained at the factory of that kind from an age
    /// between minAge and maxAge; "" when there is none.
    /// </summary>
    string UtilsCH_GetCivUnitBuiltBy(int playerID, string type, int minAge, int maxAge) {
        // Example: for an Egyptian player, "ARC01" with ages 2 to 3 collects Eg_Arc_Slinger and
        // Eg_Arc_Bowman. The draw is then made between index 0 and index 1.
        List<string> units = new List<string>();
        foreach (UnitTechInfo unit in m_MILITARY_UNITS[UtilsCH_GetCivIndex(playerID)]) {
            if (unit.mType == type && unit.mAge >= minAge && unit.mAge <= maxAge) {
                units.Add(unit.mProto);
            }
        }
        // Returning here keeps GetRandomInt from being called with an upper bound of -1. For
        // example, "INF02" with maxAge 3 matches nothing, because the only INF02 unit is age 4.
        if (units.Count == 0) {
            return "";
        }
        return units[GetRandomInt(0, units.Count - 1)];
    }

    /// <summary>
    /// Each of these wrappers fixes the kind code. For example, an Egyptian player's INF02 gives
    /// "Eg_Bldg_Fortress".
    /// </summary>
    string UtilsCH_GetCivFactory_INF01(int playerID) {
        return UtilsCH_GetCivFactory(playerID, "INF01");
    }

    string UtilsCH_GetCivFactory_INF02(int playerID) {
        return UtilsCH_GetCivFactory(playerID, "INF02");
    }

    string UtilsCH_GetCivFactory_ARC01(int playerID) {
        return UtilsCH_GetCivFactory(playerID, "ARC01");
    }

    string UtilsCH_GetCivFactory_CAV01(int playerID) {
        return UtilsCH_GetCivFactory(playerID, "CAV01");
    }

    /// <summary>
    /// Each of these wrappers fixes the kind code and passes the age range through unchanged.
    /// </summary>
    string UtilsCH_GetCivUnitBuiltBy_INF01(int playerID, int minAge, int maxAge) {
        return UtilsCH_GetCivUnitBuiltBy(playerID, "INF01", minAge, maxAge);
    }

    string UtilsCH_GetCivUnitBuiltBy_INF02(int playerID, int minAge, int maxAge) {
        return UtilsCH_GetCivUnitBuiltBy(playerID, "INF02", minAge, maxAge);
    }

    string UtilsCH_GetCivUnitBuiltBy_ARC01(int playerID, int minAge, int maxAge) {
        return UtilsCH_GetCivUnitBuiltBy(playerID, "ARC01", minAge, maxAge);
    }

    string UtilsCH_GetCivUnitBuiltBy_CAV01(int playerID, int minAge, int maxAge) {
        return UtilsCH_GetCivUnitBuiltBy(playerID, "CAV01", minAge, maxAge);
    }

    /// <summary>
    /// A trigger that sets active the player's wall and gate techs up to techLevel.WAL_TechLevel.
    /// </summary>
    void UtilsCH_UpgradeTech(int playerID, TechLevelSet techLevel) {
        // The running index gives each call its own trigger name, such as UtilsCH_UPGRADE_TECH_0
        // and then UtilsCH_UPGRADE_TECH_1. The trigger must be created before the loop, because
        // the effects added below go to the trigger created last.
        CreateTrigger("UtilsCH_UPGRADE_TECH_" + m_CurrentCHTriggerIndex, true, true);
        m_CurrentCHTriggerIndex++;
        foreach (MiscTechInfo tech in m_MISC_TECH[UtilsCH_GetCivIndex(playerID)]) {
            // Example: a Babylonian player with WAL_TechLevel 2 gets SetTechStatus effects for
            // 1502 and 1504, but not for 1505.
            if (tech.mLevel <= techLevel.WAL_TechLevel) {
                TriggerEffect_SetTechStatus(playerID, tech.mTechID, m_TechStatusActive);
            }
        }
    }
}
