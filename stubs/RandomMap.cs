// Stand-in for the game engine's random map host, not the engine itself. It holds no terrain
// and builds nothing: it keeps, in the order asked, what a script asks of the map (status
// texts, areas, placements, units, triggers, armies) so that it can be printed and read, and
// it loads a scenario's starting setup from a plain text file (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

public abstract class RandomMap {

    const float cMetersPerTile = 2f;

    // Set by the caller before the map is made; the map only reads them.
    public static Dictionary<string, string> Variables = new Dictionary<string, string>();

    public static List<string> StatusTexts;
    public static List<Area> Areas;
    public static List<Placement> Placements;
    public static List<MapUnit> Units;
    public static List<Trigger> Triggers;
    public static List<Army> Armies;
    public static int TilesX;
    public static int TilesZ;
    public static string BaseTerrain;

    static Dictionary<int, string[]> sPlayers;
    static List<string[]> sExternalObjects;
    static Trigger sCurrentTrigger;
    static Random sRandom;
    static int sNextObjectDefID;

    protected RandomMap() {
        StatusTexts = new List<string>();
        Areas = new List<Area>();
        Placements = new List<Placement>();
        Units = new List<MapUnit>();
        Triggers = new List<Trigger>();
        Armies = new List<Army>();
        TilesX = 0;
        TilesZ = 0;
        BaseTerrain = null;
        sPlayers = new Dictionary<int, string[]>();
        sExternalObjects = new List<string[]>();
        sCurrentTrigger = null;
        sRandom = new Random(1);
        sNextObjectDefID = 1;
    }

    public abstract void Main();

    public static string VariableGet(string name, string defaultValue) {
        string value;
        if (Variables.TryGetValue(name, out value)) {
            return value;
        }
        return defaultValue;
    }

    public static void SetStatusText(string text, float progress) {
        StatusTexts.Add(text);
    }

    public static void SetSkipBeautify(bool skip) {
    }

    public static void SetMapSize(int tilesX, int tilesZ) {
        TilesX = tilesX;
        TilesZ = tilesZ;
    }

    public static void SetBaseTerrain(string terrain) {
        BaseTerrain = terrain;
    }

    public static int GetRandomInt(int min, int max) {
        return sRandom.Next(min, max + 1);
    }

    // ------------------------------------
    // Scenario
    // ------------------------------------

    public static void LoadScenario(string path) {
        foreach (string line in File.ReadAllLines(path)) {
            string[] fields = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length == 0 || fields[0].StartsWith("#")) {
                continue;
            }
            for (int i = 0; i < fields.Length; ++i) {
                if (fields[i] == "\"\"") {
                    fields[i] = "";
                }
            }
            if (fields[0] == "player") {
                sPlayers[int.Parse(fields[1])] = fields;
            } else if (fields[0] == "area") {
                Area area = new Area(fields[1]);
                area.mLocX = ParseFloat(fields[2]);
                area.mLocZ = ParseFloat(fields[3]);
                Areas.Add(area);
            } else if (fields[0] == "object") {
                sExternalObjects.Add(fields);
            }
        }
    }

    public static int cNumberPlayers {
        get {
            int count = 1;
            foreach (int player in sPlayers.Keys) {
                count = Math.Max(count, player + 1);
            }
            return count;
        }
    }

    static string PlayerField(int player, int field) {
        string[] fields;
        if (sPlayers.TryGetValue(player, out fields)) {
            return fields[field];
        }
        return "";
    }

    // A spectator is a human who watches.
    public static bool IsPlayerHuman(int player) {
        return PlayerField(player, 2) == "human" || IsPlayerSpectator(player);
    }

    public static bool IsPlayerSpectator(int player) {
        return PlayerField(player, 2) == "spectator";
    }

    public static string GetPlayerCiv(int player) {
        return PlayerField(player, 3);
    }

    public static void GetPlayerLocation(int player, out float x, out float z) {
        x = ParseFloat(PlayerField(player, 4));
        z = ParseFloat(PlayerField(player, 5));
    }

    public static int cNumberExternalObjects {
        get { return sExternalObjects.Count; }
    }

    public static string ExternObjGetType(int index) {
        return sExternalObjects[index][1];
    }

    public static string ExternObjGetName(int index) {
        return sExternalObjects[index][2];
    }

    public static string ExternObjGetData(int index) {
        return sExternalObjects[index][3];
    }

    public static string ExternObjGetArea(int index) {
        return sExternalObjects[index][4];
    }

    public static int ExternObjGetTeam(int index) {
        return int.Parse(sExternalObjects[index][5]);
    }

    public static int ExternObjGetCount(int index) {
        return int.Parse(sExternalObjects[index][6]);
    }

    public static bool ExternObjGetForceToCenter(int index) {
        return bool.Parse(sExternalObjects[index][7]);
    }

    public static bool ExternObjGetUseQuestTargetIndicator(int index) {
        return bool.Parse(sExternalObjects[index][8]);
    }

    public static GroupingRotationType ExternObjGetGroupingRotationType(int index) {
        return (GroupingRotationType)Enum.Parse(typeof(GroupingRotationType), sExternalObjects[index][9]);
    }

    public static bool ExternObjGetGroupingRotateUnitOrientations(int index) {
        return bool.Parse(sExternalObjects[index][10]);
    }

    // ------------------------------------
    // Areas, units and locations
    // ------------------------------------

    public static Area FindArea(string name) {
        foreach (Area area in Areas) {
            if (area.mName == name) {
                return area;
            }
        }
        return null;
    }

    public static float AreaTilesToFraction(int tiles) {
        return tiles / (float)(TilesX * TilesZ);
    }

    public static float XMetersToFraction(float meters) {
        return meters / (TilesX * cMetersPerTile);
    }

    public static float ZMetersToFraction(float meters) {
        return meters / (TilesZ * cMetersPerTile);
    }

    public static float XFractionToMeters(float fraction) {
        return fraction * TilesX * cMetersPerTile;
    }

    public static float ZFractionToMeters(float fraction) {
        return fraction * TilesZ * cMetersPerTile;
    }

    public static int NextObjectDefID() {
        return sNextObjectDefID++;
    }

    public static int AddUnit(int objectDefID, string proto, int player, float x, float z) {
        MapUnit unit = new MapUnit();
        unit.ID = Units.Count + 1;
        unit.ObjectDefID = objectDefID;
        unit.Proto = proto;
        unit.Player = player;
        unit.X = x;
        unit.Z = z;
        Units.Add(unit);
        return unit.ID;
    }

    public static void GetUnitPosition(int unitID, out float x, out float z) {
        x = XFractionToMeters(Units[unitID - 1].X);
        z = ZFractionToMeters(Units[unitID - 1].Z);
    }

    public static string GetTriggerLocationString(float x, float z) {
        return x.ToString("0.##", CultureInfo.InvariantCulture) + ",0," + z.ToString("0.##", CultureInfo.InvariantCulture);
    }

    public static int CreateArmy(int player, string name) {
        Army army = new Army();
        army.ID = Armies.Count + 1;
        army.Player = player;
        army.Name = name;
        Armies.Add(army);
        return army.ID;
    }

    public static void AddUnitsToArmy(int player, int armyID, int objectDefID) {
        foreach (MapUnit unit in Units) {
            if (unit.ObjectDefID == objectDefID && unit.Player == player) {
                Armies[armyID - 1].UnitIDs.Add(unit.ID);
            }
        }
    }

    // ------------------------------------
    // Triggers
    // ------------------------------------

    public static int CreateTrigger(string name) {
        return CreateTrigger(name, true, false, false);
    }

    public static int CreateTrigger(string name, bool active, bool runImmediately) {
        return CreateTrigger(name, active, runImmediately, false);
    }

    public static int CreateTrigger(string name, bool active, bool runImmediately, bool loop) {
        return AddTrigger(name, active, Join(active, runImmediately, loop));
    }

    public static int CreateTrigger(string name, bool active, bool runImmediately, bool loop, int priority, bool flag5, bool flag6) {
        int id = AddTrigger(name, active, Join(active, runImmediately, loop, priority, flag5, flag6));
        sCurrentTrigger.Priority = priority;
        return id;
    }

    static int AddTrigger(string name, bool active, string flags) {
        sCurrentTrigger = new Trigger();
        sCurrentTrigger.ID = Triggers.Count + 1;
        sCurrentTrigger.Name = name;
        sCurrentTrigger.Flags = flags;
        sCurrentTrigger.Active = active;
        Triggers.Add(sCurrentTrigger);
        return sCurrentTrigger.ID;
    }

    public static void SwitchToTrigger(int triggerID) {
        sCurrentTrigger = Triggers[triggerID - 1];
    }

    public static void SetTriggerActive(bool active) {
        sCurrentTrigger.Active = active;
    }

    public static void SetTriggerPriority(int priority) {
        sCurrentTrigger.Priority = priority;
    }

    public static void TriggerCondition_Timer(float seconds) {
        sCurrentTrigger.Conditions.Add("Timer(" + Join(seconds) + ")");
    }

    public static void TriggerCondition_QuestVarCheck(string name, string op, int value) {
        sCurrentTrigger.Conditions.Add("QuestVarCheck(" + Join(name, op, value) + ")");
    }

    public static void TriggerCondition_ArmyDistanceToPoint(int player, int armyID, string location, string op, float distance) {
        sCurrentTrigger.Conditions.Add("ArmyDistanceToPoint(" + Join(player, armyID, location, op, distance) + ")");
    }

    public static void TriggerCondition_PlayerPopulation(int player, string op, int value) {
        sCurrentTrigger.Conditions.Add("PlayerPopulation(" + Join(player, op, value) + ")");
    }

    public static void TriggerCondition_PlayerUnitCount(int player, string proto, string op, int value) {
        sCurrentTrigger.Conditions.Add("PlayerUnitCount(" + Join(player, proto, op, value) + ")");
    }

    public static void TriggerEffect_ModifyProtounit(int player, string proto, ModifyProtoUnitFields field, float value, string mode) {
        sCurrentTrigger.Effects.Add("ModifyProtounit(" + Join(player, proto, field, value, mode) + ")");
    }

    public static void TriggerEffect_SetTechStatus(int player, int techID, int status) {
        sCurrentTrigger.Effects.Add("SetTechStatus(" + Join(player, techID, status) + ")");
    }

    public static void TriggerEffect_ForbidAndDisableUnit(int player, string proto) {
        sCurrentTrigger.Effects.Add("ForbidAndDisableUnit(" + Join(player, proto) + ")");
    }

    public static void TriggerEffect_ArmyMove(int player, int armyID, string location, string run) {
        sCurrentTrigger.Effects.Add("ArmyMove(" + Join(player, armyID, location, run) + ")");
    }

    public static void TriggerEffect_ArmyMove(int player, int armyID, string location, string run, int loopTriggerID) {
        sCurrentTrigger.Effects.Add("ArmyMove(" + Join(player, armyID, location, run, loopTriggerID) + ")");
    }

    public static void TriggerEffect_ArmyDeploy(int player, int armyID, string proto, string location, int count, string reserve) {
        sCurrentTrigger.Effects.Add("ArmyDeploy(" + Join(player, armyID, proto, location, count, reserve) + ")");
    }

    public static void TriggerEffect_ArmyDeploy(int player, int armyID, string proto, string location, int count, int delay, string reserve) {
        sCurrentTrigger.Effects.Add("ArmyDeploy(" + Join(player, armyID, proto, location, count, delay, reserve) + ")");
    }

    public static void TriggerEffect_FireEvent(int triggerID) {
        sCurrentTrigger.Effects.Add("FireEvent(" + Join(triggerID) + ")");
    }

    static float ParseFloat(string text) {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    public static string Format(object value) {
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public static string Join(params object[] values) {
        string[] texts = new string[values.Length];
        for (int i = 0; i < values.Length; ++i) {
            texts[i] = Format(values[i]);
        }
        return string.Join(", ", texts);
    }
}
