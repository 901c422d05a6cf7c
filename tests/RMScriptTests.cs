using System.Collections.Generic;
using System.Linq;
using Xunit;

// One class, so the tests that share the stand-in's static log run one at a time.
public class RMScriptTests {
    /// <summary>
    /// xUnit builds a new instance for every Fact, so this runs before each test. Without it, Log
    /// would hold the lines of earlier tests and a scenarioFile or civ prefix left over from
    /// another test would change what Main does.
    /// </summary>
    public RMScriptTests() {
        RandomMap.Log.Clear();
        RandomMap.Variables.Clear();
        RandomMap.PlayerCivs.Clear();
    }

    // The lines from the start of the named trigger up to the next trigger.
    private static List<string> Trigger(string strName) {
        // The match includes the closing quote, so "Palin_Replenish" does not match a longer name
        // that starts the same way. Only the first trigger with that name is used, and a missing
        // name gives an empty list. With log [AddTrigger("A"…), X, Y, AddTrigger("B"…)],
        // Trigger("A") gives [X, Y].
        return RandomMap.Log.SkipWhile(line => !line.StartsWith("AddTrigger(\"" + strName + "\""))
            .Skip(1).TakeWhile(line => !line.StartsWith("AddTrigger(")).ToList();
    }

    private static List<int> TechIDs() {
        // Splitting "SetTriggerEffectParamInt(\"TechID\", 74)" on ", " gives "74)" as the second
        // part, and trimming the ')' leaves 74. IDs keep their log order.
        return RandomMap.Log.Where(line => line.StartsWith("SetTriggerEffectParamInt(\"TechID\""))
            .Select(line => int.Parse(line.Split(", ")[1].TrimEnd(')'))).ToList();
    }

    [Fact]
    public void MainWithoutScenarioFileFailsAndAsksForNothingElse() {
        new RMScript().Main();

        // The whole log is compared, so any further engine call after the failure status makes
        // this test fail.
        Assert.Equal(new[] {
            "SetStatusText(\"\", 0.01)",
            "VariableGet(\"scenarioFile\", \"\")",
            "SetStatusText(\"Failed to load. Invalid scenarioFile.\", 1)",
        }, RandomMap.Log);
    }

    [Fact]
    public void MainBuildsTheMapForPlayerOnesCivilization() {
        RandomMap.Variables["scenarioFile"] = "blitz.scx";
        RandomMap.PlayerCivs[1] = "Eg";
        RMScript script = new RMScript();

        script.Main();

        List<string> log = RandomMap.Log;
        Assert.Equal(new[] {
            "AddObjectReplacement(\"Gr_Sie_Palintonon\", \"Eg_Sie_Palintonon\")",
            "AddObjectReplacement(\"Gr_Sie_Ballista\", \"Eg_Sie_Ballista\")",
            "AddObjectReplacement(\"Gr_Cav_Hippikon\", \"Eg_Cav_Hippikon\")",
            "AddObjectReplacement(\"Eg_Bldg_Fortress\", \"Eg_Bldg_Fortress\")",
            "AddObjectReplacement(\"Eg_Bldg_SiegeWorkshop\", \"Eg_Bldg_SiegeWorkshop\")",
        }, log.Where(line => line.StartsWith("AddObjectReplacement(")));
        // If either line is missing, its index is -1 and the comparison fails. So this checks that
        // both kinds of line exist and that every replacement comes before the scenario loads.
        Assert.True(log.FindLastIndex(line => line.StartsWith("AddObjectReplacement(")) < log.IndexOf("InitializeFromScenario(\"blitz.scx\")"));

        // The mixes are read from the script's own table, so the test does not repeat their
        // values.
        RMScript.TerrainData terrain = script.terrainList["Greek Inland"];
        List<string> areas = log.Where(line => line.StartsWith("Area.Build(")).ToList();
        // The first built area must use the forest mix, and all 61 others must use the base mix.
        Assert.Equal(62, areas.Count);
        Assert.Contains("mix \"" + terrain.forestMix + "\"", areas[0]);
        Assert.All(areas.Skip(1), area => Assert.Contains("mix \"" + terrain.baseMix + "\"", area));

        foreach ((string strArmy, string strUnit) in new[] { ("Palin", "Eg_Sie_Palintonon"), ("Ballista", "Eg_Sie_Ballista") }) {
            List<string> replenish = Trigger(strArmy + "_Replenish");
            List<string> convert = Trigger(strArmy + "_PlayerConvert");
            Assert.Contains("SetTriggerConditionParam(\"ProtoUnit\", \"" + strUnit + "\")", replenish);
            Assert.Contains("SetTriggerEffectParam(\"ProtoName\", \"" + strUnit + "\")", replenish);
            // The convert trigger watches the army that moves, at the point that it moves to.
            string moveArmy = replenish[replenish.IndexOf("AddTriggerEffect(\"Army Move\")") + 1];
            string moveTarget = replenish.First(line => line.StartsWith("SetTriggerEffectParam(\"DstPoint\""));
            // Renaming Effect to Condition, and DstPoint to Point, requires the same player, army
            // and location values in the convert trigger.
            Assert.Contains(moveArmy.Replace("Effect", "Condition"), convert);
            Assert.Contains(moveTarget.Replace("Effect", "Condition").Replace("DstPoint", "Point"), convert);
        }

        // The first three lines after this trigger's header set the quest variable to 4.
        Assert.Equal(new[] { "AddTriggerEffect(\"Quest Var Set\")", "SetTriggerEffectParam(\"QVName\", \"GT_PlayerTier\")", "SetTriggerEffectParamInt(\"Value\", 4)" },
            Trigger("GT_Init_1001").Take(3));
        Assert.Equal("SetStatusText(\"Done.\", 1)", log.Last());
    }

    [Fact]
    public void TriggerEffectsAddTheirParametersToTheTrigger() {
        RMScript script = new RMScript();

        // The expected AddTrigger line shows the flags and the priority passed through in the same
        // order.
        script.CreateTrigger("Effects", true, false, true, 3, false, true);
        script.TriggerEffect_PlayerDestroyAllUnits(2);
        script.TriggerEffect_PlayerDestroyAllBuildings(2);
        // "40,46" has the form GetTriggerLocationString returns. Heading 0 is expected even though
        // no heading is passed.
        script.TriggerEffect_ArmyDeploy(5, 7, "Eg_Sie_Ballista", "40,46", 2, "true");
        // The enum value reaches the engine as the plain int 6, and the relativity is expected to
        // be "Absolute" without being passed.
        script.TriggerEffect_ModifyProtounit(3, "Eg_Sie_Ballista", (RMScript.ModifyProtoUnitFields)6, 1.5f);

        Assert.Equal(new[] {
            "AddTrigger(\"Effects\", true, false, true, 3, false, true)",
            "AddTriggerEffect(\"Player Destroy All Units\")",
            "SetTriggerEffectParamInt(\"Player\", 2)",
            "AddTriggerEffect(\"Player Destroy All Buildings\")",
            "SetTriggerEffectParamInt(\"Player\", 2)",
            "AddTriggerEffect(\"Army Deploy\")",
            "SetTriggerEffectParamArmy(\"SrcArmy\", 5, 7)",
            "SetTriggerEffectParam(\"ProtoName\", \"Eg_Sie_Ballista\")",
            "SetTriggerEffectParam(\"Location\", \"40,46\")",
            "SetTriggerEffectParamInt(\"Count\", 2)",
            "SetTriggerEffectParamInt(\"Heading\", 0)",
            "SetTriggerEffectParam(\"Clear\", \"true\")",
            "AddTriggerEffect(\"Modify ProtoUnit\")",
            "SetTriggerEffectParamInt(\"PlayerID\", 3)",
            "SetTriggerEffectParam(\"ProtoUnit\", \"Eg_Sie_Ballista\")",
            "SetTriggerEffectParamInt(\"Field\", 6)",
            "SetTriggerEffectParamFloat(\"Delta\", 1.5)",
            "SetTriggerEffectParam(\"Relativity\", \"Absolute\")",
        }, RandomMap.Log);
    }

    [Fact]
    public void UpgradeTechActivatesTheAgesBelowTheTierAndSkipsMissingTechs() {
        RMScript script = new RMScript();

        script.UtilsCH_UpgradeTech(2, new RMScript.TechLevelSet(3), 12f);

        // Skip(1) passes over the AddTrigger line, so the trigger's first condition must be the
        // 12-second timer.
        Assert.Equal(new[] { "AddTriggerCondition(\"Timer\")", "SetTriggerConditionParamFloat(\"Seconds\", 12)" }, RandomMap.Log.Skip(1).Take(2));
        Assert.All(RandomMap.Log.Where(line => line.StartsWith("SetTriggerEffectParamInt(\"Status\"")),
            line => Assert.Equal("SetTriggerEffectParamInt(\"Status\", 2)", line));
        // Both the order and the count of the IDs are checked.
        Assert.Equal(new[] { 74, 113, 780, 833, 1916, 1420, 1576, 2364,
            0, 1, 110, 442, 111, 443, 773, 774, 830, 831, 1917, 1918, 1483, 1484, 1418, 1573, 1574, 2365, 2366 }, TechIDs());

        // The log is cleared so that TechIDs sees only the second call.
        RandomMap.Log.Clear();
        script.UtilsCH_UpgradeTech(2, new RMScript.TechLevelSet(8), 0f);
        // The expected count is 8 + 24 + 4 = 36 TechID lines.
        Assert.Equal(8 + 24 + 4, TechIDs().Count);
    }

    [Fact]
    public void DisableAllCivTechCoversEveryTableAndSkipsMissingTechs() {
        new RMScript().UtilsCH_DisableAllCivTech(1);

        List<int> techIDs = TechIDs();
        // The expected count is 8 + 24 + 24 + 4 = 60, and none of the IDs may be -1.
        Assert.Equal(8 + 24 + 24 + 4, techIDs.Count);
        Assert.DoesNotContain(-1, techIDs);
        Assert.Contains(2364, techIDs);
        Assert.Contains(2367, techIDs);
        Assert.Contains(1179, techIDs);
        Assert.Contains(444, techIDs);
        Assert.All(RandomMap.Log.Where(line => line.StartsWith("SetTriggerEffectParamInt(\"Status\"")),
            line => Assert.Equal("SetTriggerEffectParamInt(\"Status\", 0)", line));
    }
}
