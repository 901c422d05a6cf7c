/*
 * Builds a scripted map from a scenario file and emits its trigger logic through thin wrappers
 * over RandomMap's trigger calls. Each TriggerEffect_ or TriggerCondition_ method adds one named
 * effect or condition and then fills in its parameters, and CreateTrigger opens the trigger that
 * later parts join, so calls must run trigger first, then its parts. Main reads the terrain mixes,
 * registers civ-specific object replacements, loads the scenario and places quest objects. It then
 * adds a tier quest var, paints terrain patches, sets tech states and builds two siege-unit supply
 * loops. The instance fields hold the state they share: terrain mixes, trigger-name counters and
 * the tech ID tables.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap {
    // --- CH_SiegeBlitz.cs ---
    public void TriggerEffect_AICreateDefendPlan(int armyPlayerID, int armyID, string strPlanName, string strPos, float engageRange, int evaluationFrequency, float gatherDist) {
        // The parameter setters take no effect handle and are called straight after
        // AddTriggerEffect. Every wrapper below keeps that order, and a new wrapper should keep it
        // too, so its parameters are written right after the effect they describe.
        RandomMap.AddTriggerEffect("AI Create Defend Plan");
        RandomMap.SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
        RandomMap.SetTriggerEffectParam("PlanName", strPlanName);
        RandomMap.SetTriggerEffectParam("Area", strPos);
        RandomMap.SetTriggerEffectParamFloat("EngageRange", engageRange);
        RandomMap.SetTriggerEffectParamInt("EvaluationFrequency", evaluationFrequency);
        RandomMap.SetTriggerEffectParamFloat("GatherDistance", gatherDist);
    }

    public void TriggerEffect_QuestVarEcho(string strQuestVar) {
        RandomMap.AddTriggerEffect("Quest Var Echo");
        RandomMap.SetTriggerEffectParam("QVName", strQuestVar);
    }

    /// <summary>
    /// strOp is passed through as text. Which operator names are valid is up to the trigger system,
    /// and nothing here checks them.
    /// </summary>
    public void TriggerEffect_QuestVarModify(string strQuestVar, string strOp, int val) {
        RandomMap.AddTriggerEffect("Quest Var Modify");
        RandomMap.SetTriggerEffectParam("QVName", strQuestVar);
        RandomMap.SetTriggerEffectParam("Oper", strOp);
        RandomMap.SetTriggerEffectParamInt("Value", val);
    }

    public void TriggerEffect_QuestVarSet(string strQuestVar, int val) {
        RandomMap.AddTriggerEffect("Quest Var Set");
        RandomMap.SetTriggerEffectParam("QVName", strQuestVar);
        RandomMap.SetTriggerEffectParamInt("Value", val);
    }

    public void TriggerEffect_QuestObjectiveFail(int questID, string strObjectiveName) {
        RandomMap.AddTriggerEffect("Quest Objective : Fail");
        RandomMap.SetTriggerEffectParamInt("QuestID", questID);
        RandomMap.SetTriggerEffectParam("ObjectiveName", strObjectiveName);
    }

    public void TriggerEffect_QuestObjectiveComplete(int questID, string strObjectiveName) {
        RandomMap.AddTriggerEffect("Quest Objective : Complete");
        RandomMap.SetTriggerEffectParamInt("QuestID", questID);
        RandomMap.SetTriggerEffectParam("ObjectiveName", strObjectiveName);
    }

    public void TriggerEffect_ForbidAndDisableUnit(int playerID, string strUnit) {
        RandomMap.AddTriggerEffect("Forbid and Disable Unit");
        RandomMap.SetTriggerEffectParamInt("PlayerID", playerID);
        RandomMap.SetTriggerEffectParam("ProtoUnit", strUnit);
    }

    public void TriggerEffect_ModifyUnit() {}

    /// <summary>
    /// Fills in "Absolute" as the relativity and hands everything else unchanged to the
    /// five-argument overload.
    /// </summary>
    public void TriggerEffect_ModifyProtounit(int playerID, string strUnit, RMScript.ModifyProtoUnitFields field, float delta) {
        TriggerEffect_ModifyProtounit(playerID, strUnit, field, delta, "Absolute");
    }

    public void TriggerEffect_ModifyProtounit(int playerID, string strUnit, RMScript.ModifyProtoUnitFields field, float delta, string strRelativity) {
        RandomMap.AddTriggerEffect("Modify ProtoUnit");
        RandomMap.SetTriggerEffectParamInt("PlayerID", playerID);
        RandomMap.SetTriggerEffectParam("ProtoUnit", strUnit);
        // The enum is written as its integer value, so the member order of ModifyProtoUnitFields
        // decides which Field number the trigger gets.
        RandomMap.SetTriggerEffectParamInt("Field", (int)field);
        RandomMap.SetTriggerEffectParamFloat("Delta", delta);
        RandomMap.SetTriggerEffectParam("Relativity", strRelativity);
    }

    public void TriggerEffect_UnforbidAndEnableUnit(int playerID, string strUnit) {
        RandomMap.AddTriggerEffect("Unforbid and Enable Unit");
        RandomMap.SetTriggerEffectParamInt("PlayerID", playerID);
        RandomMap.SetTriggerEffectParam("ProtoUnit", strUnit);
    }

    public void TriggerEffect_SetPlayerDefeated(int playerID) {
        RandomMap.AddTriggerEffect("Set Player Defeated");
        RandomMap.SetTriggerEffectParamInt("Player", playerID);
    }

    public void TriggerEffect_PlayerDestroyAllUnits(int playerID) {
        RandomMap.AddTriggerEffect("Player Destroy All Units");
        RandomMap.SetTriggerEffectParamInt("Player", playerID);
    }

    public void TriggerEffect_PlayerDestroyAllBuildings(int playerID) {
        RandomMap.AddTriggerEffect("Player Destroy All Buildings");
        RandomMap.SetTriggerEffectParamInt("Player", playerID);
    }

    /// <summary>
    /// Flash is a boolean passed as a string rather than a bool. The callers in this class pass
    /// "false" in the same way for AttackMove and Clear.
    /// </summary>
    public void TriggerEffect_FlareMinimap(int playerID, float duration, string strPos, string strFlashBool) {
        RandomMap.AddTriggerEffect("Flare Minimap");
        RandomMap.SetTriggerEffectParamInt("PlayerID", playerID);
        RandomMap.SetTriggerEffectParamFloat("Duration", duration);
        RandomMap.SetTriggerEffectParam("Position", strPos);
        RandomMap.SetTriggerEffectParam("Flash", strFlashBool);
    }

    public void TriggerEffect_FlashUI(string strName, int flashLimit, float colorR, float colorG, float colorB) {
        RandomMap.AddTriggerEffect("Flash UI");
        RandomMap.SetTriggerEffectParam("Name", strName);
        RandomMap.SetTriggerEffectParamInt("FlashLimit", flashLimit);
        RandomMap.SetTriggerEffectParamFloat("ColorR", colorR);
        RandomMap.SetTriggerEffectParamFloat("ColorG", colorG);
        RandomMap.SetTriggerEffectParamFloat("ColorB", colorB);
    }

    /// <summary>
    /// Start and Stop are whole numbers. Msg and Event are written as given, and the event is
    /// whatever ID the caller provides.
    /// </summary>
    public void TriggerEffect_CounterAddTimer(string strName, int startTime, int endTime, string strMsg, int eventID) {
        RandomMap.AddTriggerEffect("Counter:Add Timer");
        RandomMap.SetTriggerEffectParam("Name", strName);
        RandomMap.SetTriggerEffectParamInt("Start", startTime);
        RandomMap.SetTriggerEffectParamInt("Stop", endTime);
        RandomMap.SetTriggerEffectParam("Msg", strMsg);
        RandomMap.SetTriggerEffectParamInt("Event", eventID);
    }

    public void TriggerEffect_SetLighting(string setName, float fadeTime) {
        RandomMap.AddTriggerEffect("Set Lighting");
        RandomMap.SetTriggerEffectParam("SetName", setName);
        RandomMap.SetTriggerEffectParamFloat("FadeTime", fadeTime);
    }

    public void TriggerEffect_ArmyBuildBuilding(int armyPlayerID, int armyID, string strUnit, string strPos) {
        RandomMap.AddTriggerEffect("Army Build Building");
        RandomMap.SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
        RandomMap.SetTriggerEffectParam("ProtoUnit", strUnit);
        RandomMap.SetTriggerEffectParam("DstPoint", strPos);
    }

    public void TriggerEffect_ArmyFlash(int armyPlayerID, int armyID, float duration) {
        RandomMap.AddTriggerEffect("Army Flash");
        RandomMap.SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
        RandomMap.SetTriggerEffectParamFloat("Duration", duration);
    }

    public void TriggerEffect_ArmyConvert(int armyPlayerID, int armyID, int playerIDConvert) {
        RandomMap.AddTriggerEffect("Army Convert");
        RandomMap.SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
        RandomMap.SetTriggerEffectParamInt("PlayerID", playerIDConvert);
    }

    public void TriggerEffect_ArmyMove(int armyPlayerID, int armyID, string strDestPos, string strBoolAttackMove) {
        RandomMap.AddTriggerEffect("Army Move");
        RandomMap.SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
        RandomMap.SetTriggerEffectParam("DstPoint", strDestPos);
        RandomMap.SetTriggerEffectParam("AttackMove", strBoolAttackMove);
    }

    /// <summary>
    /// Matches the four-argument overload and also writes an EventID parameter, which the shorter
    /// overload leaves out.
    /// </summary>
    public void TriggerEffect_ArmyMove(int armyPlayerID, int armyID, string strDestPos, string strBoolAttackMove, int eventID) {
        RandomMap.AddTriggerEffect("Army Move");
        RandomMap.SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
        RandomMap.SetTriggerEffectParam("DstPoint", strDestPos);
        RandomMap.SetTriggerEffectParam("AttackMove", strBoolAttackMove);
        RandomMap.SetTriggerEffectParamInt("EventID", eventID);
    }

    public void TriggerEffect_ArmyDeploy(int armyPlayerID, int armyID, string strUnit, string strPos, int count, string strBoolClear) {
        // Forwards to the seven-argument overload with a heading of 0.
        this.TriggerEffect_ArmyDeploy(armyPlayerID, armyID, strUnit, strPos, count, 0, strBoolClear);
    }

    public void TriggerEffect_ArmyDeploy(int armyPlayerID, int armyID, string strUnit, string strPos, int count, int heading, string strBoolClear) {
        RandomMap.AddTriggerEffect("Army Deploy");
        RandomMap.SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
        RandomMap.SetTriggerEffectParam("ProtoName", strUnit);
        RandomMap.SetTriggerEffectParam("Location", strPos);
        RandomMap.SetTriggerEffectParamInt("Count", count);
        RandomMap.SetTriggerEffectParamInt("Heading", heading);
        RandomMap.SetTriggerEffectParam("Clear", strBoolClear);
    }

    public void TriggerEffect_ArmySetStance(int armyPlayerID, int armyID, string stanceStr) {
        RandomMap.AddTriggerEffect("Army Set Stance");
        RandomMap.SetTriggerEffectParamArmy("SrcArmy", armyPlayerID, armyID);
        RandomMap.SetTriggerEffectParam("Stance", stanceStr);
    }

    public void TriggerEffect_Diplomacy(int player1ID, string strStatus, int player2ID) {
        RandomMap.AddTriggerEffect("Diplomacy");
        RandomMap.SetTriggerEffectParamInt("Player1", player1ID);
        RandomMap.SetTriggerEffectParam("Status", strStatus);
        RandomMap.SetTriggerEffectParamInt("Player2", player2ID);
    }

    /// <summary>
    /// Takes the same parameters as Diplomacy, and only the effect name differs.
    /// </summary>
    public void TriggerEffect_DiplomacyOneWay(int player1ID, string strStatus, int player2ID) {
        RandomMap.AddTriggerEffect("Diplomacy One Way");
        RandomMap.SetTriggerEffectParamInt("Player1", player1ID);
        RandomMap.SetTriggerEffectParam("Status", strStatus);
        RandomMap.SetTriggerEffectParamInt("Player2", player2ID);
    }

    public void TriggerEffect_GrantResources(int playerID, string strResource, int amount) {
        RandomMap.AddTriggerEffect("Grant Resources");
        RandomMap.SetTriggerEffectParamInt("PlayerID", playerID);
        RandomMap.SetTriggerEffectParam("ResName", strResource);
        RandomMap.SetTriggerEffectParamInt("Amount", amount);
    }

    public void TriggerEffect_RevealerCreate(int playerID, string strRevealerName, string strPos, float distLOS, string strBoolBlackmapOnly) {
        RandomMap.AddTriggerEffect("Revealer : Create");
        RandomMap.SetTriggerEffectParamInt("PlayerID", playerID);
        RandomMap.SetTriggerEffectParam("RevealerName", strRevealerName);
        RandomMap.SetTriggerEffectParam("RevealerLoc", strPos);
        RandomMap.SetTriggerEffectParamFloat("RevealerLOS", distLOS);
        RandomMap.SetTriggerEffectParam("BlackmapOnly", strBoolBlackmapOnly);
    }

    public void TriggerEffect_RevealerSetActiveState(string strRevealerName, string strBool) {
        RandomMap.AddTriggerEffect("Revealer : Set Active State");
        RandomMap.SetTriggerEffectParam("RevealerName", strRevealerName);
        RandomMap.SetTriggerEffectParam("ActiveState", strBool);
    }

    public void TriggerEffect_AIFunc(int playerID, string strFuncName, int parameter) {
        RandomMap.AddTriggerEffect("AI Func");
        RandomMap.SetTriggerEffectParamInt("PlayerID", playerID);
        RandomMap.SetTriggerEffectParam("FnName", strFuncName);
        RandomMap.SetTriggerEffectParamInt("Parameter", parameter);
    }

    public void TriggerEffect_UnitCreateMulti(int playerID, string strUnit, string strPos, int count, int heading) {
        RandomMap.AddTriggerEffect("Unit Create Multi");
        RandomMap.SetTriggerEffectParamInt("PlayerID", playerID);
        RandomMap.SetTriggerEffectParam("ProtoName", strUnit);
        RandomMap.SetTriggerEffectParam("Location", strPos);
        RandomMap.SetTriggerEffectParamInt("Count", count);
        RandomMap.SetTriggerEffectParamInt("Heading", heading);
    }

    public void TriggerEffect_UnitCreate(int playerID, string strUnit, string strPos) {
        RandomMap.AddTriggerEffect("Unit Create");
        RandomMap.SetTriggerEffectParamInt("PlayerID", playerID);
        RandomMap.SetTriggerEffectParam("ProtoName", strUnit);
        RandomMap.SetTriggerEffectParam("Location", strPos);
    }

    public void TriggerEffect_SetTechStatus(int playerID, int techID, int statusToSet) {
        RandomMap.AddTriggerEffect("Set Tech Status");
        RandomMap.SetTriggerEffectParamInt("PlayerID", playerID);
        RandomMap.SetTriggerEffectParamInt("TechID", techID);
        RandomMap.SetTriggerEffectParamInt("Status", statusToSet);
    }

    /// <summary>
    /// The triggerID argument is written into the parameter named EventID.
    /// </summary>
    public void TriggerEffect_FireEvent(int triggerID) {
        RandomMap.AddTriggerEffect("Fire Event");
        RandomMap.SetTriggerEffectParamInt("EventID", triggerID);
    }

    public void TriggerEffect_RenderFogBlackMap(string boolShowFog, string boolShowBlackMap) {
        RandomMap.AddTriggerEffect("Render Fog/Black Map");
        RandomMap.SetTriggerEffectParam("Fog", boolShowFog);
        RandomMap.SetTriggerEffectParam("Black", boolShowBlackMap);
    }

    public void TriggerEffect_PlaySoundSet(string strSetName) {
        RandomMap.AddTriggerEffect("Play SoundSet");
        RandomMap.SetTriggerEffectParam("SetName", strSetName);
    }

    public void TriggerEffect_AttachEffect(int unitID, string filename) {
        RandomMap.AddTriggerEffect("Attach Effect");
        // The source object is set through the unit-typed setter with a unit ID, not through a
        // string location.
        RandomMap.SetTriggerEffectParamUnit("SrcObject", unitID);
        RandomMap.SetTriggerEffectParam("Filename", filename);
    }

    /// <summary>
    /// Starts a new trigger with its flags as given. The conditions and effects added after it belong to it.
    /// </summary>
    public void CreateTrigger(string strName, bool flag1, bool flag2, bool flag3, int priority, bool flag4, bool flag5) {
        RandomMap.AddTrigger(strName, flag1, flag2, flag3, priority, flag4, flag5);
    }

    public void TriggerCondition_PlayerUnitCount(int playerID, string strUnit, string strOp, int count) {
        // Condition wrappers follow the same pattern as the effects: AddTriggerCondition is called
        // first, then its parameters are set without a handle.
        RandomMap.AddTriggerCondition("Player Unit Count");
        RandomMap.SetTriggerConditionParamInt("PlayerID", playerID);
        RandomMap.SetTriggerConditionParam("ProtoUnit", strUnit);
        RandomMap.SetTriggerConditionParam("Oper", strOp);
        RandomMap.SetTriggerConditionParamInt("Count", count);
    }

    public void TriggerCondition_Timer(float seconds) {
        RandomMap.AddTriggerCondition("Timer");
        RandomMap.SetTriggerConditionParamFloat("Seconds", seconds);
    }

    /// <summary>
    /// Both the point and the operator are strings. PostInitSetup passes a location string from
    /// GetTriggerLocationString together with "&lt;=".
    /// </summary>
    public void TriggerCondition_ArmyDistanceToPoint(int armyPlayerID, int armyID, string strPos, string strOp, float dist) {
        RandomMap.AddTriggerCondition("Army Distance to Point");
        RandomMap.SetTriggerConditionParamArmy("SrcArmy", armyPlayerID, armyID);
        RandomMap.SetTriggerConditionParam("Point", strPos);
        RandomMap.SetTriggerConditionParam("Oper", strOp);
        RandomMap.SetTriggerConditionParamFloat("Distance", dist);
    }

    public override void Main() {
        // Must run before GetTerrain, because it fills terrainList, and GetTerrain's dictionary
        // indexer throws KeyNotFoundException for a name that is not there.
        this.UtilsGT_PreInit();

        RandomMap.SetStatusText("", 0.01f);
        string source = RandomMap.VariableGet("scenarioFile", "");
        // A missing or empty scenarioFile variable shows a failure message and returns early.
        // Nothing is loaded, placed or triggered in that case.
        if (string.IsNullOrEmpty(source)) {
            RandomMap.SetStatusText("Failed to load. Invalid scenarioFile.", 1f);
            return;
        }

        // Object replacements are registered before InitializeFromScenario loads the scenario. The
        // names they map to depend on this.playerID's civ prefix.
        this.PreInitSetup();
        // Sets baseMix and forestMix, which FinishMapVisuals reads later. Moving this call after
        // FinishMapVisuals would paint with null mixes.
        this.GetTerrain("Greek Inland");
        RandomMap.InitializeFromScenario(source);
        RandomMap.SetSkipBeautify(false);

        // This class is given to PlaceExternalObjects and then to PostInitSetup. The constraint
        // spaces members of the class 30 apart.
        Class cSpawnerClass = new Class("questTargets");
        new ClassDistanceConstraint("quest target constraint", cSpawnerClass, 30f);
        this.PlaceExternalObjects(cSpawnerClass, 0f);

        // Runs before PostInitSetup, so the GT_Init trigger is created ahead of every CH_ trigger
        // and both supply loops.
        this.UtilsGT_Init();

        this.FinishMapVisuals();

        this.PostInitSetup(cSpawnerClass);

        RandomMap.SetStatusText("Done.", 1f);
    }

    private void PreInitSetup() {
        RandomMap.AddObjectReplacement("Gr_Sie_Palintonon", UtilsCH_GetCivPalintonon(this.playerID));
        RandomMap.AddObjectReplacement("Gr_Sie_Ballista", UtilsCH_GetCustomSiegeUnit(this.playerID));
        RandomMap.AddObjectReplacement("Gr_Cav_Hippikon", UtilsCH_GetCivUnitBuiltBy_CAV02(this.playerID, 3, 4));
        RandomMap.AddObjectReplacement("Eg_Bldg_Fortress", UtilsCH_GetFortress(this.playerID));
        RandomMap.AddObjectReplacement("Eg_Bldg_SiegeWorkshop", UtilsCH_GetCustomSiegeBuilding(this.playerID));
    }

    private void PostInitSetup(Class cSpawnerClass) {
        // With tier 4, UtilsCH_UpgradeTech uses min(4 - 1, 3) = 3 age columns, which covers every
        // column in the age tables.
        RMScript.TechLevelSet tlSet = new RMScript.TechLevelSet(4);
        // Players 2 to 5 each get their own trigger, named CH_1001 to CH_1004 in call order.
        // DisableAllCivTech then takes CH_1005, and it applies only to this.playerID.
        this.UtilsCH_UpgradeTech(2, tlSet, 0f);
        this.UtilsCH_UpgradeTech(3, tlSet, 0f);
        this.UtilsCH_UpgradeTech(4, tlSet, 0f);
        this.UtilsCH_UpgradeTech(5, tlSet, 0f);
        this.UtilsCH_DisableAllCivTech(this.playerID);

        // Player 5 owns this army. The same army ID ties together the deploy, the move, the
        // distance check and the conversion below.
        int palinArmyID = RandomMap.CreateArmy(5, "P5_PaliArmy");
        this.CreateTrigger("Palin_Replenish", true, true, true, 2, false, false);
        // This trigger has two conditions: this.playerID has fewer than 6 of the civ's palintonon,
        // and the 30-second timer has passed.
        this.TriggerCondition_PlayerUnitCount(this.playerID, UtilsCH_GetCivPalintonon(this.playerID), "<", 6);
        this.TriggerCondition_Timer(30f);
        // Each firing deploys one unit at (40, 46) into player 5's army and then walks it to the
        // hand-over point. The count condition and the deploy both call
        // UtilsCH_GetCivPalintonon(this.playerID), so they track the same unit type.
        this.TriggerEffect_ArmyDeploy(5, palinArmyID, UtilsCH_GetCivPalintonon(this.playerID), RandomMap.GetTriggerLocationString(40f, 46f), 1, "false");
        this.TriggerEffect_ArmyMove(5, palinArmyID, RandomMap.GetTriggerLocationString(78f, 79f), "false");
        this.CreateTrigger("Palin_PlayerConvert", true, true, true, 2, false, false);
        // Once the army comes within 5 of (78, 79), which is the same point ArmyMove sends it to,
        // the whole army is converted to this.playerID.
        this.TriggerCondition_ArmyDistanceToPoint(5, palinArmyID, RandomMap.GetTriggerLocationString(78f, 79f), "<=", 5f);
        this.TriggerEffect_ArmyConvert(5, palinArmyID, this.playerID);

        // Follows the same pattern as the palintonon loop, but for the civ's custom siege unit,
        // deployed at (58, 62) and handed over at the same point (78, 79).
        int ballistaArmyID = RandomMap.CreateArmy(5, "P5_BallistaArmy");
        this.CreateTrigger("Ballista_Replenish", true, true, true, 2, false, false);
        this.TriggerCondition_PlayerUnitCount(this.playerID, UtilsCH_GetCustomSiegeUnit(this.playerID), "<", 6);
        this.TriggerCondition_Timer(30f);
        this.TriggerEffect_ArmyDeploy(5, ballistaArmyID, UtilsCH_GetCustomSiegeUnit(this.playerID), RandomMap.GetTriggerLocationString(58f, 62f), 1, "false");
        this.TriggerEffect_ArmyMove(5, ballistaArmyID, RandomMap.GetTriggerLocationString(78f, 79f), "false");
        this.CreateTrigger("Ballista_PlayerConvert", true, true, true, 2, false, false);
        this.TriggerCondition_ArmyDistanceToPoint(5, ballistaArmyID, RandomMap.GetTriggerLocationString(78f, 79f), "<=", 5f);
        this.TriggerEffect_ArmyConvert(5, ballistaArmyID, this.playerID);
    }

    private void FinishMapVisuals() {
        // Patches built with this constraint keep 2 or more away from any Tree-type object.
        Constraint cForestSeparation = new TypeDistanceConstraint("AvoidForest", "Tree", 2f);

        // A full-size area centred on the map lays the forest mix everywhere first. The smaller
        // patches built after it paint the base mix over that forest.
        Area aBaseMap = new Area("BaseMap");
        aBaseMap.SetSize(1f, 1f);
        aBaseMap.SetLocation(0.5f, 0.5f);
        aBaseMap.SetMix(this.forestMix);
        aBaseMap.Build();

        for (int i = 1; i <= 5; i++) {
            for (int j = 1; j <= 5; j++) {
                // For i and j from 1 to 5 this gives 0.1, 0.3, 0.5, 0.7 and 0.9, which places 25
                // patches at the centres of a 5×5 grid of cells.
                float xLoc = 0.1f + ((i - 1) * 0.2f);
                float yLoc = 0.1f + ((j - 1) * 0.2f);

                // Each area needs its own name. The indices and the P1 or P2 prefix keep all 61
                // names distinct across both loops.
                Area aMainBase = new Area("OT_P1_" + i + "_" + j + "_Main");
                // Each patch is between 0 and 0.08 of the map in size, so some patches may stay
                // small.
                aMainBase.SetSize(0f, 0.08f);
                aMainBase.SetLocation(xLoc, yLoc);
                aMainBase.SetCoherence(0.3f);
                aMainBase.SetSmoothDistance(1);
                aMainBase.AddConstraint(cForestSeparation);
                aMainBase.SetMix(this.baseMix);
                aMainBase.Build();
            }
        }

        for (int k = 0; k <= 5; k++) {
            for (int l = 0; l <= 5; l++) {
                // For k and l from 0 to 5 this gives 0, 0.2, and so on up to 1.0. That places 36
                // patches on the grid corners, including the map edges, offset by 0.1 from the
                // first set so the gaps between its patches are filled.
                float xLoc2 = k * 0.2f;
                float yLoc2 = l * 0.2f;

                Area aMainBase2 = new Area("OT_P2_" + k + "_" + l + "_Main");
                aMainBase2.SetSize(0f, 0.08f);
                aMainBase2.SetLocation(xLoc2, yLoc2);
                // Uses coherence 0.4 here against 0.3 in the first set, so these patches are a
                // little less ragged.
                aMainBase2.SetCoherence(0.4f);
                aMainBase2.SetSmoothDistance(1);
                aMainBase2.AddConstraint(cForestSeparation);
                aMainBase2.SetMix(this.baseMix);
                aMainBase2.Build();
            }
        }
    }

    // --- DataClasses.cs ---
    public Dictionary<string, RMScript.TerrainData> terrainList = new Dictionary<string, RMScript.TerrainData>();
    public Dictionary<RMScript.TerrainPickerRegionType, RMScript.AnimalCollective> animalList = new Dictionary<RMScript.TerrainPickerRegionType, RMScript.AnimalCollective>();
    private Class playerGroupingClass = new Class("player Grouping");
    /// <summary>
    /// Both fields stay null until GetTerrain copies them from a TerrainData entry.
    /// </summary>
    public string baseMix;
    public string forestMix;

    public enum ModifyProtoUnitFields {}
    public enum TerrainPickerRegionType {}
    public class AnimalCollective {}

    public class TerrainData {
        public string baseMix;
        public string forestMix;
    }

    /// <summary>
    /// UtilsCH_UpgradeTech reads tier. Only tier - 1, capped at 3, matters: tier 1 or lower adds no
    /// age techs.
    /// </summary>
    public class TechLevelSet {
        public int tier;

        public TechLevelSet(int tier) {
            this.tier = tier;
        }
    }

    // --- GT_SiegeBlitz.cs ---
    private string m_PopupTextResourceBonus = "{61954}";
    /// <summary>
    /// Trigger-name counters start at 1001 and are post-incremented, so the first trigger gets 1001
    /// and the next one 1002.
    /// </summary>
    private int m_CurrentCTTriggerIndex = 1001;
    private int m_CurrentCHTriggerIndex = 1001;
    /// <summary>
    /// Status codes written by TriggerEffect_SetTechStatus: 2 for active, 1 for obtainable and 0
    /// for unobtainable.
    /// </summary>
    private int m_TechStatusActive = 2;
    private int m_TechStatusObtainable = 1;
    private int m_TechStatusUnobtainable = 0;
    /// <summary>
    /// Each tech table has 8 rows, and each 2D table has 3 columns per row. Row r of each 2D table
    /// is read alongside entry r of this array, and -1 marks a slot with no tech, which
    /// UtilsCH_SetTechStatus skips.
    /// </summary>
    private int[] m_TechData_Start = new int[] { 74, 113, 780, 833, 1916, 1420, 1576, 2364 };
    private int[,] m_TechData_Age = new int[,] { { 0, 1, 2 }, { 110, 111, 112 }, { 773, 774, 775 }, { 830, 831, 832 }, { 1917, 1918, 1919 }, { 1483, 1418, 1419 }, { 1573, 1574, 1575 }, { 2365, 2366, 2367 } };
    private int[,] m_TechData_ChampionAge = new int[,] { { 0, 1498, 1179 }, { 110, 111, 112 }, { 1777, 1499, 1181 }, { 1757, 1500, 1180 }, { 1917, 1992, 1993 }, { 1483, 1501, 1505 }, { 1744, 1646, 1648 }, { 2365, 2467, 2468 } };
    private int[,] m_TechData_DummyAge = new int[,] { { -1, -1, -1 }, { 442, 443, 444 }, { -1, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 }, { 1484, -1, -1 }, { -1, -1, -1 }, { -1, -1, -1 } };
    /// <summary>
    /// The GT_Init trigger names use this separate counter, so their numbers do not clash with the
    /// CH_ counter.
    /// </summary>
    private int _gtCurrentTrackingIndex = 1001;
    /// <summary>
    /// With 5 levels per tier and a starting level of 20, UtilsGT_Init sets the starting tier to 4.
    /// </summary>
    private readonly int _gtLevelsPerTier = 5;
    private readonly int _gtMaxPlayerLevel = 40;
    private readonly float[] _gtNuggetHp = new float[] { 150f, 180f, 225f, 450f, 700f };
    private readonly float[] _gtNuggetMeleeDps = new float[] { 0.18f, 0.18f, 0.27f, 0.55f, 0.7f };
    private readonly float[] _gtNuggetRangedDps = new float[] { 0.15f, 0.15f, 0.27f, 0.55f, 0.7f };
    private readonly string _gtPlayerTier = "GT_PlayerTier";
    private readonly int _gtStartingPlayerLevel = 20;
    /// <summary>
    /// The civ prefix of player 1 names every replaced object, and player 1 receives the converted
    /// siege armies. Players 2 to 5 get tech upgrades only.
    /// </summary>
    private int playerID = 1;
    private int enemyPlayerID = 2;

    // --- UtilsGT.cs ---
    public void UtilsGT_PreInit() {
        // The only entry. Main's GetTerrain("Greek Inland") must use exactly this key.
        this.terrainList["Greek Inland"] = new RMScript.TerrainData { baseMix = "greek_inland_base", forestMix = "greek_inland_forest" };
    }

    public void GetTerrain(string strName) {
        // Throws KeyNotFoundException for a name that UtilsGT_PreInit did not add.
        RMScript.TerrainData terrain = this.terrainList[strName];
        this.baseMix = terrain.baseMix;
        this.forestMix = terrain.forestMix;
    }

    public void UtilsGT_Init() {
        // The player starts at the tier that holds the starting level.
        this.CreateTrigger("GT_Init_" + this._gtCurrentTrackingIndex++, true, true, true, 2, false, false);
        // Integer division: 20 / 5 = 4. A starting level of 22 would also give 4, and a level of 4
        // would give 0.
        this.TriggerEffect_QuestVarSet(this._gtPlayerTier, this._gtStartingPlayerLevel / this._gtLevelsPerTier);
    }

    // --- UtilsCH.cs ---
    // The proto names for a player's civilization: its prefix joined to the rest of the scenario's name.
    public string UtilsCH_GetCivPalintonon(int playerID) {
        return RandomMap.GetPlayerCivPrefix(playerID) + "_Sie_Palintonon";
    }

    public string UtilsCH_GetCustomSiegeUnit(int playerID) {
        return RandomMap.GetPlayerCivPrefix(playerID) + "_Sie_Ballista";
    }

    public string UtilsCH_GetCivUnitBuiltBy_CAV02(int playerID, int option1, int option2) {
        return RandomMap.GetPlayerCivPrefix(playerID) + "_Cav_Hippikon";
    }

    public string UtilsCH_GetFortress(int playerID) {
        return RandomMap.GetPlayerCivPrefix(playerID) + "_Bldg_Fortress";
    }

    public string UtilsCH_GetCustomSiegeBuilding(int playerID) {
        return RandomMap.GetPlayerCivPrefix(playerID) + "_Bldg_SiegeWorkshop";
    }

    /// <summary>
    /// After delay seconds, activates every start tech and the age techs of the tiers below tlSet's tier.
    /// </summary>
    public void UtilsCH_UpgradeTech(int playerID, RMScript.TechLevelSet tlSet, float delay) {
        // The timer condition holds the effects back for delay seconds. Every caller in this class
        // passes 0.
        this.CreateTrigger("CH_" + this.m_CurrentCHTriggerIndex++, true, true, true, 2, false, false);
        this.TriggerCondition_Timer(delay);
        // Copies the start table into a new list, so the Add calls below leave the field
        // unchanged.
        List<int> techIDs = new List<int>(this.m_TechData_Start);
        // Example with tier 4: min(3, 3) = 3 columns. Tier 2 gives 1 column, and tier 9 is still
        // capped at 3, which is the table width.
        int ageCount = System.Math.Min(tlSet.tier - 1, 3);
        // Rows are counted by the length of m_TechData_Start, which is 8, so the 2D tables need at
        // least 8 rows.
        for (int row = 0; row < this.m_TechData_Start.Length; row++) {
            for (int column = 0; column < ageCount; column++) {
                techIDs.Add(this.m_TechData_Age[row, column]);
                // Dummy entries that are -1 are added here and dropped later in
                // UtilsCH_SetTechStatus. For tier 4 the list holds 8 + 8 × 3 × 2 = 56 IDs, and 20
                // of them are -1, so 36 effects are written.
                techIDs.Add(this.m_TechData_DummyAge[row, column]);
            }
        }
        this.UtilsCH_SetTechStatus(playerID, techIDs, this.m_TechStatusActive);
    }

    public void UtilsCH_DisableAllCivTech(int playerID) {
        // This trigger gets no condition. All four tables, including every champion-age ID, are
        // set to unobtainable for this one player.
        this.CreateTrigger("CH_" + this.m_CurrentCHTriggerIndex++, true, true, true, 2, false, false);
        this.UtilsCH_SetTechStatus(playerID, this.m_TechData_Start, this.m_TechStatusUnobtainable);
        // The 2D tables are passed as plain IEnumerable and are enumerated row by row, so each
        // row's three IDs come out in column order.
        this.UtilsCH_SetTechStatus(playerID, this.m_TechData_Age, this.m_TechStatusUnobtainable);
        this.UtilsCH_SetTechStatus(playerID, this.m_TechData_ChampionAge, this.m_TechStatusUnobtainable);
        this.UtilsCH_SetTechStatus(playerID, this.m_TechData_DummyAge, this.m_TechStatusUnobtainable);
    }

    private void UtilsCH_SetTechStatus(int playerID, System.Collections.IEnumerable techIDs, int statusToSet) {
        // foreach casts each element to int. An enumerable holding anything else would throw
        // InvalidCastException at that element.
        foreach (int techID in techIDs) {
            // -1 slots are skipped, so empty table cells never produce an effect.
            if (techID != -1) {
                this.TriggerEffect_SetTechStatus(playerID, techID, statusToSet);
            }
        }
    }
}
