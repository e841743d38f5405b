/*
 * Runs the map script once, with "scenarioFile" set from the first argument or to "" when there is
 * none. It then prints what the script recorded: the status texts, the map size and terrain (only
 * when a base terrain was set), and every area, placement, army and trigger, in the order they
 * were added.
 */
using System;

/// <summary>
/// Does the engine's part: sets "scenarioFile", runs the script and prints what the map holds.
/// </summary>
public class Program {

    public static void Main(string[] args) {
        RandomMap.Variables["scenarioFile"] = args.Length > 0 ? args[0] : "";
        // Constructing the script runs the RandomMap constructor, which replaces the static lists
        // and reseeds the random generator, so the printing below shows only this run. Variables
        // is not reset there, which is why it can be filled before this line.
        RMScript script = new RMScript();
        script.Main();

        foreach (string text in RandomMap.StatusTexts) {
            Console.WriteLine("status: " + text);
        }
        if (RandomMap.BaseTerrain != null) {
            Console.WriteLine("map " + RandomMap.TilesX + " x " + RandomMap.TilesZ + " tiles of " + RandomMap.BaseTerrain);
        }
        foreach (Area area in RandomMap.Areas) {
            Console.WriteLine(area);
        }
        foreach (Placement placement in RandomMap.Placements) {
            Console.WriteLine(placement);
        }
        foreach (Army army in RandomMap.Armies) {
            Console.WriteLine(army);
        }
        foreach (Trigger trigger in RandomMap.Triggers) {
            Console.WriteLine(trigger);
        }
    }
}
