// Stand-in for the game engine's random-map API, which the game hands to the script and which can't be
// had here. It builds no map: each call the script makes is recorded as one line (its name and arguments,
// numbers in invariant culture) in RandomMap.Log, in call order. What the game gives the script, its
// variables and each player's civilization prefix, is filled by the game's part in Variables and PlayerCivs.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public abstract class RandomMap {
    public static List<string> Log = new List<string>();
    public static Dictionary<string, string> Variables = new Dictionary<string, string>();
    public static Dictionary<int, string> PlayerCivs = new Dictionary<int, string>();
    private static Dictionary<int, int> armyCounts = new Dictionary<int, int>();

    public abstract void Main();

    internal static void Record(string strName, params object[] args) {
        RandomMap.Log.Add(strName + "(" + string.Join(", ", args.Select(RandomMap.Format)) + ")");
    }

    private static string Format(object arg) {
        if (arg is string strArg) {
            return "\"" + strArg + "\"";
        }
        return arg is bool boolArg ? (boolArg ? "true" : "false") : string.Format(CultureInfo.InvariantCulture, "{0}", arg);
    }

    public static string VariableGet(string strName, string strDefault) {
        RandomMap.Record("VariableGet", strName, strDefault);
        return RandomMap.Variables.TryGetValue(strName, out string strValue) ? strValue : strDefault;
    }

    public static string GetPlayerCivPrefix(int playerID) {
        RandomMap.Record("GetPlayerCivPrefix", playerID);
        return RandomMap.PlayerCivs[playerID];
    }

    public static void SetStatusText(string strText, float progress) { RandomMap.Record("SetStatusText", strText, progress); }
    public static void InitializeFromScenario(string strFile) { RandomMap.Record("InitializeFromScenario", strFile); }
    public static void SetSkipBeautify(bool skip) { RandomMap.Record("SetSkipBeautify", skip); }
    public static void AddObjectReplacement(string strFrom, string strTo) { RandomMap.Record("AddObjectReplacement", strFrom, strTo); }

    public static int CreateArmy(int playerID, string strName) {
        RandomMap.armyCounts[playerID] = RandomMap.armyCounts.GetValueOrDefault(playerID) + 1;
        RandomMap.Record("CreateArmy", playerID, strName, RandomMap.armyCounts[playerID]);
        return RandomMap.armyCounts[playerID];
    }

    public static string GetTriggerLocationString(float x, float z) {
        RandomMap.Record("GetTriggerLocationString", x, z);
        return string.Format(CultureInfo.InvariantCulture, "{0},{1}", x, z);
    }

    public static void AddTrigger(string strName, bool flag1, bool flag2, bool flag3, int priority, bool flag4, bool flag5) {
        RandomMap.Record("AddTrigger", strName, flag1, flag2, flag3, priority, flag4, flag5);
    }

    public static void AddTriggerEffect(string strName) { RandomMap.Record("AddTriggerEffect", strName); }
    public static void SetTriggerEffectParam(string strName, string strValue) { RandomMap.Record("SetTriggerEffectParam", strName, strValue); }
    public static void SetTriggerEffectParamInt(string strName, int value) { RandomMap.Record("SetTriggerEffectParamInt", strName, value); }
    public static void SetTriggerEffectParamFloat(string strName, float value) { RandomMap.Record("SetTriggerEffectParamFloat", strName, value); }
    public static void SetTriggerEffectParamArmy(string strName, int playerID, int armyID) { RandomMap.Record("SetTriggerEffectParamArmy", strName, playerID, armyID); }
    public static void SetTriggerEffectParamUnit(string strName, int unitID) { RandomMap.Record("SetTriggerEffectParamUnit", strName, unitID); }

    public static void AddTriggerCondition(string strName) { RandomMap.Record("AddTriggerCondition", strName); }
    public static void SetTriggerConditionParam(string strName, string strValue) { RandomMap.Record("SetTriggerConditionParam", strName, strValue); }
    public static void SetTriggerConditionParamInt(string strName, int value) { RandomMap.Record("SetTriggerConditionParamInt", strName, value); }
    public static void SetTriggerConditionParamFloat(string strName, float value) { RandomMap.Record("SetTriggerConditionParamFloat", strName, value); }
    public static void SetTriggerConditionParamArmy(string strName, int playerID, int armyID) { RandomMap.Record("SetTriggerConditionParamArmy", strName, playerID, armyID); }

    // The game places the objects that it hands in and puts them in the class.
    public void PlaceExternalObjects(Class cClass, float distance) { RandomMap.Record("PlaceExternalObjects", cClass, distance); }
}

public class Class {
    private string strName;

    public Class(string strName) { this.strName = strName; }

    public override string ToString() { return this.strName; }
}

public class Constraint {
    private string strText;

    public Constraint(string strText) { this.strText = strText; }

    public override string ToString() { return this.strText; }
}

public class ClassDistanceConstraint : Constraint {
    public ClassDistanceConstraint(string strName, Class cClass, float distance)
        : base(string.Format(CultureInfo.InvariantCulture, "{0} (class {1}, {2})", strName, cClass, distance)) {}
}

public class TypeDistanceConstraint : Constraint {
    public TypeDistanceConstraint(string strName, string strType, float distance)
        : base(string.Format(CultureInfo.InvariantCulture, "{0} (type {1}, {2})", strName, strType, distance)) {}
}

public class Area {
    private string strName;
    private string strMix;
    private float minSize, maxSize, x, z, coherence;
    private int smoothDistance;
    private List<Constraint> constraints = new List<Constraint>();

    public Area(string strName) { this.strName = strName; }

    public void SetSize(float minSize, float maxSize) { this.minSize = minSize; this.maxSize = maxSize; }
    public void SetLocation(float x, float z) { this.x = x; this.z = z; }
    public void SetMix(string strMix) { this.strMix = strMix; }
    public void SetCoherence(float coherence) { this.coherence = coherence; }
    public void SetSmoothDistance(int smoothDistance) { this.smoothDistance = smoothDistance; }
    public void AddConstraint(Constraint constraint) { this.constraints.Add(constraint); }

    public void Build() {
        RandomMap.Log.Add(string.Format(CultureInfo.InvariantCulture,
            "Area.Build(\"{0}\", size {1}-{2}, location {3},{4}, mix \"{5}\", coherence {6}, smoothDistance {7}, constraints [{8}])",
            this.strName, this.minSize, this.maxSize, this.x, this.z, this.strMix, this.coherence, this.smoothDistance,
            string.Join("; ", this.constraints)));
    }
}
