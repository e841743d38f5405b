using System.Collections.Generic;

/// <summary>
/// The objects and groups that PlaceExternalObjects placed, by name.
/// </summary>
public class ExternalObjectSet {
    public Dictionary<string, ObjectDef> ObjectList;
    public Dictionary<string, Grouping> GroupingList;
}

public partial class RMScript : RandomMap {

    // Per area name: constraints added to the quest targets placed there, and whether they are
    // placed at the area's location instead of anywhere in it.
    Dictionary<string, List<Constraint>> mQuestTargetConstraints = new Dictionary<string, List<Constraint>>();
    Dictionary<string, bool> mQuestTargetPlaceAtCenter = new Dictionary<string, bool>();

    void SetQuestTargetPlaceAtCenter(string areaName, bool placeAtCenter) {
        mQuestTargetPlaceAtCenter[areaName] = placeAtCenter;
    }

    /// <summary>
    /// Loads the scenario's players, named areas and external objects, then builds an area for
    /// each human player.
    /// </summary>
    void InitializeFromScenario(string scenarioFile) {
        LoadScenario(scenarioFile);
        CreatePlayerAreas(new Class("player Area"), 400);
    }

    /// <summary>
    /// The area's location as a trigger location string, or "" when there is no such area.
    /// </summary>
    string UtilsAH_ConvertAreaToTriggerString(string areaName) {
        Area area = FindArea(areaName);
        if (area == null) {
            return "";
        }
        return GetTriggerLocationString(XFractionToMeters(area.mLocX), ZFractionToMeters(area.mLocZ));
    }

    /// <summary>
    /// Places the grouping exactly at x, z (meters), named prefix + index.
    /// </summary>
    void UtilsAH_AddGrouping(int playerID, string strGrouping, float x, float z, string prefix, int index, bool bRotate) {
        Grouping grp = new Grouping(prefix + index, strGrouping);
        grp.SetGroupingPlaceOffMapOK(true);
        grp.SetMinDistance(0);
        grp.SetMaxDistance(0);

        if (bRotate) {
            grp.SetRotationType(GroupingRotationType.RotateAwayFromForward);
            grp.SetRotateUnitOrientations(true);
        }
        grp.PlaceAtLoc(playerID, XMetersToFraction(x), ZMetersToFraction(z), 1);
    }
}
