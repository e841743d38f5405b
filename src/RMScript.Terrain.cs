using System.Collections.Generic;

/// <summary>
/// A map the terrain picker can choose: its size in tiles and its base terrain.
/// </summary>
public class TerrainData {
    public int mTilesX;
    public int mTilesZ;
    public string mBaseTerrain;

    public TerrainData(int tilesX, int tilesZ, string baseTerrain) {
        mTilesX = tilesX;
        mTilesZ = tilesZ;
        mBaseTerrain = baseTerrain;
    }
}

public enum TerrainPickerRegionType {
}

public class AnimalCollective {
}

public partial class RMScript : RandomMap {

    /// <summary>
    /// Selects the named terrain and sets the map's size and base terrain from it.
    /// </summary>
    void GetTerrain(string terrainName) {
        if (!isTerrainPickerInitalized) {
            terrainList.Add("Meso Valley", new TerrainData(200, 200, "meso_valley_grass"));
            isTerrainPickerInitalized = true;
        }
        selectedData = terrainList[terrainName];
        SetMapSize(selectedData.mTilesX, selectedData.mTilesZ);
        SetBaseTerrain(selectedData.mBaseTerrain);
    }
}
