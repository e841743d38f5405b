/*
 * Runs the map script end to end under xUnit and checks what it builds. Each test names or writes
 * a scenario file, runs the script through Generate, then reads areas, placements, triggers,
 * armies and status texts back from RandomMap's static collections. Scenario puts inline player,
 * area and object lines into a temporary file, so each test can describe a small map itself.
 * FindTrigger and FindPlacement look results up by name and return null when nothing matches, so
 * tests can check both what was built and what was skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// The engine stand-in keeps the map in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MapTests {

    /// <summary>
    /// Player 1 is human and player 2 is ai; inline scenarios below start from these two lines.
    /// </summary>
    const string cHuman = "player 1 human Babylonian 0.2 0.2";
    const string cEnemy = "player 2 ai Egyptian 0.8 0.8";
    /// <summary>
    /// The area sits at 0.6, 0.3, the location the expected placement strings below print.
    /// </summary>
    const string cAreaA = "area Quest_Area_A 0.6 0.3";

    /// <summary>
    /// The scenario path goes into RandomMap.Variables before Main runs; an empty path makes the
    /// run fail to load, as NoScenarioFileFailsAndBuildsNothing shows.
    /// </summary>
    static void Generate(string scenarioFile) {
        RandomMap.Variables["scenarioFile"] = scenarioFile;
        new RMScript().Main();
    }

    /// <summary>
    /// Each call creates a new temporary file with one line per argument and returns its path for
    /// Generate.
    /// </summary>
    static string Scenario(params string[] lines) {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, lines);
        return file;
    }

    /// <summary>
    /// Returns the first exact name match, or null so a test can show a trigger was never built.
    /// </summary>
    static Trigger FindTrigger(string name) {
        foreach (Trigger trigger in RandomMap.Triggers) {
            if (trigger.Name == name) {
                return trigger;
            }
        }
        return null;
    }

    static Placement FindPlacement(string name) {
        foreach (Placement placement in RandomMap.Placements) {
            if (placement.Name == name) {
                return placement;
            }
        }
        return null;
    }

    [Fact]
    public void ExampleScenarioBuildsTheEnemyCampsAndTriggers() {
        Generate("quest.txt");

        // Only the last status text is checked, and "Done." there marks a run that finished.
        Assert.Equal("Done.", RandomMap.StatusTexts[RandomMap.StatusTexts.Count - 1]);
        Assert.Equal("Eg_Bldg_Barracks", FindPlacement("EG_SPAWNER_1").Data);
        Assert.Equal("EG_ARMY_SPAWN_1", RandomMap.Armies[0].Name);
        Assert.Equal("EG_ARMY_DEPLOY_1", RandomMap.Armies[1].Name);
        foreach (string name in new string[] { "EG_CAMP_MOVE_1", "EG_CAMP_SPAWN_1", "EG_CAMP_START_1", "Mod_Ally_Bow", "UtilsCH_UPGRADE_TECH_1001" }) {
            Assert.NotNull(FindTrigger(name));
        }
        Assert.Equal(5, FindTrigger("Forbid_enemy_units").Effects.Count);
    }

    [Fact]
    public void NoScenarioFileFailsAndBuildsNothing() {
        Generate("");

        Assert.Equal("Failed to load. Invalid scenarioFile.", RandomMap.StatusTexts[RandomMap.StatusTexts.Count - 1]);
        Assert.Empty(RandomMap.Areas);
        Assert.Empty(RandomMap.Placements);
        Assert.Empty(RandomMap.Triggers);
        Assert.Empty(RandomMap.Armies);
    }

    [Fact]
    public void SecondNomadModifierWaitsForTheSecondStage() {
        Generate("quest.txt");

        // Each nomad modifier has exactly one condition, and the second watches MOD_ENEMIES2
        // instead of MOD_ENEMIES.
        Assert.Equal(new string[] { "QuestVarCheck(MOD_ENEMIES, >=, 1)" }, FindTrigger("Mod_Enemy_Nomad").Conditions);
        Assert.Equal(new string[] { "QuestVarCheck(MOD_ENEMIES2, >=, 1)" }, FindTrigger("Mod_Enemy_Nomad2").Conditions);
    }

    [Fact]
    public void PlayerAreaCentringFollowsTheAreaBuilt() {
        // The tower targets the area named Player2, and its expected Z of 0.9 matches human player
        // 3, because the ai player gets no area.
        Generate(Scenario(cHuman, cEnemy, "player 3 human Babylonian 0.5 0.9",
            "object proto Tower Ba_Bldg_GuardTower Player2 3 1 false false None false"));

        Placement tower = FindPlacement("Tower");
        Assert.Equal(Placement.cAtAreaLoc, tower.Mode);
        Assert.Equal(0.9f, tower.Z);
    }

    [Fact]
    public void PlayerAreasGoToHumansOnlyWithoutGaps() {
        Generate(Scenario(cHuman, cEnemy, "player 3 spectator Egyptian 0.5 0.5", "player 4 human Egyptian 0.9 0.1"));

        List<string> areas = new List<string>();
        foreach (Area area in RandomMap.Areas) {
            areas.Add(area.mName + ":" + area.mPlayer);
        }
        // Spectator player 3 and ai player 2 get no area, so human player 4 takes the next name,
        // Player2.
        Assert.Equal(new string[] { "Player1:1", "Player2:4" }, areas);
    }

    [Fact]
    public void ScenarioObjectsArePlacedInTheirAreas() {
        Generate(Scenario(cHuman, cEnemy, cAreaA,
            "object proto Shrine Ba_Shrine Quest_Area_A 0 3 false true None false",
            "object proto Statue Eg_Statue Quest_Area_A 0 1 true false None false",
            "object group Outpost Eg_Grp_Outpost Quest_Area_A 2 2 false false RotateAwayFromForward true"));

        Placement shrine = FindPlacement("Shrine");
        // With team 0 and count 3, the shrine prints as player 0 x3 at its area's location. Its
        // second flag is true and it gets the highlight indicator; the statue has that flag false
        // and gets none.
        Assert.Equal("proto Shrine [Ba_Shrine] player 0 x3 in area Quest_Area_A at 0.6, 0.3 indicator Effects\\GamePlay\\Highlight\\Highlight.xml", shrine.ToString());
        Assert.Equal(Placement.cAtAreaLoc, FindPlacement("Statue").Mode);
        Assert.Null(FindPlacement("Statue").QuestTargetIndicator);
        // A group entry prints as group, with team 2 as player 2; its rotation and last flag do
        // not appear in the string.
        Assert.Equal("group Outpost [Eg_Grp_Outpost] player 2 x2 in area Quest_Area_A at 0.6, 0.3", FindPlacement("Outpost").ToString());
    }

    [Fact]
    public void ZeroCountObjectIsRegisteredButNotPlaced() {
        string scenario = Scenario(cHuman, cEnemy, cAreaA,
            "object proto Idle Ba_Shrine Quest_Area_A 0 0 false false None false",
            "object proto Idle Ba_Shrine Quest_Area_A 0 1 false false None false");

        // The second entry of the same name is refused because the first was registered.
        Assert.Throws<ArgumentException>(delegate { Generate(scenario); });
        // A count of 0 registers the name but places nothing, so no Idle placement exists after
        // the exception.
        Assert.Null(FindPlacement("Idle"));
    }

    [Fact]
    public void EntriesWithoutAreaTeamOrDataAreSkipped() {
        // Each line fails one check: an unknown area, team -1 and empty data. None of them stops
        // the run.
        Generate(Scenario(cHuman, cEnemy, cAreaA,
            "object proto Lost Ba_Shrine Nowhere 0 1 false false None false",
            "object proto Teamless Ba_Shrine Quest_Area_A -1 1 false false None false",
            "object proto Empty \"\" Quest_Area_A 0 1 false false None false"));

        Assert.Null(FindPlacement("Lost"));
        Assert.Null(FindPlacement("Teamless"));
        Assert.Null(FindPlacement("Empty"));
        Assert.Equal("Done.", RandomMap.StatusTexts[RandomMap.StatusTexts.Count - 1]);
    }

    [Fact]
    public void EnemyCampSpawnsAfterItsStartTimeTowardsPlayer1() {
        Generate("quest.txt");

        Trigger spawn = FindTrigger("EG_CAMP_SPAWN_1");
        Trigger start = FindTrigger("EG_CAMP_START_1");
        Assert.False(spawn.Active);
        // The start trigger fires on a 120 timer and then fires the spawn trigger's event by ID,
        // which is why spawn starts inactive.
        Assert.Equal(new string[] { "Timer(120)" }, start.Conditions);
        Assert.Equal(new string[] { "FireEvent(" + spawn.ID + ")" }, start.Effects);
        Assert.Equal(new string[] { "ArmyMove(2, 2, 80,0,80, true)" }, FindTrigger("EG_CAMP_MOVE_1").Effects);
        // Spawning also needs player 2 below 180 population and player 1 above 60.
        Assert.Contains("PlayerPopulation(2, <, 180)", spawn.Conditions);
        Assert.Contains("PlayerPopulation(1, >, 60)", spawn.Conditions);
        // Quest_Area_B is missing, so the camp in Quest_Area_C takes its suffix.
        Assert.Equal("Quest_Area_C", FindPlacement("EG_SPAWNER_2").AreaName);
    }

    [Fact]
    public void EnemyCivilisationDecidesCampUnitsAndWallTechs() {
        // With the civilisations swapped, the enemy camp uses Babylonian buildings and units, and
        // the upgrade trigger sets techs 1502 and 1504 for player 2.
        Generate(Scenario("player 1 human Egyptian 0.2 0.2", "player 2 ai Babylonian 0.8 0.8", cAreaA));

        Assert.Equal("Ba_Bldg_Barracks", FindPlacement("EG_SPAWNER_1").Data);
        Assert.Contains("ArmyDeploy(2, 2, Ba_Inf_ShieldBearer, 240,0,120, 1, 0, true)", FindTrigger("EG_CAMP_SPAWN_1").Effects);
        Assert.Equal(new string[] { "SetTechStatus(2, 1502, 2)", "SetTechStatus(2, 1504, 2)" }, FindTrigger("UtilsCH_UPGRADE_TECH_1001").Effects);
    }
}
