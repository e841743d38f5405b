/*
 * Builds a scenario map from the file named by the "scenarioFile" variable, then writes the
 * triggers that run during play. Main creates the base terrain, loads the scenario, places its
 * external objects under a "questTargets" class and hands them to PostInitSetup. PostInitSetup
 * writes unit-stat and tech triggers, looks up the named quest and player areas, and builds six
 * enemy spawner camps. The camp builders share one pattern: place a factory object, read where it
 * landed, make a spawn army holding it and a deploy army, then write a looping spawn trigger that
 * deploys units at the factory and fires a move trigger. Names are made unique by appending
 * m_CustomCampIndex or m_CurrentCampIndex, and each builder advances its counter once per camp it
 * builds.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap {

    public RMScript() {
    }

    /// <summary>
    /// Trigger index counters start at 1001; m_CurrentCampIndex below is used the same way, so
    /// names made from it read like "UtilsCA_CAMPA_1001_FACTORY".
    /// </summary>
    int m_CurrentCTTriggerIndex = 1001;
    int m_CurrentCHTriggerIndex = 1001;

    /// <summary>
    /// m_CurrentCampIndex advances once per Core_ camp, so two camps never share an object, army or
    /// trigger name.
    /// </summary>
    int m_CurrentCampIndex = 1001;
    int m_CurrentGroupIndex = 1001;
    int m_CurrentForceCompleteIndex = 1;
    int m_CurrentObjectIndex = 1;
    int m_CurrentAreaIndex = 1;
    /// <summary>
    /// The population cap: every spawn trigger written here requires the owning player's population
    /// to stay below 180.
    /// </summary>
    int m_MaxPopAllowed = 180;
    int m_CustomCampIndex = 1;

    /// <summary>
    /// Player slots used by the trigger effects; the human player's area "Player1" is the attack
    /// target of every custom camp.
    /// </summary>
    int m_HumanPlayerID = 1;
    int m_NoAI_EnemyPlayerID = 2;
    int m_NoAI_AllyPlayerID = 3;
    int m_AI_EnemyPlayerID = 5;

    /// <summary>
    /// Status value passed to TriggerEffect_SetTechStatus; the Ally walls trigger sets its tech to
    /// this value.
    /// </summary>
    int m_TechStatusActive = 2;
    int m_TechStatusObtainable = 1;

    /// <summary>
    /// Passed to GetTerrain before the scenario is loaded, so the base terrain exists before the
    /// scenario data is applied.
    /// </summary>
    string m_DefaultTerrain = "Meso Valley";

    public Dictionary<string, TerrainData> terrainList = new Dictionary<string, TerrainData>();
    public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList = new Dictionary<TerrainPickerRegionType, AnimalCollective>();

    /// <summary>
    /// A missing scenario name ends Main before any setup runs, leaving a failure message in the
    /// status text and nothing built.
    /// </summary>
    public override void Main() {
        UtilsGT_PreInit();

        // status text
        SetStatusText("", 0.01f);

        // read scenario info
        string scenarioFile = VariableGet("scenarioFile", "");
        if (string.IsNullOrEmpty(scenarioFile)) {
            SetStatusText("Failed to load. Invalid scenarioFile.", 1f);
            return;
        }

        // prep variables
        PreInitSetup();

        // generate base terrain
        GetTerrain(m_DefaultTerrain);

        // load starting setup from lm
        InitializeFromScenario(scenarioFile);

        // Disable terrain artifacting
        SetSkipBeautify(true);

        // setup constraints
        Class questTargetClass = new Class("questTargets");
        Constraint questTargetTerrainConstraint = new ClassDistanceConstraint("quest target constraint", questTargetClass, 30f);

        // Place scenario objects
        ExternalObjectSet newExternalObjects = PlaceExternalObjects(questTargetClass, 0);

        // Runs after the external objects are placed and before the map visuals are finished.
        UtilsGT_Init();

        // finalize changes to the map
        FinishMapVisuals();

        // initialize data based on feedback
        PostInitSetup(questTargetClass, newExternalObjects);

        // Reached only when every earlier step returned; the early return above skips it.
        SetStatusText("Done.", 1f);
    }

    private void PreInitSetup() {
    }

    private void FinishMapVisuals() {
    }

    /// <summary>
    /// Trigger conditions and effects join the trigger most recently created or switched to, so
    /// each CreateTrigger call here starts a block and the calls under it belong to that trigger.
    /// </summary>
    private void PostInitSetup(Class cSpawnerClass, ExternalObjectSet objSet) {
        
        // Upgrade Tech for Enemies
        TechLevelSet techLevel = default(TechLevelSet);
        // Only the WAL field is set; every other field keeps the struct default.
        techLevel.WAL_TechLevel = 2; //Upgrade Wall/Gate HP and Enable building of Gate
        UtilsCH_UpgradeTech(m_NoAI_EnemyPlayerID, techLevel);

        // These protounit triggers act only once the quest variable MOD_ENEMIES (or MOD_ENEMIES2
        // for the later ones) reaches at least 1.
        CreateTrigger("Mod_Ally_Bow", true, true);
         TriggerEffect_ModifyProtounit(m_NoAI_AllyPlayerID, "Ba_Arc_Bowman", ModifyProtoUnitFields.RangedAttackPierce, 0.01f, "Percentage");
         TriggerCondition_QuestVarCheck("MOD_ENEMIES", ">=", 1);

         CreateTrigger("Mod_Ally_RoyalG", true, true);
         TriggerEffect_ModifyProtounit(m_NoAI_AllyPlayerID, "Ba_Inf_RoyalGuard", ModifyProtoUnitFields.HandAttackHack, 0.01f, "Percentage");
         TriggerCondition_QuestVarCheck("MOD_ENEMIES", ">=", 1);

         CreateTrigger("Mod_Ally_SBearer", true, true);
         TriggerEffect_ModifyProtounit(m_NoAI_AllyPlayerID, "Ba_Inf_ShieldBearer", ModifyProtoUnitFields.HandAttackHack, 0.01f, "Percentage");
         TriggerCondition_QuestVarCheck("MOD_ENEMIES", ">=", 1);

         CreateTrigger("Mod_Ally_GuardTower", true, true);
         TriggerEffect_ModifyProtounit(m_NoAI_AllyPlayerID, "Ba_Bldg_GuardTower", ModifyProtoUnitFields.RangedAttackPierce, 0.01f, "Percentage");
         TriggerCondition_QuestVarCheck("MOD_ENEMIES2", ">=", 1);

         CreateTrigger("Mod_Ally_Bow2", true, true);
         TriggerEffect_ModifyProtounit(m_NoAI_AllyPlayerID, "Ba_Arc_Bowman", ModifyProtoUnitFields.RangedAttackPierce, 0.01f, "Percentage");
         TriggerCondition_QuestVarCheck("MOD_ENEMIES2", ">=", 1);

        CreateTrigger("Mod_Ally_WALLS", true, true);
        TriggerEffect_SetTechStatus(m_NoAI_AllyPlayerID, 1502, m_TechStatusActive);

        CreateTrigger("Mod_Enemy_Nomad", true, true);
        TriggerEffect_ModifyProtounit(m_NoAI_EnemyPlayerID, "Eg_Inf_NomadInf_C", ModifyProtoUnitFields.HandAttackHack, 0.1f, "Percentage");
        TriggerCondition_QuestVarCheck("MOD_ENEMIES", ">=", 1);

        CreateTrigger("Mod_Enemy_Nomad2", true, true);
        TriggerEffect_ModifyProtounit(m_NoAI_EnemyPlayerID, "Eg_Inf_NomadInf_C", ModifyProtoUnitFields.HandAttackHack, 0.1f, "Percentage");
        TriggerCondition_QuestVarCheck("MOD_ENEMIES2", ">=", 1);

        CreateTrigger("Mod_Ally_Wall1", true, false);
        // The three wall triggers lower the enemy player's gate and wall hitpoints by a flat 1350
        // once MOD_ENEMIES is at least 1.
        TriggerEffect_ModifyProtounit(m_NoAI_EnemyPlayerID, "Eg_WallGate", ModifyProtoUnitFields.Hitpoints, -1350f, "Absolute");
        TriggerCondition_QuestVarCheck("MOD_ENEMIES", ">=", 1);

        CreateTrigger("Mod_Ally_Wall2", true, false);
        TriggerEffect_ModifyProtounit(m_NoAI_EnemyPlayerID, "Eg_WallStraight2", ModifyProtoUnitFields.Hitpoints, -1350f, "Absolute");
        TriggerCondition_QuestVarCheck("MOD_ENEMIES", ">=", 1);

        CreateTrigger("Mod_Ally_Wall3", true, false);
        TriggerEffect_ModifyProtounit(m_NoAI_EnemyPlayerID, "Eg_WallStraight5", ModifyProtoUnitFields.Hitpoints, -1350f, "Absolute");
        TriggerCondition_QuestVarCheck("MOD_ENEMIES", ">=", 1);

        // Disabling enemy units
        CreateTrigger("Forbid_enemy_units", true, true);
        // Five enemy unit types are forbidden and disabled for the AI enemy slot, and this trigger
        // has no condition.
        TriggerEffect_ForbidAndDisableUnit(m_AI_EnemyPlayerID, "Eg_Civ_Caravan");
        TriggerEffect_ForbidAndDisableUnit(m_AI_EnemyPlayerID, "Eg_Arc_ElephantArcher");
        TriggerEffect_ForbidAndDisableUnit(m_AI_EnemyPlayerID, "Eg_Cav_WarElephant");
        TriggerEffect_ForbidAndDisableUnit(m_AI_EnemyPlayerID, "Eg_Sie_Trebuchet");
        TriggerEffect_ForbidAndDisableUnit(m_AI_EnemyPlayerID, "Eg_Sie_Catapult");

        // Shared class for all six camps below; with nClassDist 0 it adds no spacing rule, and it
        // only groups the spawners.
        Class customCampClass = new Class("CustomCampClass");

        // Cache quest areas
        m_AreaA = FindArea("Quest_Area_A");
        m_AreaB = FindArea("Quest_Area_B");
        m_AreaC = FindArea("Quest_Area_C");
        m_AreaD = FindArea("Quest_Area_D");
        m_AreaE = FindArea("Quest_Area_E");

        // The player areas are cached alongside the quest areas, and Player2 to Player4 each
        // receive a camp below.
        m_Player1 = FindArea("Player1");
        m_Player2 = FindArea("Player2");
        m_Player3 = FindArea("Player3");
        m_Player4 = FindArea("Player4");

        // Add custom camps
        string attackTarget = UtilsAH_ConvertAreaToTriggerString("Player1");

        // Factory and unit names are chosen for the enemy slot's civilization, so the camps below
        // build units of that player's civ.
        string cfac_10Inf = UtilsCH_GetCivFactory_INF01(m_NoAI_EnemyPlayerID);
        string cfac_20Inf = UtilsCH_GetCivFactory_INF02(m_NoAI_EnemyPlayerID);
        string cunit_cityIfs1 = UtilsCH_GetCivUnitBuiltBy_INF01(m_NoAI_EnemyPlayerID, 1, 1);
        string cunit_cityIfs2 = UtilsCH_GetCivUnitBuiltBy_INF01(m_NoAI_EnemyPlayerID, 2, 2);
        string cunit_cityIfs3 = UtilsCH_GetCivUnitBuiltBy_INF01(m_NoAI_EnemyPlayerID, 3, 3);
        string cunit_cityIfs4 = UtilsCH_GetCivUnitBuiltBy_INF02(m_NoAI_EnemyPlayerID, 4, 4);

        string cfac_10Arc = UtilsCH_GetCivFactory_ARC01(m_NoAI_EnemyPlayerID);
        string cunit_cityArcs1 = UtilsCH_GetCivUnitBuiltBy_ARC01(m_NoAI_EnemyPlayerID, 2, 4);

        string cfac_10Cav = UtilsCH_GetCivFactory_CAV01(m_NoAI_EnemyPlayerID);
        string cunit_cityCavs1 = UtilsCH_GetCivUnitBuiltBy_CAV01(m_NoAI_EnemyPlayerID, 2, 2);
        string cunit_cityCavs2 = UtilsCH_GetCivUnitBuiltBy_CAV01(m_NoAI_EnemyPlayerID, 3, 3);
        string cunit_cityCavs3 = UtilsCH_GetCivUnitBuiltBy_CAV01(m_NoAI_EnemyPlayerID, 4, 4);

        // Example, first camp: after a 120 s start timer the spawn loop fires every 34 s while the
        // enemy population is below 180 and player 1's population is above 60; the other camps use
        // 75.
        Custom_MakeEnemyCamp(m_NoAI_EnemyPlayerID, cfac_10Inf, cunit_cityIfs1, 120, 34, attackTarget, customCampClass, m_AreaA, null, 0, 0, 0, 0, false, 1, 60);
        Custom_MakeEnemyCamp(m_NoAI_EnemyPlayerID, cfac_10Inf, cunit_cityIfs1, 120, 34, attackTarget, customCampClass, m_AreaB, null, 0, 0, 0, 0, false, 1, 75);

        Custom_MakeEnemyCamp(m_NoAI_EnemyPlayerID, cfac_10Cav, cunit_cityCavs1, 140, 39, attackTarget, customCampClass, m_AreaC, null, 0, 0, 0, 0, false, 1, 75);
        Custom_MakeEnemyCamp(m_NoAI_EnemyPlayerID, cfac_10Inf, cunit_cityIfs1, 120, 34, attackTarget, customCampClass, m_Player2, null, 0, 0, 0, 0, false, 1, 75);
        Custom_MakeEnemyCamp(m_NoAI_EnemyPlayerID, cfac_20Inf, cunit_cityIfs4, 120, 39, attackTarget, customCampClass, m_Player3, null, 0, 0, 0, 0, false, 1, 75);
        Custom_MakeEnemyCamp(m_NoAI_EnemyPlayerID, cfac_20Inf, cunit_cityIfs4, 120, 39, attackTarget, customCampClass, m_Player4, null, 0, 0, 0, 0, false, 1, 75);
    }

    /// <summary>
    /// Builds one camp: places the factory, writes a move trigger, a repeating spawn trigger and,
    /// for a positive start time, a start trigger. A null spawnArea skips everything, including the
    /// index increment, so the next camp reuses the same number.
    /// </summary>
    private void Custom_MakeEnemyCamp(int playerID, string strFactoryUnit, string strDeployUnit, float nStartTime, float nSpawnInterval, string strAttackTarget,
    Class objClass, Area spawnArea, string strCampGrouping, float offsetX, float offsetZ, float nEdgeDist, float nClassDist, bool bRotateObj, int playerIDPop, int nPopAmount) {

        // Every name below ends in m_CustomCampIndex; the first camp gets "EG_SPAWNER_1",
        // "EG_ARMY_SPAWN_1" and so on, and after six camps the index stands at 7.
        if (spawnArea != null) {
            // get a spawner
            ObjectDef spawnerObject = new ObjectDef("EG_SPAWNER_" + m_CustomCampIndex);
            // The factory is added to objClass so later class-distance constraints can keep other
            // spawners of that class apart from it.
            spawnerObject.AddItem(strFactoryUnit);
            spawnerObject.AddToClass(objClass);

            // Edge distance
            if (nEdgeDist > 0) {
                // A zero or negative distance adds no constraint; every call in PostInitSetup
                // passes 0 here and for nClassDist.
                Constraint edgeDistanceConstraint = new EdgeDistanceConstraint("EG_EDGE_" + m_CustomCampIndex, spawnArea, nEdgeDist);
                spawnerObject.AddConstraint(edgeDistanceConstraint);
            }

            // Class Distance
            if (nClassDist > 0) {
                Constraint classDistConstraint = new ClassDistanceConstraint("EG_CLASS_" + m_CustomCampIndex, objClass, nClassDist);
                spawnerObject.AddConstraint(classDistConstraint);
            }

            // place spawner
            spawnerObject.PlaceInArea(playerID, spawnArea, 1);

            // get spawner unit id
            int unitID = spawnerObject.GetUnitPlacedOfPlayer(playerID);

            // get spawner position
            float unitPosX = 0; float unitPosZ = 0;
            // The position is read back after placement because the area and constraints decide
            // where the factory lands; the spawn point and distance check use this actual spot.
            GetUnitPosition(unitID, out unitPosX, out unitPosZ);
            string spawnerPos = GetTriggerLocationString(unitPosX, unitPosZ);

            // place camp supporting structures
            if (!string.IsNullOrEmpty(strCampGrouping)) {
                // The grouping is pinned to one point: min and max distance are 0, and off-map
                // placement is allowed so a spawner near the edge still gets its structures.
                Grouping grp = new Grouping("EG_CAMP_" + m_CustomCampIndex, strCampGrouping);
                grp.SetGroupingPlaceOffMapOK(true);
                grp.SetMinDistance(0);
                grp.SetMaxDistance(0);

                if (bRotateObj) {
                    grp.SetRotationType(GroupingRotationType.RotateAwayFromForward);
                    grp.SetRotateUnitOrientations(true);
                }
                // Offsets are added in meters, then converted to the fractional map coordinates
                // PlaceAtLoc takes; offsets of 0 put the grouping exactly on the spawner.
                grp.PlaceAtLoc(playerID, XMetersToFraction(unitPosX + offsetX), ZMetersToFraction(unitPosZ + offsetZ), 1);
            }

            // get army ids
            int spawnUnitsArmyID = CreateArmy(playerID, "EG_ARMY_SPAWN_" + m_CustomCampIndex);
            // The spawn army holds only the factory, so the distance check below tracks the
            // factory; deployed units go to the separate deploy army that the move trigger orders.
            int deployUnitsArmyID = CreateArmy(playerID, "EG_ARMY_DEPLOY_" + m_CustomCampIndex);
            AddUnitsToArmy(playerID, spawnUnitsArmyID, spawnerObject.mID);

            // write triggers
            bool playerBound = (nStartTime > 0);
            // Move the army
            int triggerIDMove = CreateTrigger("EG_CAMP_MOVE_" + m_CustomCampIndex, false, false, false, 2, false, false);
            // The move trigger gets its effect only when a target is given; with an empty target
            // it still exists and is fired, but does nothing.
            SwitchToTrigger(triggerIDMove);
            if (!string.IsNullOrEmpty(strAttackTarget)) {
                TriggerEffect_ArmyMove(playerID, deployUnitsArmyID, strAttackTarget, "true");
            }

            // The second argument is !playerBound, where the Core_ builders pass true and then
            // call SetTriggerActive(false) for a delay; here a positive start time leaves the loop
            // waiting for the start trigger.
            int triggerIDSpawn = CreateTrigger("EG_CAMP_SPAWN_" + m_CustomCampIndex, !playerBound, false, true);
            TriggerCondition_Timer(nSpawnInterval);
            // Spawning depends on the spawn army being within 10 of the factory's own position,
            // the spot the deploy effect also uses.
            TriggerCondition_ArmyDistanceToPoint(playerID, spawnUnitsArmyID, spawnerPos, "<", 10);
            TriggerEffect_ArmyDeploy(playerID, deployUnitsArmyID, strDeployUnit, spawnerPos, 1, 0, "true");
            // Two population checks: the camp owner stays under m_MaxPopAllowed, and playerIDPop
            // must exceed nPopAmount, so spawning waits until that player's population grows.
            TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
            TriggerCondition_PlayerPopulation(playerIDPop, ">", nPopAmount);
            TriggerEffect_FireEvent(triggerIDMove);

            // Start the spawn loop
            if (playerBound) {
                // Created last, so its timer and effect attach to this start trigger, not the
                // spawn trigger.
                RandomMap.CreateTrigger("EG_CAMP_START_" + m_CustomCampIndex);
                TriggerCondition_Timer(nStartTime);
                TriggerEffect_FireEvent(triggerIDSpawn);
            }

            // Advanced only after all names for this camp have been built.
            m_CustomCampIndex++;
        }
    }

    /// <summary>
    /// Builds a camp whose factory is placed inside an area and returns the spawn trigger ID, or -1
    /// with nothing created when the area is null or the factory name is empty.
    /// </summary>
    private int Core_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy,
    Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar,
    int MaintainCount, int nPredefinedArmyID) {

        if (spawnArea == null || string.IsNullOrEmpty(strFactoryUnit)) {
            return -1;
        }

        float locX = 0f; 
        float locZ = 0f;
        // Prefix for every name in this camp; with the counter starting at 1001 the first factory
        // is "UtilsCA_CAMPA_1001_FACTORY".
        string nextPrefix = "UtilsCA_CAMPA_";
        string sReserve = "true";
        string sSpawnLoc = null;
        int tSpawn = -1;
        int tMove = -1;
        int armySpawn = -1;


        // Passing -1 creates a new deploy army; any other value reuses that army, so several camps
        // can deploy into the same army.
        int armyDeploy = nPredefinedArmyID;
        if (armyDeploy == -1) {
            armyDeploy = CreateArmy(playerID, nextPrefix + m_CurrentCampIndex + "_ARMY_DEPLOY");
        }
        {
            // The factory is added to cSpawnerClass, so a class-distance constraint from a later
            // camp keeps its factory nClassDist from this one.
            ObjectDef factoryObj = new ObjectDef(nextPrefix + m_CurrentCampIndex + "_FACTORY");
            factoryObj.AddItem(strFactoryUnit);
            factoryObj.AddToClass(cSpawnerClass);

            // base edge distance
            if (nEdgeDist > 0) {
                Constraint newConstraint = new EdgeDistanceConstraint(nextPrefix + m_CurrentCampIndex + "_EDGE", spawnArea, nEdgeDist);
                factoryObj.AddConstraint(newConstraint);
            }

            // base class distance
            if (nClassDist > 0) {
                Constraint newConstraint = new ClassDistanceConstraint(nextPrefix + m_CurrentCampIndex + "_CLASS", cSpawnerClass, nClassDist);
                factoryObj.AddConstraint(newConstraint);
            }

            // place the spawner
            factoryObj.PlaceInArea(playerID, spawnArea);

            // The landing spot is read back after placement, and the grouping offsets and spawn
            // point are measured from it.
            GetUnitPosition(factoryObj.GetUnitPlacedOfPlayer(playerID), out locX, out locZ);

            // The spawner's location: the deploy point and the point of the distance check.
            sSpawnLoc = GetTriggerLocationString(locX, locZ);

            // create the army
            armySpawn = CreateArmy(playerID, nextPrefix + m_CurrentCampIndex + "_ARMY_SPAWN");
            AddUnitsToArmy(playerID, armySpawn, factoryObj.mID);
        }

        // place other objects
        if (!string.IsNullOrEmpty(strCampGrouping)) {
            // Offsets are added in meters to the factory position before the grouping is placed.
            UtilsAH_AddGrouping(playerID, strCampGrouping, locX + offsetX, locZ + offsetZ, nextPrefix, m_CurrentCampIndex, bRotate);
        }

        // order movements
        if (!string.IsNullOrEmpty(strTargetLoc)) {
            // With bForceArmy a second trigger re-issues the same move order on a fixed 19 s
            // timer.
            if (bForceArmy) {
                CreateTrigger(nextPrefix + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
                TriggerCondition_Timer(19f);
                TriggerEffect_ArmyMove(playerID, armyDeploy, strTargetLoc, "true");
            }
            // The move trigger has no condition and is fired by the spawn trigger after each
            // deploy, sending the deploy army to the target.
            tMove = CreateTrigger(nextPrefix + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
            TriggerEffect_ArmyMove(playerID, armyDeploy, strTargetLoc, "true");
        }

        // spawn logic
        tSpawn = CreateTrigger(nextPrefix + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);
        // Spawns stop when the spawn army leaves the area within 10 of the factory spot, when the
        // MaintainCount cap of deployed units is reached, or while strReqQuestVar is nonzero.
        TriggerCondition_Timer(nSpawnInterval);
        if (armySpawn > -1) {
            TriggerCondition_ArmyDistanceToPoint(playerID, armySpawn, sSpawnLoc, "<", 10f);
        }
        // Example: MaintainCount 8 lets the loop deploy only while fewer than 8 units of
        // strDeployUnit exist for the player; 0 removes the cap.
        if (MaintainCount > 0) {
            TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
        }
        if (!string.IsNullOrEmpty(strReqQuestVar)) {
            TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
        }
        TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
        // ATTACK_COMPLETE is a global stop: once it is nonzero, no camp built here spawns again.
        TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);
        TriggerEffect_ArmyDeploy(playerID, armyDeploy, strDeployUnit, sSpawnLoc, 1, sReserve);
        if (tMove > -1) {
            TriggerEffect_FireEvent(tMove);
        }

        // player dependency
        if (nStartDelay > 0f) {
            // This runs while the spawn trigger is still current, so it deactivates the spawn
            // trigger; the start trigger created next fires it after nStartDelay.
            SetTriggerActive(false);
            CreateTrigger(nextPrefix + m_CurrentCampIndex + "_TRIGGER_START", true, false);
            TriggerCondition_Timer(nStartDelay);
            TriggerEffect_FireEvent(tSpawn);
        }

        // Advanced after the last name for this camp is built, so a -1 early return leaves the
        // counter unchanged.
        m_CurrentCampIndex++;
        return tSpawn;
    }

    /// <summary>
    /// Builds a camp at a fractional map position rather than in an area. The factory is optional,
    /// placement may take extra constraints and a distance range, the move-repeat delay is
    /// configurable, and the spawn trigger ID is returned.
    /// </summary>
    private int Core_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy,
    Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, List<Constraint> factoryConstraints,
    float minFactoryDistance, float maxFactoryDistance, float nLoopDelay, int nPredefinedArmyID) {

        float unitPosX = 0f;
        float unitPosZ = 0f;

        // Uses a separate prefix from the area version, so both builders can share
        // m_CurrentCampIndex without name clashes.
        string nextPrefix = "UtilsCA_CAMPL_";
        string sReserve = "true";
        int tLoop = -1;
        int tMove = -1;
        int tSpawn = -1;

        int armySpawn = -1;

        string sSpawnLoc = null;

        // As in the area version, -1 creates a new deploy army, and any other ID reuses an
        // existing one.
        int armyDeploy = nPredefinedArmyID;
        if (armyDeploy == -1) {
            armyDeploy = CreateArmy(playerID, nextPrefix + m_CurrentCampIndex + "_ARMY_DEPLOY");
        }
        // With a factory, units spawn where it actually lands; without one, the fractional locX
        // and locZ are converted to meters and used directly, and no spawn army is made.
        if (!string.IsNullOrEmpty(strFactoryUnit)) {
            ObjectDef factoryObj = new ObjectDef(nextPrefix + m_CurrentCampIndex + "_FACTORY");
            factoryObj.AddItem(strFactoryUnit);
            // The factory may land anywhere between these two distances from locX, locZ, so the
            // read-back position can differ from the requested point.
            factoryObj.SetMinDistance(minFactoryDistance);
            factoryObj.SetMaxDistance(maxFactoryDistance);
            factoryObj.AddToClass(cSpawnerClass);

            if (factoryConstraints != null) {
                foreach (Constraint constraint in factoryConstraints) {
                    factoryObj.AddConstraint(constraint);
                }
            }

            // place the spawner
            factoryObj.PlaceAtLoc(playerID, locX, locZ);

            GetUnitPosition(factoryObj.GetUnitPlacedOfPlayer(playerID), out unitPosX, out unitPosZ);

            // set loc string for movements
            sSpawnLoc = GetTriggerLocationString(unitPosX, unitPosZ);

            // create the army
            armySpawn = CreateArmy(playerID, nextPrefix + m_CurrentCampIndex + "_ARMY_SPAWN");
            AddUnitsToArmy(playerID, armySpawn, factoryObj.mID);
        } else {
            // convert fractional position
            unitPosX = XFractionToMeters(locX);
            unitPosZ = ZFractionToMeters(locZ);

            sSpawnLoc = GetTriggerLocationString(unitPosX, unitPosZ);
        }

        if (!string.IsNullOrEmpty(strCampGrouping)) {
            UtilsAH_AddGrouping(playerID, strCampGrouping, unitPosX + offsetX, unitPosZ + offsetZ, nextPrefix, m_CurrentCampIndex, bRotate);
        }

        // order movements
        if (!string.IsNullOrEmpty(strTargetLoc)) {
            if (bForceArmy) {
                // The loop trigger ID is kept so the move effect below can take it as an extra
                // argument; it stays -1 when bForceArmy is false.
                tLoop = CreateTrigger(nextPrefix + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
                TriggerCondition_Timer(nLoopDelay);
                TriggerEffect_ArmyMove(playerID, armyDeploy, strTargetLoc, "true");
            }
            tMove = CreateTrigger(nextPrefix + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
            TriggerEffect_ArmyMove(playerID, armyDeploy, strTargetLoc, "true", tLoop);
        }

        // spawn logic
        tSpawn = CreateTrigger(nextPrefix + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);
        // Fast loops of 5 s or less get trigger priority 4; an interval of 6 keeps the default.
        if (nSpawnInterval <= 5) {
            SetTriggerPriority(4);
        }
        TriggerCondition_Timer(nSpawnInterval);
        // Without a factory armySpawn stays -1, so this check is skipped and only the other
        // conditions can stop spawning.
        if (armySpawn > -1) {
            TriggerCondition_ArmyDistanceToPoint(playerID, armySpawn, sSpawnLoc, "<", 10f);
        }
        if (MaintainCount > 0) {
            TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
        }
        if (!string.IsNullOrEmpty(strReqQuestVar)) {
            TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
        }
        TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
        TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);
        TriggerEffect_ArmyDeploy(playerID, armyDeploy, strDeployUnit, sSpawnLoc, 1, sReserve);
        if (tMove > -1) {
            TriggerEffect_FireEvent(tMove);
        }

        // player dependency
        if (nStartDelay > 0f) {
            SetTriggerActive(false);
            CreateTrigger(nextPrefix + m_CurrentCampIndex + "_TRIGGER_START", true, false);
            TriggerCondition_Timer(nStartDelay);
            TriggerEffect_FireEvent(tSpawn);
        }

        // One increment per camp, after every name for this camp is built.
        m_CurrentCampIndex++;
        return tSpawn;
    }
    // ------------------------------------
    // Grand Tournament
    // ------------------------------------

    int[] m_TechData_Start = new int[] { 74, 113, 780, 833, 1916, 1420, 1576, 2364 };
    /// <summary>
    /// Each table has eight rows of three that line up by index with the eight entries of
    /// m_TechData_Start.
    /// </summary>
    int[,] m_TechData_Age = new int[,] { { 0, 1, 2 }, { 110, 111, 112 }, { 773, 774, 775 }, { 830, 831, 832 }, { 1917, 1918, 1919 }, { 1483, 1418, 1419 }, { 1573, 1574, 1575 }, { 2365, 2366, 2367 } };
    int[,] m_TechData_ChampionAge = new int[,] { { 0, 1498, 1179 }, { 110, 111, 112 }, { 1777, 1499, 1181 }, { 1757, 1500, 1180 }, { 1917, 1992, 1993 }, { 1483, 1501, 1505 }, { 1744, 1646, 1648 }, { 2365, 2467, 2468 } };
    /// <summary>
    /// Most slots in this table are -1, unlike the two tables above.
    /// </summary>
    int[,] m_TechData_DummyAge = new int[,] { { -1, -1, -1 }, { 442, 443, 444 }, { -1, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 }, { 1484, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 } };
    string m_PopupTextResourceBonus = "{61954}";

    /// <summary>
    /// Starts at 1001 like the other index counters.
    /// </summary>
    int _gtCurrentTrackingIndex = 1001;
    readonly string _gtPlayerTier = "GT_PlayerTier";
    
    /// <summary>
    /// These three are readonly and are used as fixed limits.
    /// </summary>
    readonly int _gtMaxPlayerLevel = 40;
    readonly int _gtLevelsPerTier = 5;
    readonly int _gtStartingPlayerLevel = 20;

    /// <summary>
    /// Three parallel five-entry arrays; the same index picks a matching HP, melee and ranged
    /// value.
    /// </summary>
    readonly float[] _gtNuggetHp = { 150, 180, 225, 450, 700 };
    readonly float[] _gtNuggetMeleeDps = { 0.18f, 0.18f, 0.27f, 0.55f, 0.7f };
    readonly float[] _gtNuggetRangedDps = { 0.15f, 0.15f, 0.27f, 0.55f, 0.7f };

    /// <summary>
    /// Created when the object is constructed, so every method shares this one class instance.
    /// </summary>
    Class playerGroupingClass = new Class("player Grouping");
}
