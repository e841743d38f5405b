// Stand-in for the game engine's map types, not the engine itself: areas, classes, constraints,
// object definitions and groupings only record what the script asks of them on RandomMap's
// lists (a placed unit stands at its area's location, or at the location given), and the
// records below are what those lists hold.
using System.Collections.Generic;

public enum GroupingRotationType {
    None,
    RotateAwayFromForward
}

public enum ModifyProtoUnitFields {
    Hitpoints,
    HandAttackHack,
    RangedAttackPierce
}

public class Class {
    public string mName;

    public Class(string name) {
        mName = name;
    }
}

public abstract class Constraint {
    public string mName;

    protected Constraint(string name) {
        mName = name;
    }
}

public class ClassDistanceConstraint : Constraint {
    public ClassDistanceConstraint(string name, Class otherClass, float distance) : base(name) {
    }
}

public class EdgeDistanceConstraint : Constraint {
    public EdgeDistanceConstraint(string name, Area area, float distance) : base(name) {
    }
}

public class Area {
    public string mName;
    public int mPlayer;
    public float mLocX = 0.5f;
    public float mLocZ = 0.5f;

    public Area(string name) {
        mName = name;
    }

    public void SetAsPlayersArea(int player) {
        mPlayer = player;
    }

    public void SetToPlayerLoc(int player) {
        RandomMap.GetPlayerLocation(player, out mLocX, out mLocZ);
    }

    public void Build() {
        RandomMap.Areas.Add(this);
    }

    public void SetSize(float minFraction, float maxFraction) {
    }

    public void AddToClass(Class areaClass) {
    }

    public void SetCoherence(float coherence) {
    }

    public void SetTerrainType(string terrain) {
    }

    public void SetMinBlobs(int blobs) {
    }

    public void SetMaxBlobs(int blobs) {
    }

    public void SetWarnFailure(bool warn) {
    }

    public void SetQuest(bool quest) {
    }

    public override string ToString() {
        return "area " + mName + " player " + mPlayer + " at " + RandomMap.Join(mLocX, mLocZ);
    }
}

public class ObjectDef {
    public int mID;
    string mName;
    List<string> mProtos = new List<string>();
    List<int> mCounts = new List<int>();
    string mQuestTargetIndicator;

    public ObjectDef(string name) {
        mName = name;
        mID = RandomMap.NextObjectDefID();
    }

    public bool AddItem(string proto) {
        return AddItem(proto, 1, 0f);
    }

    public bool AddItem(string proto, int count, float clusterDistance) {
        if (string.IsNullOrEmpty(proto)) {
            return false;
        }
        mProtos.Add(proto);
        mCounts.Add(count);
        return true;
    }

    public void SetQuestTargetIndicator(string overrideFile) {
        mQuestTargetIndicator = overrideFile;
    }

    public void AddToClass(Class objectClass) {
    }

    public void AddConstraint(Constraint constraint) {
    }

    public void SetMinDistance(float distance) {
    }

    public void SetMaxDistance(float distance) {
    }

    public void PlaceInArea(int player, Area area) {
        PlaceInArea(player, area, 1);
    }

    public void PlaceInArea(int player, Area area, int count) {
        Place(player, Placement.cInArea, area, area.mLocX, area.mLocZ, count);
    }

    public void PlaceAtAreaLoc(int player, Area area, int count) {
        Place(player, Placement.cAtAreaLoc, area, area.mLocX, area.mLocZ, count);
    }

    public void PlaceAtLoc(int player, float x, float z) {
        Place(player, Placement.cAtLoc, null, x, z, 1);
    }

    void Place(int player, string mode, Area area, float x, float z, int count) {
        Placement placement = Placement.Add(mName, "proto", string.Join(" ", mProtos.ToArray()), player, mode, area, x, z, count);
        placement.QuestTargetIndicator = mQuestTargetIndicator;
        for (int copy = 0; copy < count; ++copy) {
            for (int item = 0; item < mProtos.Count; ++item) {
                for (int unit = 0; unit < mCounts[item]; ++unit) {
                    RandomMap.AddUnit(mID, mProtos[item], player, x, z);
                }
            }
        }
    }

    public int GetUnitPlacedOfPlayer(int player) {
        foreach (MapUnit unit in RandomMap.Units) {
            if (unit.ObjectDefID == mID && unit.Player == player) {
                return unit.ID;
            }
        }
        return -1;
    }
}

public class Grouping {
    string mName;
    string mData;

    public Grouping(string name, string data) {
        mName = name;
        mData = data;
    }

    public void SetGroupingPlaceOffMapOK(bool offMapOK) {
    }

    public void AddToClass(Class groupingClass) {
    }

    public void AddConstraint(Constraint constraint) {
    }

    public void SetRotationType(GroupingRotationType rotationType) {
    }

    public void SetRotateUnitOrientations(bool rotate) {
    }

    public void SetMinDistance(float distance) {
    }

    public void SetMaxDistance(float distance) {
    }

    public void PlaceInArea(int player, Area area, int count) {
        Placement.Add(mName, "group", mData, player, Placement.cInArea, area, area.mLocX, area.mLocZ, count);
    }

    public void PlaceAtAreaLoc(int player, Area area, int count) {
        Placement.Add(mName, "group", mData, player, Placement.cAtAreaLoc, area, area.mLocX, area.mLocZ, count);
    }

    public void PlaceAtLoc(int player, float x, float z, int count) {
        Placement.Add(mName, "group", mData, player, Placement.cAtLoc, null, x, z, count);
    }
}

public class Placement {
    public const string cInArea = "in area";
    public const string cAtAreaLoc = "at the location of area";
    public const string cAtLoc = "at location";

    public string Name;
    public string Kind;
    public string Data;
    public int Player;
    public string Mode;
    public string AreaName;
    public float X;
    public float Z;
    public int Count;
    public string QuestTargetIndicator;

    public static Placement Add(string name, string kind, string data, int player, string mode, Area area, float x, float z, int count) {
        Placement placement = new Placement();
        placement.Name = name;
        placement.Kind = kind;
        placement.Data = data;
        placement.Player = player;
        placement.Mode = mode;
        placement.AreaName = area == null ? null : area.mName;
        placement.X = x;
        placement.Z = z;
        placement.Count = count;
        RandomMap.Placements.Add(placement);
        return placement;
    }

    public override string ToString() {
        string text = Kind + " " + Name + " [" + Data + "] player " + Player + " x" + Count + " " + Mode;
        if (AreaName != null) {
            text += " " + AreaName;
        }
        text += " at " + RandomMap.Join(X, Z);
        if (QuestTargetIndicator != null) {
            text += " indicator " + QuestTargetIndicator;
        }
        return text;
    }
}

public class MapUnit {
    public int ID;
    public int ObjectDefID;
    public string Proto;
    public int Player;
    public float X;
    public float Z;
}

public class Army {
    public int ID;
    public int Player;
    public string Name;
    public List<int> UnitIDs = new List<int>();

    public override string ToString() {
        string text = "army " + ID + " " + Name + " player " + Player + " units";
        foreach (int unitID in UnitIDs) {
            text += " " + unitID;
        }
        return text;
    }
}

public class Trigger {
    public int ID;
    public string Name;
    public string Flags;
    public bool Active;
    public int Priority;
    public List<string> Conditions = new List<string>();
    public List<string> Effects = new List<string>();

    public override string ToString() {
        string text = "trigger " + ID + " " + Name + " (" + Flags + ") active " + Active + " priority " + Priority;
        foreach (string condition in Conditions) {
            text += "\n    if " + condition;
        }
        foreach (string effect in Effects) {
            text += "\n    do " + effect;
        }
        return text;
    }
}
