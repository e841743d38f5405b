using System;
using System.Collections.Generic;


/////////////////////////
// Main Random Map Class
/////////////////////////
public partial class RMScript : RandomMap
{
	// General variable

	// Selected random map type
	bool isMapSkirmish;

	// Initialization state, true if selection map type has been set
	bool isTerrainPickerInitalized;

	/// <summary>
	/// Map data instance
	/// </summary>
	TerrainData selectedData;

	string region;
	string questMapSize;
	int m_NextNuggetIndex;
	bool areNuggetsLegendary;
	bool m_TODStarted;
	static Dictionary<string, int> dTechList;
	int m_TechStatusInactive;
	static string[] m_CivPrefixArray;
	static string[] m_CivNameArray;
	static Dictionary<string, int> m_COMMON_UNITS;
	static Dictionary<string, int>[] m_CUSTOM_UNITS;
	static List<FactoryTechInfo>[] m_MILITARY_FACTORIES;
	static List<UnitTechInfo>[] m_MILITARY_UNITS;
	static string[,] m_SKIRMISH_GUARD_UNITS;
	static string[] m_SKIRMISH_HIGH_RESOURCES_UNIT;
	static string[] m_CONVERTING_PRIEST_UNITS;
	static string[] m_CUSTOM_SURVIVAL_UNIT;
	static string[] m_CUSTOM_SIEGE_BUILDING;
	static string[] m_CUSTOM_SIEGE_UNIT;
	static List<Dictionary<string, int>> m_NODE_CAPTURE_UNITS;
	static string[] m_WALL_UNITS;
	static List<MiscTechInfo>[] m_MISC_TECH;
	static Dictionary<string, List<int>> dAdvisorList;
	static List<MilestoneTechInfo>[] m_MILESTONE_TECH;
	bool _gtInitComplete;
	bool _gtPreInitComplete;
	bool m_MaxTroopCountSet;
	bool m_AttackManagementSet;
	Area m_AreaA;
	Area m_AreaB;
	Area m_AreaC;
	Area m_AreaD;
	Area m_AreaE;
	Area m_Player1;
	Area m_Player2;
	Area m_Player3;
	Area m_Player4;

	/// <summary>
	/// Quest method to place the externally defined objects and groups in their areas
	/// Each object or group is registered under its name in the returned set
	/// </summary>
	/// <param name="questTargetClass">class name</param>
    /// <param name="clusterDistance">distance</param>
	/// <returns>Set of placed object definitions and groupings</returns>
	ExternalObjectSet PlaceExternalObjects(Class questTargetClass, float clusterDistance)
	{
		ExternalObjectSet ExternalObjects = new ExternalObjectSet();
		ExternalObjects.ObjectList = new Dictionary<string, ObjectDef>();
		ExternalObjects.GroupingList = new Dictionary<string, Grouping>();
        
		for (int index = 0; index < cNumberExternalObjects; ++index)
		{
			string areaName = ExternObjGetArea(index);
			Area area = FindArea(areaName);

			if (area == null)
				continue;

			int team = ExternObjGetTeam(index);

			if (team < 0)
				continue; // team is required

			string data = ExternObjGetData(index);
			if (data == "")
				continue; // proto/group required

			List<Constraint> questTargetConstraints = null;
			// Stays null when the area has no quest constraints, and null skips the constraint
			// loops below.
			mQuestTargetConstraints.TryGetValue( areaName, out questTargetConstraints );
            
			bool forceToCenter = ExternObjGetForceToCenter( index );
			if ( !forceToCenter )
			{
				// The per-area setting is consulted only when the entry itself does not force
				// centering. TryGetValue leaves the flag false for areas without a setting.
				mQuestTargetPlaceAtCenter.TryGetValue(areaName, out forceToCenter);
			}

			// Handle object type proto and group
			string objectType = ExternObjGetType(index);
			string objectName = ExternObjGetName(index);

			// Any other object type is skipped without being registered.
			if (objectType == "proto")
			{
				ObjectDef objectDef = new ObjectDef( objectName );

				// Registered before the count check, so a proto with a count of zero or less is
				// still in the returned set. A repeated name throws, because Dictionary.Add
				// rejects duplicate keys.
				ExternalObjects.ObjectList.Add(objectName, objectDef);

				int count = ExternObjGetCount(index);
				if (count > 0)
				{
					if ( ExternObjGetUseQuestTargetIndicator(index) )
					{
						objectDef.SetQuestTargetIndicator("Effects\\GamePlay\\Highlight\\Highlight.xml"); // use default override file
					}
					// Class, constraints and placement apply only when AddItem succeeds. Otherwise
					// the definition stays registered but nothing is placed.
					if (objectDef.AddItem(data, 1, clusterDistance))
					{
						if (questTargetClass != null)
						{
							objectDef.AddToClass(questTargetClass);
						}
						if (questTargetConstraints != null)
						{
							foreach (Constraint constraint in questTargetConstraints)
							{
								objectDef.AddConstraint(constraint);
							}
						}
                        
						if ( forceToCenter )
						{
							objectDef.PlaceAtAreaLoc( team, area, count);
						}
						else
						{
							objectDef.PlaceInArea( team, area, count );
						}
					}
				}

			}
			else if (objectType == "group")
			{
				Grouping grouping = new Grouping( objectName, data );
				grouping.SetGroupingPlaceOffMapOK( true );
				// As with protos, the group is registered even when its size is zero or less and
				// it is never placed.
				ExternalObjects.GroupingList.Add( objectName, grouping );

				// Get total size to place
				int size = ExternObjGetCount(index);
				if (size > 0)
				{
					if (questTargetClass != null)
					{
						grouping.AddToClass(questTargetClass);
					}
					
					// Get formation
                    GroupingRotationType rotationType = ExternObjGetGroupingRotationType(index);
					grouping.SetRotationType( rotationType );
                    
					// Get unit orientation rotation
					// If not set, affect horizontal and vertical edge placement
					// If set, affect horizontal and vertical edge placement and group unit orientation to face edge or center of area
					bool rotateUnitOrientations = ExternObjGetGroupingRotateUnitOrientations(index);
					grouping.SetRotateUnitOrientations( rotateUnitOrientations );

					if (questTargetConstraints != null)
					{
						foreach (Constraint constraint in questTargetConstraints)
						{
							grouping.AddConstraint(constraint);
						}
					}
					if (forceToCenter)
					{
                        grouping.PlaceAtAreaLoc( team, area, size );
					}
					else
					{
                        grouping.PlaceInArea( team, area, size );
					}
				}
			}
		}
		return ExternalObjects;
	}
	/// <summary>
	/// Generate areas according to number of non spectator players
	/// </summary>
	/// <param name="playerAreaClass">class to be used to identify player area for placement</param>
	/// <param name="tiles">size of each player area in tiles</param>
	/// <param name="debug">paint the created areas with a visible terrain</param>
	/// <param name="ignoreAI">when true only human players get an area</param>
	void CreatePlayerAreas(Class playerAreaClass, int tiles, bool debug, bool ignoreAI)
	{
		int playerAreaNum = 1;
		float areaFraction = AreaTilesToFraction(tiles);

		// Starts at player 1, so player 0 never gets an area.
		for (int playerNum = 1; playerNum < cNumberPlayers; ++playerNum )
		{
			// With ignoreAI set, only human players qualify. Spectators are always skipped.
			if (!ignoreAI || RandomMap.IsPlayerHuman(playerNum) )
			{
				if (!RandomMap.IsPlayerSpectator(playerNum))
				{
					// Area names count only players that get an area, so a skipped player leaves
					// no gap in the numbering.
					Area playerArea = new Area("Player" + playerAreaNum);
					playerAreaNum++;
					playerArea.SetAsPlayersArea(playerNum);
					// Minimum and maximum size are the same fraction, so every player area gets
					// the requested tile count.
					playerArea.SetSize(areaFraction, areaFraction);
					playerArea.AddToClass(playerAreaClass);
					playerArea.SetCoherence(1.0f);                 
					if (debug)
					{
						playerArea.SetTerrainType("greek\\citytile01_df");
					}
					// A single blob with full coherence keeps each area one compact piece.
					playerArea.SetMinBlobs(1);
					playerArea.SetMaxBlobs(1);
					playerArea.SetToPlayerLoc(playerNum);
					playerArea.SetWarnFailure(false);

					playerArea.SetQuest(true);
					playerArea.Build();

					// So we don't have to call consistently
					SetQuestTargetPlaceAtCenter("Player" + (playerAreaNum - 1), true);
				}
			}
		}
	}
	void CreatePlayerAreas(Class playerAreaClass, int tiles, bool debug)
	{
		// Defaults to ignoreAI true, so only human players get areas.
		CreatePlayerAreas(playerAreaClass, tiles, debug, true);
	}
	void CreatePlayerAreas(Class playerAreaClass, int tiles)
	{
		// Defaults to no debug terrain.
		CreatePlayerAreas(playerAreaClass, tiles, false);
	}
}
