/*
 * Runs a fixed behaviour tree: a sequence of three steps, where the first step is action 1 gated
 * by decorator 5, and the next two are actions 2 and 3. Each Tick advances at most one step. Every
 * leaf is ticked and reset through the sender's TickAgent and ResetAgent. Those call the delegate
 * forwards registered for ids 1, 2, 3 and 5, or fall back to the agent's own Tick and Reset when
 * none is set. ReflectForwards fills the forwards by looking up methods and properties on the
 * agent by name. Progress lives in idx0 and the init1 to init4 flags, which the Reset methods
 * restore.
 */
using System;
using Behave.Runtime;

/// <summary>
/// Each instance keeps its own sequence position, init flags and forward delegates. Its overrides
/// either report that state through the Tree properties and Debugging, or route ticks and resets
/// for ids 1, 2, 3 and 5.
/// </summary>
public class BasicTrialTree : Tree {
    
    /// <summary>
    /// Set from Resources.Time at the start of every Tick and returned by LastTickTime. Reset does
    /// not clear it.
    /// </summary>
    private float lastTickTime;
    
    /// <summary>
    /// Shared by the LastTickedAction and LastTickedDecorator setters. Whichever setter ran last
    /// leaves its id here, so the number alone does not say whether it names an action or a
    /// decorator. Reset leaves it unchanged.
    /// </summary>
    private int lastTicked;
    
    /// <summary>
    /// Copied from the sender on every Tick and set to Unknown by Reset. ActiveContext exposes it
    /// as an int.
    /// </summary>
    private BLBasicTrial.ContextType activeContext;
    
    /// <summary>
    /// Holds the init argument of the most recent TickAgent call and is exposed through TickInit.
    /// It is not cleared when TickAgent returns, so it keeps the last value after the leaf is done.
    /// </summary>
    private bool m_Init;
    
    /// <summary>
    /// Only the agent constructor sets this, right after registering with Debugging.
    /// SetActiveComponent checks it before calling Debugging.Update, so an instance built with the
    /// parameterless constructor never sends updates.
    /// </summary>
    private bool m_DidRegisterDebug;

    /// <summary>
    /// Delegates for id 1. Init forwards come in two shapes, full signature and sender-only. Tick
    /// and reset forwards come in three: full, sender-only and parameterless or property-style. The
    /// setters null the other shapes whenever a non-null delegate is stored, so at most one of each
    /// group is non-null.
    /// </summary>
    private TickForward AIFConditionalFirstAction;
    
    private TickForwardShort AIFSConditionalFirstAction;
    
    private TickForward ATFConditionalFirstAction;
    
    private TickForwardShort ATFSConditionalFirstAction;
    
    private TickForwardProperty ATFPConditionalFirstAction;
    
    private ResetForward ARFConditionalFirstAction;
    
    private ResetForwardShort ARFSConditionalFirstAction;
    
    private ResetForwardProperty ARFPConditionalFirstAction;

    /// <summary>
    /// Same eight-slot layout for id 2, written by the same setters and read by the case 2 branches
    /// of TickAgent and ResetAgent.
    /// </summary>
    private TickForward AIFChangeColor;
    
    private TickForwardShort AIFSChangeColor;
    
    private TickForward ATFChangeColor;
    
    private TickForwardShort ATFSChangeColor;
    
    private TickForwardProperty ATFPChangeColor;
    
    private ResetForward ARFChangeColor;
    
    private ResetForwardShort ARFSChangeColor;
    
    private ResetForwardProperty ARFPChangeColor;

    /// <summary>
    /// Same eight-slot layout for id 3, read by the case 3 branches of TickAgent and ResetAgent.
    /// </summary>
    private TickForward AIFMove;
    
    private TickForwardShort AIFSMove;
    
    private TickForward ATFMove;
    
    private TickForwardShort ATFSMove;
    
    private TickForwardProperty ATFPMove;
    
    private ResetForward ARFMove;
    
    private ResetForwardShort ARFSMove;
    
    private ResetForwardProperty ARFPMove;

    /// <summary>
    /// Same layout for id 5, which Tick2 ticks as a decorator whose result gates action 1, not as a
    /// plain action.
    /// </summary>
    private TickForward DIFFirstActionCondition;
    
    private TickForwardShort DIFSFirstActionCondition;
    
    private TickForward DTFFirstActionCondition;
    
    private TickForwardShort DTFSFirstActionCondition;
    
    private TickForwardProperty DTFPFirstActionCondition;
    
    private ResetForward DRFFirstActionCondition;
    
    private ResetForwardShort DRFSFirstActionCondition;
    
    private ResetForwardProperty DRFPFirstActionCondition;
    
    /// <summary>
    /// Component object picked by SetActiveComponent from the asset data, or null when the id
    /// passed is -1.
    /// </summary>
    private Behave.Assets.Component m_ActiveAssetComponent;
    
    /// <summary>
    /// Only SetActiveComponent writes this, and only ever with null, so ActiveReferenceTree returns
    /// null for this tree.
    /// </summary>
    private Behave.Runtime.Tree m_ActiveReferenceTree;

    /// <summary>
    /// Registers with Debugging before Init runs and, by default, binds the agent's matching
    /// methods as forwards. Those bound methods are then used for ids 1, 2, 3 and 5 in place of the
    /// agent's generic Tick and Reset.
    /// </summary>
    internal BasicTrialTree(IAgent agent, bool reflectAgent) {
        Resources.Log("AngryAnt Behave version " + "1.3" + " loading " + "Tree1" + "...");
        Debugging.Register(this, agent);
        // Set right after registration, so every SetActiveComponent call from here on also calls
        // Debugging.Update.
        m_DidRegisterDebug = true;
        // Init runs before any reflection, so forwards found on the agent are stored after
        // whatever Init does.
        Init(agent);
        // With reflectAgent false every forward slot stays null until set by hand, and TickAgent
        // falls back to agent.Tick for every id.
        if (reflectAgent) {
            ReflectForwards(agent);
        }
    }
    
    /// <summary>
    /// Same as calling the two-argument constructor with reflectAgent true.
    /// </summary>
    internal BasicTrialTree(IAgent agent) : 
            this(agent, true) {
    }
    
    /// <summary>
    /// Component index last passed to SetActiveComponent, or -1 before the first tick. Tick0 sets
    /// 0, Tick1 sets 1, Tick2 sets 2, Tick3 sets 3 and Tick4 sets 4.
    /// </summary>
    private int activeComponent = -1;
    
    /// <summary>
    /// Holds the id that TickAgent or ResetAgent is currently handling and goes back to -1 when
    /// they return. There is no try/finally, so if a forward throws, the id stays set.
    /// </summary>
    private int activeID = -1;
    
    /// <summary>
    /// Reset puts this and the decorator field back to Unknown. The int setters on LastTickedAction
    /// and LastTickedDecorator cast whatever value they get into these enums without checking it.
    /// </summary>
    private BLBasicTrial.ActionType lastTickedAction = BLBasicTrial.ActionType.Unknown;
    
    private BLBasicTrial.DecoratorType lastTickedDecorator = BLBasicTrial.DecoratorType.Unknown;
    
    /// <summary>
    /// Per-leaf init flags passed to TickAgent: init1 for action 1, init2 for decorator 5, init3
    /// for action 2 and init4 for action 3. True means the next TickAgent call for that leaf is its
    /// first since the leaf was last reset or finished.
    /// </summary>
    private bool init1 = true;
    
    private bool init2 = true;
    
    private bool init3 = true;
    
    private bool init4 = true;

    /// <summary>
    /// Only logs. It does not register with Debugging, call Init or bind forwards, so
    /// m_DidRegisterDebug stays false and every forward stays null.
    /// </summary>
    internal BasicTrialTree() {
        Resources.Log("AngryAnt Behave version " + "1.3" + " loading " + "Tree1" + "...");
    }

    /// <summary>
    /// Casts the stored context enum to int for the base class. It reads Unknown after Reset.
    /// </summary>
    public override int ActiveContext {
        get {
            return ((int)(activeContext));
        }
    }
    
    /// <summary>
    /// Always returns zero.
    /// </summary>
    public override float Frequency {
        get {
            return 0f;
        }
    }
    
    /// <summary>
    /// Outside a TickAgent or ResetAgent call this is -1, unless a forward threw.
    /// </summary>
    public override int ActiveID {
        get {
            return activeID;
        }
    }
    
    /// <summary>
    /// Last id written through either setter below, whether action or decorator.
    /// </summary>
    public override int LastTicked {
        get {
            return lastTicked;
        }
    }

    /// <summary>
    /// The getter returns only the action enum, while the setter also copies the value into
    /// lastTicked. Tick1, Tick3 and Tick4 set it on the sender to 1, 2 and 3.
    /// </summary>
    public override int LastTickedAction {
        get {
            return ((int)(lastTickedAction));
        }
        set {
            // Example: setting 3 stores ActionType 3, and LastTicked then returns 3 until some
            // other setter runs.
            lastTickedAction = ((BLBasicTrial.ActionType)(value));
            lastTicked = ((int)(lastTickedAction));
        }
    }

    /// <summary>
    /// Tick2 sets this to 5 on the sender after ticking the decorator. Like the action setter, it
    /// also overwrites lastTicked.
    /// </summary>
    public override int LastTickedDecorator {
        get {
            return ((int)(lastTickedDecorator));
        }
        set {
            lastTickedDecorator = ((BLBasicTrial.DecoratorType)(value));
            lastTicked = ((int)(lastTickedDecorator));
        }
    }

    /// <summary>
    /// Time stamp of the latest Tick call, taken from Resources.Time.
    /// </summary>
    public override float LastTickTime {
        get {
            return lastTickTime;
        }
    }

    /// <summary>
    /// Fixed name. ToString returns the same text.
    /// </summary>
    public override string Name {
        get {
            return "TrialBehaviors.Tree1";
        }
    }
    
    public override string ToString() {
        return Name;
    }

    /// <summary>
    /// Index set by SetActiveComponent, or -1 before any tick.
    /// </summary>
    public override int ActiveComponent {
        get {
            return activeComponent;
        }
    }

    /// <summary>
    /// Init argument of the most recent TickAgent call.
    /// </summary>
    public override bool TickInit {
        get {
            return m_Init;
        }
    }

    /// <summary>
    /// When the object is collected, removes the registration that the agent constructor made with
    /// Debugging.
    /// </summary>
    ~BasicTrialTree() {
        Debugging.Unregister(this);
    }

    /// <summary>
    /// Always true.
    /// </summary>
    public override bool DebugAvailable {
        get {
            return true;
        }
    }

    /// <summary>
    /// Calls BLBasicTrial.TreeAssetData with 0, 0 and this on every read, so SetActiveComponent
    /// fetches the asset data again on each component change.
    /// </summary>
    public override object AssetData {
        get {
            return BLBasicTrial.TreeAssetData(0, 0, this);
        }
    }

    /// <summary>
    /// Component chosen by the latest SetActiveComponent call, or null.
    /// </summary>
    public override object ActiveAssetComponent {
        get {
            return m_ActiveAssetComponent;
        }
    }

    /// <summary>
    /// Returns null, because SetActiveComponent is the only writer and it only ever writes null.
    /// </summary>
    public override object ActiveReferenceTree {
        get {
            return m_ActiveReferenceTree;
        }
    }

    /// <summary>
    /// Records which component is being ticked and, for any id other than -1, looks that component
    /// up in the asset data. Every Tick method calls this first, so the reported component follows
    /// the leaf currently running. Debugging is told only when the agent constructor registered
    /// this tree.
    /// </summary>
    private void SetActiveComponent(int id) {
        activeComponent = id;
        if ((id == -1)) {
            m_ActiveAssetComponent = null;
        }
        else {
            // The asset data is cast to Behave.Assets.Tree and indexed by id. The ids used here
            // are 0 to 4, from Tick0 through Tick4, so the component list must have an entry at
            // each of them.
            m_ActiveAssetComponent = ((Behave.Assets.Tree)(AssetData)).Components[id];
        }
        // Cleared on every call, whatever the id.
        m_ActiveReferenceTree = null;
        if (m_DidRegisterDebug) {
            Debugging.Update(this);
        }
    }

    /// <summary>
    /// Entry point for one tick. It stamps the context and time, runs the root sequence once, and
    /// returns that sequence's result. When the result is final and this tree is its own sender, it
    /// also calls Reset. When another tree passes itself as sender, the clearing done in Reset does
    /// not happen here.
    /// </summary>
    public override BehaveResult Tick(IAgent agent, Tree sender, object data) {
        // When sender is this tree, this reads back the current field, so the context only changes
        // when another tree passes its own context in.
        activeContext = ((BLBasicTrial.ContextType)(sender.ActiveContext));
        lastTickTime = Resources.Time;
        BehaveResult result = Tick0(agent, sender, data);
        // Tick0 has already reset the sequence on Success and Failure. Reset here additionally
        // clears the last-ticked enums and the context. Example: the third successful tick in a
        // row returns Success, and these fields go back to Unknown.
        if (((result != BehaveResult.Running) 
                    && (sender == this))) {
            Reset(agent, sender, data);
        }
        return result;
    }

    /// <summary>
    /// Clears the debug state and resets the whole sequence through the given sender. Reset0 resets
    /// every branch, so the sender's ResetAgent runs for ids 5, 1, 2 and 3, in that order, even for
    /// leaves that never ticked.
    /// </summary>
    public override void Reset(IAgent agent, Tree sender, object data) {
        // These write the fields directly rather than through the setters, so lastTicked keeps its
        // last value.
        lastTickedAction = BLBasicTrial.ActionType.Unknown;
        lastTickedDecorator = BLBasicTrial.DecoratorType.Unknown;
        activeContext = BLBasicTrial.ContextType.Unknown;
        Reset0(agent, sender, data);
    }
    
    /// <summary>
    /// Runs one leaf for the given id. For ids 1, 2, 3 and 5 it first lets an init forward finish
    /// the leaf at once, then returns the result of the first tick forward it finds. For any other
    /// id, or when the id has no tick forward, it returns agent.Tick(sender, init). The string and
    /// float parameters reach only full-signature forwards; this tree's own Tick methods always
    /// pass an empty string and 0.
    /// </summary>
    public override BehaveResult TickAgent(IAgent agent, int id, bool init, Tree sender, string stringParameter, float floatParameter, object data) {
        // activeID and m_Init are set before any forward runs, so ActiveID and TickInit report
        // them while it runs.
        activeID = id;
        m_Init = init;
        BehaveResult temp;
        switch (id) {
            case 1:
                // Runs only on the first tick of a leaf. Success from the init forward ends the
                // leaf here and skips the tick forward. Any other result falls through to the tick
                // forward in the same call. Example: init is true and the init forward returns
                // Running, so the tick forward runs right away and its result is returned.
                if (init) {
                    if ((AIFConditionalFirstAction != null)) {
                        // The full-signature init forward wins. The sender-only one is consulted
                        // only when this slot is null.
                        if ((AIFConditionalFirstAction(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Success)) {
                            activeID = -1;
                            return BehaveResult.Success;
                        }
                    }
                    else {
                        // The && check stops before a null sender-only delegate would be called,
                        // so with no init forward at all the tick step runs directly.
                        if (((AIFSConditionalFirstAction != null) 
                                    && (AIFSConditionalFirstAction(sender) == BehaveResult.Success))) {
                            activeID = -1;
                            return BehaveResult.Success;
                        }
                    }
                }
                // Tick forwards are tried full, then sender-only, then property. The setters keep
                // at most one of them non-null, so this order only matters if the fields are
                // written some other way.
                if ((ATFConditionalFirstAction != null)) {
                    temp = ATFConditionalFirstAction(sender, stringParameter, floatParameter, agent, data);
                    // activeID is cleared before the forward's result is returned, whatever that
                    // result is.
                    activeID = -1;
                    return temp;
                }
                else {
                    if ((ATFSConditionalFirstAction != null)) {
                        temp = ATFSConditionalFirstAction(sender);
                        activeID = -1;
                        return temp;
                    }
                    else {
                        if ((ATFPConditionalFirstAction != null)) {
                            temp = ATFPConditionalFirstAction();
                            activeID = -1;
                            return temp;
                        }
                    }
                }
                // Reached when id 1 has no tick forward, including after a non-Success init
                // forward. The agent's own Tick then decides the result.
                break;
            // Same init-then-tick order for id 2.
            case 2:
                if (init) {
                    if ((AIFChangeColor != null)) {
                        if ((AIFChangeColor(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Success)) {
                            activeID = -1;
                            return BehaveResult.Success;
                        }
                    }
                    else {
                        if (((AIFSChangeColor != null) 
                                    && (AIFSChangeColor(sender) == BehaveResult.Success))) {
                            activeID = -1;
                            return BehaveResult.Success;
                        }
                    }
                }
                if ((ATFChangeColor != null)) {
                    temp = ATFChangeColor(sender, stringParameter, floatParameter, agent, data);
                    activeID = -1;
                    return temp;
                }
                else {
                    if ((ATFSChangeColor != null)) {
                        temp = ATFSChangeColor(sender);
                        activeID = -1;
                        return temp;
                    }
                    else {
                        if ((ATFPChangeColor != null)) {
                            temp = ATFPChangeColor();
                            activeID = -1;
                            return temp;
                        }
                    }
                }
                break;
            // Same init-then-tick order for id 3.
            case 3:
                if (init) {
                    if ((AIFMove != null)) {
                        if ((AIFMove(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Success)) {
                            activeID = -1;
                            return BehaveResult.Success;
                        }
                    }
                    else {
                        if (((AIFSMove != null) 
                                    && (AIFSMove(sender) == BehaveResult.Success))) {
                            activeID = -1;
                            return BehaveResult.Success;
                        }
                    }
                }
                if ((ATFMove != null)) {
                    temp = ATFMove(sender, stringParameter, floatParameter, agent, data);
                    activeID = -1;
                    return temp;
                }
                else {
                    if ((ATFSMove != null)) {
                        temp = ATFSMove(sender);
                        activeID = -1;
                        return temp;
                    }
                    else {
                        if ((ATFPMove != null)) {
                            temp = ATFPMove();
                            activeID = -1;
                            return temp;
                        }
                    }
                }
                break;
            // Same order for decorator id 5. Tick2 reads this result as a gate for action 1, not
            // as an action result.
            case 5:
                if (init) {
                    if ((DIFFirstActionCondition != null)) {
                        if ((DIFFirstActionCondition(sender, stringParameter, floatParameter, agent, data) == BehaveResult.Success)) {
                            activeID = -1;
                            return BehaveResult.Success;
                        }
                    }
                    else {
                        if (((DIFSFirstActionCondition != null) 
                                    && (DIFSFirstActionCondition(sender) == BehaveResult.Success))) {
                            activeID = -1;
                            return BehaveResult.Success;
                        }
                    }
                }
                if ((DTFFirstActionCondition != null)) {
                    temp = DTFFirstActionCondition(sender, stringParameter, floatParameter, agent, data);
                    activeID = -1;
                    return temp;
                }
                else {
                    if ((DTFSFirstActionCondition != null)) {
                        temp = DTFSFirstActionCondition(sender);
                        activeID = -1;
                        return temp;
                    }
                    else {
                        if ((DTFPFirstActionCondition != null)) {
                            temp = DTFPFirstActionCondition();
                            activeID = -1;
                            return temp;
                        }
                    }
                }
                break;
        }
        // Fallback for unmatched ids and for ids without a tick forward. init is passed on so the
        // agent can tell a first tick from a continuation.
        BehaveResult result = agent.Tick(sender, init);
        activeID = -1;
        return result;
    }
    
    /// <summary>
    /// Resets one leaf. The first reset forward found for the id runs, tried full, then
    /// sender-only, then property; otherwise agent.Reset(sender) runs. activeID is set for the
    /// duration, as in TickAgent.
    /// </summary>
    public override void ResetAgent(IAgent agent, int id, Tree sender, string stringParameter, float floatParameter, object data) {
        activeID = id;
        switch (id) {
            case 1:
                if ((ARFConditionalFirstAction != null)) {
                    ARFConditionalFirstAction(sender, stringParameter, floatParameter, agent, data);
                    activeID = -1;
                    return;
                }
                else {
                    if ((ARFSConditionalFirstAction != null)) {
                        ARFSConditionalFirstAction(sender);
                        activeID = -1;
                        return;
                    }
                    else {
                        if ((ARFPConditionalFirstAction != null)) {
                            // A property-style reset forward is a setter, so it needs a value; it
                            // is given Failure here.
                            ARFPConditionalFirstAction(BehaveResult.Failure);
                            activeID = -1;
                            return;
                        }
                    }
                }
                break;
            case 2:
                if ((ARFChangeColor != null)) {
                    ARFChangeColor(sender, stringParameter, floatParameter, agent, data);
                    activeID = -1;
                    return;
                }
                else {
                    if ((ARFSChangeColor != null)) {
                        ARFSChangeColor(sender);
                        activeID = -1;
                        return;
                    }
                    else {
                        if ((ARFPChangeColor != null)) {
                            ARFPChangeColor(BehaveResult.Failure);
                            activeID = -1;
                            return;
                        }
                    }
                }
                break;
            case 3:
                if ((ARFMove != null)) {
                    ARFMove(sender, stringParameter, floatParameter, agent, data);
                    activeID = -1;
                    return;
                }
                else {
                    if ((ARFSMove != null)) {
                        ARFSMove(sender);
                        activeID = -1;
                        return;
                    }
                    else {
                        if ((ARFPMove != null)) {
                            ARFPMove(BehaveResult.Failure);
                            activeID = -1;
                            return;
                        }
                    }
                }
                break;
            case 5:
                if ((DRFFirstActionCondition != null)) {
                    DRFFirstActionCondition(sender, stringParameter, floatParameter, agent, data);
                    activeID = -1;
                    return;
                }
                else {
                    if ((DRFSFirstActionCondition != null)) {
                        DRFSFirstActionCondition(sender);
                        activeID = -1;
                        return;
                    }
                    else {
                        if ((DRFPFirstActionCondition != null)) {
                            DRFPFirstActionCondition(BehaveResult.Failure);
                            activeID = -1;
                            return;
                        }
                    }
                }
                break;
        }
        // Also runs for any id other than 1, 2, 3 and 5, and for known ids with no reset forward.
        agent.Reset(sender);
        activeID = -1;
    }
    
    /// <summary>
    /// Stores a full-signature init forward for one id. A non-null value clears the sender-only
    /// init slot for that id. A null value clears only this slot and leaves the other as it was.
    /// Every call for a known id is logged, null or not.
    /// </summary>
    public override void SetInitForward(int id, TickForward init) {
        switch (id) {
            case 1:
                AIFConditionalFirstAction = init;
                if ((init != null)) {
                    AIFSConditionalFirstAction = null;
                }
                Resources.Log("Debug: Registered init forward for action \'ConditionalFirstAction\'.");
                break;
            case 2:
                AIFChangeColor = init;
                if ((init != null)) {
                    AIFSChangeColor = null;
                }
                Resources.Log("Debug: Registered init forward for action \'ChangeColor\'.");
                break;
            case 3:
                AIFMove = init;
                if ((init != null)) {
                    AIFSMove = null;
                }
                Resources.Log("Debug: Registered init forward for action \'Move\'.");
                break;
            case 5:
                DIFFirstActionCondition = init;
                if ((init != null)) {
                    DIFSFirstActionCondition = null;
                }
                Resources.Log("Debug: Registered init forward for decorator \'FirstActionCondition\'.");
                break;
            // Ids other than 1, 2, 3 and 5 have no slots, so nothing is stored. The error log
            // includes what BLBasicTrial reports about the id.
            default:
                Resources.LogError(("Unable to register init forward for ID " 
                                + (id + (" - IsAction: " 
                                + (BLBasicTrial.IsAction(id) + (", IsDecorator: " 
                                + (BLBasicTrial.IsDecorator(id) + ".")))))));
                break;
        }
    }
    
    /// <summary>
    /// Stores a full-signature tick forward. A non-null value clears the sender-only and property
    /// slots for the same id, so TickAgent cannot pick up an older delegate.
    /// </summary>
    public override void SetTickForward(int id, TickForward tick) {
        switch (id) {
            case 1:
                ATFConditionalFirstAction = tick;
                // The two separate null checks act as one: both competing slots are cleared only
                // when the new delegate is non-null.
                if ((tick != null)) {
                    ATFSConditionalFirstAction = null;
                }
                if ((tick != null)) {
                    ATFPConditionalFirstAction = null;
                }
                Resources.Log("Debug: Registered tick forward for action \'ConditionalFirstAction\'.");
                break;
            case 2:
                ATFChangeColor = tick;
                if ((tick != null)) {
                    ATFSChangeColor = null;
                }
                if ((tick != null)) {
                    ATFPChangeColor = null;
                }
                Resources.Log("Debug: Registered tick forward for action \'ChangeColor\'.");
                break;
            case 3:
                ATFMove = tick;
                if ((tick != null)) {
                    ATFSMove = null;
                }
                if ((tick != null)) {
                    ATFPMove = null;
                }
                Resources.Log("Debug: Registered tick forward for action \'Move\'.");
                break;
            case 5:
                DTFFirstActionCondition = tick;
                if ((tick != null)) {
                    DTFSFirstActionCondition = null;
                }
                if ((tick != null)) {
                    DTFPFirstActionCondition = null;
                }
                Resources.Log("Debug: Registered tick forward for decorator \'FirstActionCondition\'.");
                break;
            default:
                Resources.LogError(("Unable to register tick forward for ID " 
                                + (id + (" - IsAction: " 
                                + (BLBasicTrial.IsAction(id) + (", IsDecorator: " 
                                + (BLBasicTrial.IsDecorator(id) + ".")))))));
                break;
        }
    }
    
    /// <summary>
    /// Same pattern for full-signature reset forwards: a non-null value clears the sender-only and
    /// property reset slots for that id.
    /// </summary>
    public override void SetResetForward(int id, ResetForward reset) {
        switch (id) {
            case 1:
                ARFConditionalFirstAction = reset;
                if ((reset != null)) {
                    ARFSConditionalFirstAction = null;
                }
                if ((reset != null)) {
                    ARFPConditionalFirstAction = null;
                }
                Resources.Log("Debug: Registered reset forward for action \'ConditionalFirstAction\'.");
                break;
            case 2:
                ARFChangeColor = reset;
                if ((reset != null)) {
                    ARFSChangeColor = null;
                }
                if ((reset != null)) {
                    ARFPChangeColor = null;
                }
                Resources.Log("Debug: Registered reset forward for action \'ChangeColor\'.");
                break;
            case 3:
                ARFMove = reset;
                if ((reset != null)) {
                    ARFSMove = null;
                }
                if ((reset != null)) {
                    ARFPMove = null;
                }
                Resources.Log("Debug: Registered reset forward for action \'Move\'.");
                break;
            case 5:
                DRFFirstActionCondition = reset;
                if ((reset != null)) {
                    DRFSFirstActionCondition = null;
                }
                if ((reset != null)) {
                    DRFPFirstActionCondition = null;
                }
                Resources.Log("Debug: Registered reset forward for decorator \'FirstActionCondition\'.");
                break;
            default:
                Resources.LogError(("Unable to register reset forward for ID " 
                                + (id + (" - IsAction: " 
                                + (BLBasicTrial.IsAction(id) + (", IsDecorator: " 
                                + (BLBasicTrial.IsDecorator(id) + ".")))))));
                break;
        }
    }
    
    /// <summary>
    /// Sender-only init forward. A non-null value clears the full-signature init slot for the same
    /// id.
    /// </summary>
    public override void SetInitForward(int id, TickForwardShort init) {
        switch (id) {
            case 1:
                AIFSConditionalFirstAction = init;
                if ((init != null)) {
                    AIFConditionalFirstAction = null;
                }
                Resources.Log("Debug: Registered init forward for action \'ConditionalFirstAction\'.");
                break;
            case 2:
                AIFSChangeColor = init;
                if ((init != null)) {
                    AIFChangeColor = null;
                }
                Resources.Log("Debug: Registered init forward for action \'ChangeColor\'.");
                break;
            case 3:
                AIFSMove = init;
                if ((init != null)) {
                    AIFMove = null;
                }
                Resources.Log("Debug: Registered init forward for action \'Move\'.");
                break;
            case 5:
                DIFSFirstActionCondition = init;
                if ((init != null)) {
                    DIFFirstActionCondition = null;
                }
                Resources.Log("Debug: Registered init forward for decorator \'FirstActionCondition\'.");
                break;
            default:
                Resources.LogError(("Unable to register init forward for ID " 
                                + (id + (" - IsAction: " 
                                + (BLBasicTrial.IsAction(id) + (", IsDecorator: " 
                                + (BLBasicTrial.IsDecorator(id) + ".")))))));
                break;
        }
    }
    
    /// <summary>
    /// Sender-only tick forward. A non-null value clears the full and property tick slots for the
    /// same id.
    /// </summary>
    public override void SetTickForward(int id, TickForwardShort tick) {
        switch (id) {
            case 1:
                ATFSConditionalFirstAction = tick;
                if ((tick != null)) {
                    ATFConditionalFirstAction = null;
                }
                if ((tick != null)) {
                    ATFPConditionalFirstAction = null;
                }
                Resources.Log("Debug: Registered tick forward for action \'ConditionalFirstAction\'.");
                break;
            case 2:
                ATFSChangeColor = tick;
                if ((tick != null)) {
                    ATFChangeColor = null;
                }
                if ((tick != null)) {
                    ATFPChangeColor = null;
                }
                Resources.Log("Debug: Registered tick forward for action \'ChangeColor\'.");
                break;
            case 3:
                ATFSMove = tick;
                if ((tick != null)) {
                    ATFMove = null;
                }
                if ((tick != null)) {
                    ATFPMove = null;
                }
                Resources.Log("Debug: Registered tick forward for action \'Move\'.");
                break;
            case 5:
                DTFSFirstActionCondition = tick;
                if ((tick != null)) {
                    DTFFirstActionCondition = null;
                }
                if ((tick != null)) {
                    DTFPFirstActionCondition = null;
                }
                Resources.Log("Debug: Registered tick forward for decorator \'FirstActionCondition\'.");
                break;
            default:
                Resources.LogError(("Unable to register tick forward for ID " 
                                + (id + (" - IsAction: " 
                                + (BLBasicTrial.IsAction(id) + (", IsDecorator: " 
                                + (BLBasicTrial.IsDecorator(id) + ".")))))));
                break;
        }
    }
    
    /// <summary>
    /// Sender-only reset forward. A non-null value clears the full and property reset slots for the
    /// same id.
    /// </summary>
    public override void SetResetForward(int id, ResetForwardShort reset) {
        switch (id) {
            case 1:
                ARFSConditionalFirstAction = reset;
                if ((reset != null)) {
                    ARFConditionalFirstAction = null;
                }
                if ((reset != null)) {
                    ARFPConditionalFirstAction = null;
                }
                Resources.Log("Debug: Registered reset forward for action \'ConditionalFirstAction\'.");
                break;
            case 2:
                ARFSChangeColor = reset;
                if ((reset != null)) {
                    ARFChangeColor = null;
                }
                if ((reset != null)) {
                    ARFPChangeColor = null;
                }
                Resources.Log("Debug: Registered reset forward for action \'ChangeColor\'.");
                break;
            case 3:
                ARFSMove = reset;
                if ((reset != null)) {
                    ARFMove = null;
                }
                if ((reset != null)) {
                    ARFPMove = null;
                }
                Resources.Log("Debug: Registered reset forward for action \'Move\'.");
                break;
            case 5:
                DRFSFirstActionCondition = reset;
                if ((reset != null)) {
                    DRFFirstActionCondition = null;
                }
                if ((reset != null)) {
                    DRFPFirstActionCondition = null;
                }
                Resources.Log("Debug: Registered reset forward for decorator \'FirstActionCondition\'.");
                break;
            default:
                Resources.LogError(("Unable to register reset forward for ID " 
                                + (id + (" - IsAction: " 
                                + (BLBasicTrial.IsAction(id) + (", IsDecorator: " 
                                + (BLBasicTrial.IsDecorator(id) + ".")))))));
                break;
        }
    }
    
    /// <summary>
    /// Parameterless tick forward, the shape ReflectForwards builds from a property getter. A
    /// non-null value clears the full and sender-only tick slots.
    /// </summary>
    public override void SetTickForward(int id, TickForwardProperty tick) {
        switch (id) {
            case 1:
                ATFPConditionalFirstAction = tick;
                if ((tick != null)) {
                    ATFConditionalFirstAction = null;
                }
                if ((tick != null)) {
                    ATFSConditionalFirstAction = null;
                }
                Resources.Log("Debug: Registered tick forward for action \'ConditionalFirstAction\'.");
                break;
            case 2:
                ATFPChangeColor = tick;
                if ((tick != null)) {
                    ATFChangeColor = null;
                }
                if ((tick != null)) {
                    ATFSChangeColor = null;
                }
                Resources.Log("Debug: Registered tick forward for action \'ChangeColor\'.");
                break;
            case 3:
                ATFPMove = tick;
                if ((tick != null)) {
                    ATFMove = null;
                }
                if ((tick != null)) {
                    ATFSMove = null;
                }
                Resources.Log("Debug: Registered tick forward for action \'Move\'.");
                break;
            case 5:
                DTFPFirstActionCondition = tick;
                if ((tick != null)) {
                    DTFFirstActionCondition = null;
                }
                if ((tick != null)) {
                    DTFSFirstActionCondition = null;
                }
                Resources.Log("Debug: Registered tick forward for decorator \'FirstActionCondition\'.");
                break;
            default:
                Resources.LogError(("Unable to register tick forward for ID " 
                                + (id + (" - IsAction: " 
                                + (BLBasicTrial.IsAction(id) + (", IsDecorator: " 
                                + (BLBasicTrial.IsDecorator(id) + ".")))))));
                break;
        }
    }
    
    /// <summary>
    /// Reset forward that takes a BehaveResult, the shape ReflectForwards builds from a property
    /// setter. A non-null value clears the other two reset slots.
    /// </summary>
    public override void SetResetForward(int id, ResetForwardProperty reset) {
        switch (id) {
            case 1:
                ARFPConditionalFirstAction = reset;
                if ((reset != null)) {
                    ARFConditionalFirstAction = null;
                }
                if ((reset != null)) {
                    ARFSConditionalFirstAction = null;
                }
                Resources.Log("Debug: Registered reset forward for action \'ConditionalFirstAction\'.");
                break;
            case 2:
                ARFPChangeColor = reset;
                if ((reset != null)) {
                    ARFChangeColor = null;
                }
                if ((reset != null)) {
                    ARFSChangeColor = null;
                }
                Resources.Log("Debug: Registered reset forward for action \'ChangeColor\'.");
                break;
            case 3:
                ARFPMove = reset;
                if ((reset != null)) {
                    ARFMove = null;
                }
                if ((reset != null)) {
                    ARFSMove = null;
                }
                Resources.Log("Debug: Registered reset forward for action \'Move\'.");
                break;
            case 5:
                DRFPFirstActionCondition = reset;
                if ((reset != null)) {
                    DRFFirstActionCondition = null;
                }
                if ((reset != null)) {
                    DRFSFirstActionCondition = null;
                }
                Resources.Log("Debug: Registered reset forward for decorator \'FirstActionCondition\'.");
                break;
            default:
                Resources.LogError(("Unable to register reset forward for ID " 
                                + (id + (" - IsAction: " 
                                + (BLBasicTrial.IsAction(id) + (", IsDecorator: " 
                                + (BLBasicTrial.IsDecorator(id) + ".")))))));
                break;
        }
    }
    
    /// <summary>
    /// Binds forwards for ids 1, 2, 3 and 5 from the target's public instance members, in one block
    /// per id. For each name it looks for Init, Tick and Reset methods with the full signature,
    /// then with a single Tree parameter. A BehaveResult property can then supply a getter as the
    /// tick and a setter as the reset. Each member found becomes a delegate bound to target and is
    /// stored through the matching setter.
    /// </summary>
    public override void ReflectForwards(object target) {
        // A null target leaves every forward slot as it was.
        if ((target != null)) {
            System.Type targetType = target.GetType();
            // These locals hide the bool fields of the same names. Inside this method init1 is the
            // init method and init2 the tick method, not the tree's init flags.
            System.Reflection.MethodInfo init1;
            System.Reflection.MethodInfo init2;
            System.Reflection.MethodInfo reset;
            System.Reflection.PropertyInfo method;
            // Record which shape each lookup found, so the matching delegate type is built below.
            bool method_isShort1 = false;
            bool method_isShort2 = false;
            bool method_isShort3 = false;
            bool method_isProperty1 = false;
            bool method_isProperty2 = false;
            // Tries the full signature first: Tree, string, float, IAgent, object.
            init1 = targetType.GetMethod("InitConditionalFirstActionAction", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                        typeof(Behave.Runtime.Tree),
                        typeof(string),
                        typeof(float),
                        typeof(Behave.Runtime.IAgent),
                        typeof(object)}, null);
            // A method with the right parameters but another return type is treated as absent.
            if (((init1 == null) 
                        || (init1.ReturnType != typeof(BehaveResult)))) {
                init1 = null;
            }
            init2 = targetType.GetMethod("TickConditionalFirstActionAction", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                        typeof(Behave.Runtime.Tree),
                        typeof(string),
                        typeof(float),
                        typeof(Behave.Runtime.IAgent),
                        typeof(object)}, null);
            if (((init2 == null) 
                        || (init2.ReturnType != typeof(BehaveResult)))) {
                init2 = null;
            }
            reset = targetType.GetMethod("ResetConditionalFirstActionAction", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                        typeof(Behave.Runtime.Tree),
                        typeof(string),
                        typeof(float),
                        typeof(Behave.Runtime.IAgent),
                        typeof(object)}, null);
            // Reset methods must return void to be accepted.
            if (((reset == null) 
                        || (reset.ReturnType != typeof(void)))) {
                reset = null;
            }
            // The sender-only shape is tried only when the full one was not found, so the full
            // shape wins if both exist.
            if ((init1 == null)) {
                init1 = targetType.GetMethod("InitConditionalFirstActionAction", (System.Reflection.BindingFlags.InvokeMethod 
                                | (System.Reflection.BindingFlags.Public 
                                | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                            typeof(Behave.Runtime.Tree)}, null);
                if (((init1 == null) 
                            || (init1.ReturnType != typeof(BehaveResult)))) {
                    init1 = null;
                }
                // Example: only InitConditionalFirstActionAction(Tree) exists, so this is true and
                // a TickForwardShort is built below.
                method_isShort1 = (init1 != null);
            }
            if ((init2 == null)) {
                init2 = targetType.GetMethod("TickConditionalFirstActionAction", (System.Reflection.BindingFlags.InvokeMethod 
                                | (System.Reflection.BindingFlags.Public 
                                | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                            typeof(Behave.Runtime.Tree)}, null);
                if (((init2 == null) 
                            || (init2.ReturnType != typeof(BehaveResult)))) {
                    init2 = null;
                }
                method_isShort2 = (init2 != null);
            }
            if ((reset == null)) {
                reset = targetType.GetMethod("ResetConditionalFirstActionAction", (System.Reflection.BindingFlags.InvokeMethod 
                                | (System.Reflection.BindingFlags.Public 
                                | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                            typeof(Behave.Runtime.Tree)}, null);
                if (((reset == null) 
                            || (reset.ReturnType != typeof(void)))) {
                    reset = null;
                }
                method_isShort3 = (reset != null);
            }
            // The property must be public, non-static, typed BehaveResult and have no index
            // parameters. It only fills the tick and reset roles that no method filled.
            method = targetType.GetProperty("ConditionalFirstActionAction", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, typeof(BehaveResult), new System.Type[0], null);
            if ((method != null)) {
                if ((init2 == null)) {
                    // The getter becomes a parameterless tick forward, which TickAgent calls as
                    // its last choice.
                    init2 = method.GetGetMethod();
                    method_isProperty1 = true;
                }
                if ((reset == null)) {
                    // If the property has no public setter this is null, and no reset forward is
                    // stored even though the flag is set.
                    reset = method.GetSetMethod();
                    method_isProperty2 = true;
                }
            }
            // Each delegate is bound to target, and the setter replaces any other shape already
            // registered for id 1.
            if ((init1 != null)) {
                if (method_isShort1) {
                    SetInitForward(1, ((TickForwardShort)(System.Delegate.CreateDelegate(typeof(TickForwardShort), target, init1))));
                }
                else {
                    SetInitForward(1, ((TickForward)(System.Delegate.CreateDelegate(typeof(TickForward), target, init1))));
                }
            }
            if ((init2 != null)) {
                // The property flag is checked first. It can only be true when no tick method was
                // found, so a method always beats the property.
                if (method_isProperty1) {
                    SetTickForward(1, ((TickForwardProperty)(System.Delegate.CreateDelegate(typeof(TickForwardProperty), target, init2))));
                }
                else {
                    if (method_isShort2) {
                        SetTickForward(1, ((TickForwardShort)(System.Delegate.CreateDelegate(typeof(TickForwardShort), target, init2))));
                    }
                    else {
                        SetTickForward(1, ((TickForward)(System.Delegate.CreateDelegate(typeof(TickForward), target, init2))));
                    }
                }
            }
            // The reset is chosen the same way: property setter, then sender-only method, then
            // full method.
            if ((reset != null)) {
                if (method_isProperty2) {
                    SetResetForward(1, ((ResetForwardProperty)(System.Delegate.CreateDelegate(typeof(ResetForwardProperty), target, reset))));
                }
                else {
                    if (method_isShort3) {
                        SetResetForward(1, ((ResetForwardShort)(System.Delegate.CreateDelegate(typeof(ResetForwardShort), target, reset))));
                    }
                    else {
                        SetResetForward(1, ((ResetForward)(System.Delegate.CreateDelegate(typeof(ResetForward), target, reset))));
                    }
                }
            }
            // Flags are cleared between ids, so shapes found for one id do not carry over to the
            // next.
            method_isShort1 = false;
            method_isShort2 = false;
            method_isShort3 = false;
            method_isProperty1 = false;
            method_isProperty2 = false;
            // Same search for ChangeColor, stored under id 2.
            init1 = targetType.GetMethod("InitChangeColorAction", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                        typeof(Behave.Runtime.Tree),
                        typeof(string),
                        typeof(float),
                        typeof(Behave.Runtime.IAgent),
                        typeof(object)}, null);
            if (((init1 == null) 
                        || (init1.ReturnType != typeof(BehaveResult)))) {
                init1 = null;
            }
            init2 = targetType.GetMethod("TickChangeColorAction", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                        typeof(Behave.Runtime.Tree),
                        typeof(string),
                        typeof(float),
                        typeof(Behave.Runtime.IAgent),
                        typeof(object)}, null);
            if (((init2 == null) 
                        || (init2.ReturnType != typeof(BehaveResult)))) {
                init2 = null;
            }
            reset = targetType.GetMethod("ResetChangeColorAction", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                        typeof(Behave.Runtime.Tree),
                        typeof(string),
                        typeof(float),
                        typeof(Behave.Runtime.IAgent),
                        typeof(object)}, null);
            if (((reset == null) 
                        || (reset.ReturnType != typeof(void)))) {
                reset = null;
            }
            if ((init1 == null)) {
                init1 = targetType.GetMethod("InitChangeColorAction", (System.Reflection.BindingFlags.InvokeMethod 
                                | (System.Reflection.BindingFlags.Public 
                                | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                            typeof(Behave.Runtime.Tree)}, null);
                if (((init1 == null) 
                            || (init1.ReturnType != typeof(BehaveResult)))) {
                    init1 = null;
                }
                method_isShort1 = (init1 != null);
            }
            if ((init2 == null)) {
                init2 = targetType.GetMethod("TickChangeColorAction", (System.Reflection.BindingFlags.InvokeMethod 
                                | (System.Reflection.BindingFlags.Public 
                                | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                            typeof(Behave.Runtime.Tree)}, null);
                if (((init2 == null) 
                            || (init2.ReturnType != typeof(BehaveResult)))) {
                    init2 = null;
                }
                method_isShort2 = (init2 != null);
            }
            if ((reset == null)) {
                reset = targetType.GetMethod("ResetChangeColorAction", (System.Reflection.BindingFlags.InvokeMethod 
                                | (System.Reflection.BindingFlags.Public 
                                | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                            typeof(Behave.Runtime.Tree)}, null);
                if (((reset == null) 
                            || (reset.ReturnType != typeof(void)))) {
                    reset = null;
                }
                method_isShort3 = (reset != null);
            }
            // The property for id 2 is ChangeColorAction, the method names without the Init, Tick
            // or Reset prefix.
            method = targetType.GetProperty("ChangeColorAction", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, typeof(BehaveResult), new System.Type[0], null);
            if ((method != null)) {
                if ((init2 == null)) {
                    init2 = method.GetGetMethod();
                    method_isProperty1 = true;
                }
                if ((reset == null)) {
                    reset = method.GetSetMethod();
                    method_isProperty2 = true;
                }
            }
            if ((init1 != null)) {
                if (method_isShort1) {
                    SetInitForward(2, ((TickForwardShort)(System.Delegate.CreateDelegate(typeof(TickForwardShort), target, init1))));
                }
                else {
                    SetInitForward(2, ((TickForward)(System.Delegate.CreateDelegate(typeof(TickForward), target, init1))));
                }
            }
            if ((init2 != null)) {
                if (method_isProperty1) {
                    SetTickForward(2, ((TickForwardProperty)(System.Delegate.CreateDelegate(typeof(TickForwardProperty), target, init2))));
                }
                else {
                    if (method_isShort2) {
                        SetTickForward(2, ((TickForwardShort)(System.Delegate.CreateDelegate(typeof(TickForwardShort), target, init2))));
                    }
                    else {
                        SetTickForward(2, ((TickForward)(System.Delegate.CreateDelegate(typeof(TickForward), target, init2))));
                    }
                }
            }
            if ((reset != null)) {
                if (method_isProperty2) {
                    SetResetForward(2, ((ResetForwardProperty)(System.Delegate.CreateDelegate(typeof(ResetForwardProperty), target, reset))));
                }
                else {
                    if (method_isShort3) {
                        SetResetForward(2, ((ResetForwardShort)(System.Delegate.CreateDelegate(typeof(ResetForwardShort), target, reset))));
                    }
                    else {
                        SetResetForward(2, ((ResetForward)(System.Delegate.CreateDelegate(typeof(ResetForward), target, reset))));
                    }
                }
            }
            // Cleared again before the id 3 search.
            method_isShort1 = false;
            method_isShort2 = false;
            method_isShort3 = false;
            method_isProperty1 = false;
            method_isProperty2 = false;
            // Same search for Move, stored under id 3.
            init1 = targetType.GetMethod("InitMoveAction", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                        typeof(Behave.Runtime.Tree),
                        typeof(string),
                        typeof(float),
                        typeof(Behave.Runtime.IAgent),
                        typeof(object)}, null);
            if (((init1 == null) 
                        || (init1.ReturnType != typeof(BehaveResult)))) {
                init1 = null;
            }
            init2 = targetType.GetMethod("TickMoveAction", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                        typeof(Behave.Runtime.Tree),
                        typeof(string),
                        typeof(float),
                        typeof(Behave.Runtime.IAgent),
                        typeof(object)}, null);
            if (((init2 == null) 
                        || (init2.ReturnType != typeof(BehaveResult)))) {
                init2 = null;
            }
            reset = targetType.GetMethod("ResetMoveAction", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                        typeof(Behave.Runtime.Tree),
                        typeof(string),
                        typeof(float),
                        typeof(Behave.Runtime.IAgent),
                        typeof(object)}, null);
            if (((reset == null) 
                        || (reset.ReturnType != typeof(void)))) {
                reset = null;
            }
            if ((init1 == null)) {
                init1 = targetType.GetMethod("InitMoveAction", (System.Reflection.BindingFlags.InvokeMethod 
                                | (System.Reflection.BindingFlags.Public 
                                | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                            typeof(Behave.Runtime.Tree)}, null);
                if (((init1 == null) 
                            || (init1.ReturnType != typeof(BehaveResult)))) {
                    init1 = null;
                }
                method_isShort1 = (init1 != null);
            }
            if ((init2 == null)) {
                init2 = targetType.GetMethod("TickMoveAction", (System.Reflection.BindingFlags.InvokeMethod 
                                | (System.Reflection.BindingFlags.Public 
                                | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                            typeof(Behave.Runtime.Tree)}, null);
                if (((init2 == null) 
                            || (init2.ReturnType != typeof(BehaveResult)))) {
                    init2 = null;
                }
                method_isShort2 = (init2 != null);
            }
            if ((reset == null)) {
                reset = targetType.GetMethod("ResetMoveAction", (System.Reflection.BindingFlags.InvokeMethod 
                                | (System.Reflection.BindingFlags.Public 
                                | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                            typeof(Behave.Runtime.Tree)}, null);
                if (((reset == null) 
                            || (reset.ReturnType != typeof(void)))) {
                    reset = null;
                }
                method_isShort3 = (reset != null);
            }
            method = targetType.GetProperty("MoveAction", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, typeof(BehaveResult), new System.Type[0], null);
            if ((method != null)) {
                if ((init2 == null)) {
                    init2 = method.GetGetMethod();
                    method_isProperty1 = true;
                }
                if ((reset == null)) {
                    reset = method.GetSetMethod();
                    method_isProperty2 = true;
                }
            }
            if ((init1 != null)) {
                if (method_isShort1) {
                    SetInitForward(3, ((TickForwardShort)(System.Delegate.CreateDelegate(typeof(TickForwardShort), target, init1))));
                }
                else {
                    SetInitForward(3, ((TickForward)(System.Delegate.CreateDelegate(typeof(TickForward), target, init1))));
                }
            }
            if ((init2 != null)) {
                if (method_isProperty1) {
                    SetTickForward(3, ((TickForwardProperty)(System.Delegate.CreateDelegate(typeof(TickForwardProperty), target, init2))));
                }
                else {
                    if (method_isShort2) {
                        SetTickForward(3, ((TickForwardShort)(System.Delegate.CreateDelegate(typeof(TickForwardShort), target, init2))));
                    }
                    else {
                        SetTickForward(3, ((TickForward)(System.Delegate.CreateDelegate(typeof(TickForward), target, init2))));
                    }
                }
            }
            if ((reset != null)) {
                if (method_isProperty2) {
                    SetResetForward(3, ((ResetForwardProperty)(System.Delegate.CreateDelegate(typeof(ResetForwardProperty), target, reset))));
                }
                else {
                    if (method_isShort3) {
                        SetResetForward(3, ((ResetForwardShort)(System.Delegate.CreateDelegate(typeof(ResetForwardShort), target, reset))));
                    }
                    else {
                        SetResetForward(3, ((ResetForward)(System.Delegate.CreateDelegate(typeof(ResetForward), target, reset))));
                    }
                }
            }
            // Cleared again before the decorator search.
            method_isShort1 = false;
            method_isShort2 = false;
            method_isShort3 = false;
            method_isProperty1 = false;
            method_isProperty2 = false;
            // The decorator members use the Decorator suffix instead of Action and are stored
            // under id 5.
            init1 = targetType.GetMethod("InitFirstActionConditionDecorator", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                        typeof(Behave.Runtime.Tree),
                        typeof(string),
                        typeof(float),
                        typeof(Behave.Runtime.IAgent),
                        typeof(object)}, null);
            if (((init1 == null) 
                        || (init1.ReturnType != typeof(BehaveResult)))) {
                init1 = null;
            }
            init2 = targetType.GetMethod("TickFirstActionConditionDecorator", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                        typeof(Behave.Runtime.Tree),
                        typeof(string),
                        typeof(float),
                        typeof(Behave.Runtime.IAgent),
                        typeof(object)}, null);
            if (((init2 == null) 
                        || (init2.ReturnType != typeof(BehaveResult)))) {
                init2 = null;
            }
            reset = targetType.GetMethod("ResetFirstActionConditionDecorator", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                        typeof(Behave.Runtime.Tree),
                        typeof(string),
                        typeof(float),
                        typeof(Behave.Runtime.IAgent),
                        typeof(object)}, null);
            if (((reset == null) 
                        || (reset.ReturnType != typeof(void)))) {
                reset = null;
            }
            if ((init1 == null)) {
                init1 = targetType.GetMethod("InitFirstActionConditionDecorator", (System.Reflection.BindingFlags.InvokeMethod 
                                | (System.Reflection.BindingFlags.Public 
                                | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                            typeof(Behave.Runtime.Tree)}, null);
                if (((init1 == null) 
                            || (init1.ReturnType != typeof(BehaveResult)))) {
                    init1 = null;
                }
                method_isShort1 = (init1 != null);
            }
            if ((init2 == null)) {
                init2 = targetType.GetMethod("TickFirstActionConditionDecorator", (System.Reflection.BindingFlags.InvokeMethod 
                                | (System.Reflection.BindingFlags.Public 
                                | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                            typeof(Behave.Runtime.Tree)}, null);
                if (((init2 == null) 
                            || (init2.ReturnType != typeof(BehaveResult)))) {
                    init2 = null;
                }
                method_isShort2 = (init2 != null);
            }
            if ((reset == null)) {
                reset = targetType.GetMethod("ResetFirstActionConditionDecorator", (System.Reflection.BindingFlags.InvokeMethod 
                                | (System.Reflection.BindingFlags.Public 
                                | System.Reflection.BindingFlags.Instance)), null, new System.Type[] {
                            typeof(Behave.Runtime.Tree)}, null);
                if (((reset == null) 
                            || (reset.ReturnType != typeof(void)))) {
                    reset = null;
                }
                method_isShort3 = (reset != null);
            }
            // The decorator property is FirstActionConditionDecorator, typed BehaveResult like the
            // action properties.
            method = targetType.GetProperty("FirstActionConditionDecorator", (System.Reflection.BindingFlags.InvokeMethod 
                            | (System.Reflection.BindingFlags.Public 
                            | System.Reflection.BindingFlags.Instance)), null, typeof(BehaveResult), new System.Type[0], null);
            if ((method != null)) {
                if ((init2 == null)) {
                    init2 = method.GetGetMethod();
                    method_isProperty1 = true;
                }
                if ((reset == null)) {
                    reset = method.GetSetMethod();
                    method_isProperty2 = true;
                }
            }
            if ((init1 != null)) {
                if (method_isShort1) {
                    SetInitForward(5, ((TickForwardShort)(System.Delegate.CreateDelegate(typeof(TickForwardShort), target, init1))));
                }
                else {
                    SetInitForward(5, ((TickForward)(System.Delegate.CreateDelegate(typeof(TickForward), target, init1))));
                }
            }
            if ((init2 != null)) {
                if (method_isProperty1) {
                    SetTickForward(5, ((TickForwardProperty)(System.Delegate.CreateDelegate(typeof(TickForwardProperty), target, init2))));
                }
                else {
                    if (method_isShort2) {
                        SetTickForward(5, ((TickForwardShort)(System.Delegate.CreateDelegate(typeof(TickForwardShort), target, init2))));
                    }
                    else {
                        SetTickForward(5, ((TickForward)(System.Delegate.CreateDelegate(typeof(TickForward), target, init2))));
                    }
                }
            }
            if ((reset != null)) {
                if (method_isProperty2) {
                    SetResetForward(5, ((ResetForwardProperty)(System.Delegate.CreateDelegate(typeof(ResetForwardProperty), target, reset))));
                }
                else {
                    if (method_isShort3) {
                        SetResetForward(5, ((ResetForwardShort)(System.Delegate.CreateDelegate(typeof(ResetForwardShort), target, reset))));
                    }
                    else {
                        SetResetForward(5, ((ResetForward)(System.Delegate.CreateDelegate(typeof(ResetForward), target, reset))));
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Nulls all 32 forward slots. Every later TickAgent and ResetAgent call then falls back to
    /// agent.Tick and agent.Reset until forwards are set again, for example by ReflectForwards.
    /// </summary>
    public override void ResetForwards() {
        AIFConditionalFirstAction = null;
        AIFSConditionalFirstAction = null;
        ATFConditionalFirstAction = null;
        ATFSConditionalFirstAction = null;
        ATFPConditionalFirstAction = null;
        ARFConditionalFirstAction = null;
        ARFSConditionalFirstAction = null;
        ARFPConditionalFirstAction = null;
        AIFChangeColor = null;
        AIFSChangeColor = null;
        ATFChangeColor = null;
        ATFSChangeColor = null;
        ATFPChangeColor = null;
        ARFChangeColor = null;
        ARFSChangeColor = null;
        ARFPChangeColor = null;
        AIFMove = null;
        AIFSMove = null;
        ATFMove = null;
        ATFSMove = null;
        ATFPMove = null;
        ARFMove = null;
        ARFSMove = null;
        ARFPMove = null;
        DIFFirstActionCondition = null;
        DIFSFirstActionCondition = null;
        DTFFirstActionCondition = null;
        DTFSFirstActionCondition = null;
        DTFPFirstActionCondition = null;
        DRFFirstActionCondition = null;
        DRFSFirstActionCondition = null;
        DRFPFirstActionCondition = null;
    }

    /// <summary>
    /// Position in the root sequence: 0 runs Tick2, 1 runs Tick3 and 2 runs Tick4. Reset0 sets it
    /// back to 0.
    /// </summary>
    private int idx0;
    
    /// <summary>
    /// Root sequence. It ticks only the child at idx0. A Success moves idx0 on and reports Running,
    /// so the sequence needs at least one Tick call per child and returns Success only when the
    /// third child succeeds. Any child Failure resets all children and fails the sequence.
    /// </summary>
    private BehaveResult Tick0(IAgent agent, Tree sender, object data) {
        // Marks component 0 active; the child ticked below then overwrites it with its own index.
        SetActiveComponent(0);
        BehaveResult behaveResult = BehaveResult.Failure;
        switch (idx0) {
            case 0:
                behaveResult = Tick2(agent, sender, data);
                break;
            case 1:
                behaveResult = Tick3(agent, sender, data);
                break;
            case 2:
                behaveResult = Tick4(agent, sender, data);
                break;
            // An idx0 outside 0 to 2 is treated as finished: everything is reset and Success is
            // returned without ticking a child.
            default:
                Reset0(agent, sender, data);
                return BehaveResult.Success;
        }
        switch (behaveResult) {
            case BehaveResult.Success:
                // Example: idx0 is 2 and Tick4 succeeds, so idx0 becomes 3, the sequence resets to
                // 0 and Success is returned. At idx0 0 or 1, the same Success yields Running.
                idx0++;
                if ((idx0 >= 3)) {
                    Reset0(agent, sender, data);
                    return BehaveResult.Success;
                }
                return BehaveResult.Running;
            // Reset0 resets all three branches, including ones that already succeeded, so the next
            // Tick starts again at Tick2.
            case BehaveResult.Failure:
                Reset0(agent, sender, data);
                return BehaveResult.Failure;
        }
        // The child is still running, so idx0 stays and the same child is ticked next time.
        return BehaveResult.Running;
    }
    
    /// <summary>
    /// Resets the position and every branch. Each branch calls the sender's ResetAgent for its own
    /// leaves.
    /// </summary>
    private void Reset0(IAgent agent, Tree sender, object data) {
        idx0 = 0;
        Reset2(agent, sender, data);
        Reset3(agent, sender, data);
        Reset4(agent, sender, data);
    }
    
    /// <summary>
    /// Leaf for action 1, run only from Tick2. The init flag goes false while the action runs, so
    /// only its first tick passes init true. A final result resets the leaf, which sets the flag
    /// back to true.
    /// </summary>
    private BehaveResult Tick1(IAgent agent, Tree sender, object data) {
        SetActiveComponent(1);
        // Goes through the sender, so when another tree ticks this one, that tree's TickAgent and
        // forwards handle id 1.
        BehaveResult behaveResult = sender.TickAgent(agent, 1, init1, sender, "", 0f, data);
        // Written after the call, so while the action runs LastTicked still shows the previous
        // leaf.
        sender.LastTickedAction = 1;
        init1 = (behaveResult != BehaveResult.Running);
        // Failure and Success both reset the leaf before returning, so its reset forward runs as
        // soon as it finishes.
        if ((behaveResult == BehaveResult.Failure)) {
            Reset1(agent, sender, data);
            return BehaveResult.Failure;
        }
        if ((behaveResult == BehaveResult.Success)) {
            Reset1(agent, sender, data);
            return BehaveResult.Success;
        }
        return BehaveResult.Running;
    }
    
    /// <summary>
    /// Sets init back to true and asks the sender to reset action 1.
    /// </summary>
    private void Reset1(IAgent agent, Tree sender, object data) {
        init1 = true;
        sender.ResetAgent(agent, 1, sender, "", 0f, data);
    }
    
    /// <summary>
    /// Decorator 5 guarding action 1. The decorator is ticked first on every call, and its result
    /// picks the path. Failure lets action 1 run and passes its final result up. Success ends the
    /// branch with Failure without ticking the action. Running also runs the action but reports
    /// Running even when it finishes, restarting the action and the decorator's init on the next
    /// tick.
    /// </summary>
    private BehaveResult Tick2(IAgent agent, Tree sender, object data) {
        SetActiveComponent(2);
        // init2 is true on the first tick after a reset and after any tick in which action 1
        // finished.
        BehaveResult behaveResult = sender.TickAgent(agent, 5, init2, sender, "", 0f, data);
        // Written after the decorator call, and overwritten by Tick1's LastTickedAction when the
        // action runs below.
        sender.LastTickedDecorator = 5;
        switch (behaveResult) {
            // Example: the decorator returns Failure and action 1 returns Success, so Reset2 runs
            // and this branch returns Success, letting Tick0 advance.
            case BehaveResult.Failure:
                switch (Tick1(agent, sender, data)) {
                    case BehaveResult.Failure:
                        Reset2(agent, sender, data);
                        return BehaveResult.Failure;
                    case BehaveResult.Success:
                        Reset2(agent, sender, data);
                        return BehaveResult.Success;
                    default:
                        // The child is running, so init stays off for the decorator and its next
                        // tick is a continuation.
                        init2 = false;
                        return BehaveResult.Running;
                }
            // Decorator Success maps to branch Failure, which makes Tick0 reset and fail the whole
            // sequence.
            case BehaveResult.Success:
                Reset2(agent, sender, data);
                return BehaveResult.Failure;
            // Any other decorator result, such as Running.
            default:
                switch (Tick1(agent, sender, data)) {
                    case BehaveResult.Failure:
                        // The child finished under a running decorator. The child is reset and the
                        // decorator gets init again, but the branch stays Running, so Tick0 does
                        // not advance.
                        init2 = true;
                        Reset1(agent, sender, data);
                        return BehaveResult.Running;
                    case BehaveResult.Success:
                        init2 = true;
                        Reset1(agent, sender, data);
                        return BehaveResult.Running;
                    default:
                        init2 = false;
                        return BehaveResult.Running;
                }
        }
    }
    
    /// <summary>
    /// Re-arms the decorator's init, resets the decorator through the sender, then resets its
    /// child.
    /// </summary>
    private void Reset2(IAgent agent, Tree sender, object data) {
        init2 = true;
        sender.ResetAgent(agent, 5, sender, "", 0f, data);
        Reset1(agent, sender, data);
    }
    
    /// <summary>
    /// Leaf for action 2, the second step of the sequence, with the same init handling as Tick1.
    /// </summary>
    private BehaveResult Tick3(IAgent agent, Tree sender, object data) {
        SetActiveComponent(3);
        BehaveResult behaveResult = sender.TickAgent(agent, 2, init3, sender, "", 0f, data);
        sender.LastTickedAction = 2;
        // False only while the action reports Running, so its next tick continues instead of
        // starting over.
        init3 = (behaveResult != BehaveResult.Running);
        if ((behaveResult == BehaveResult.Failure)) {
            Reset3(agent, sender, data);
            return BehaveResult.Failure;
        }
        if ((behaveResult == BehaveResult.Success)) {
            Reset3(agent, sender, data);
            return BehaveResult.Success;
        }
        return BehaveResult.Running;
    }
    
    /// <summary>
    /// Sets init back to true and resets action 2 through the sender.
    /// </summary>
    private void Reset3(IAgent agent, Tree sender, object data) {
        init3 = true;
        sender.ResetAgent(agent, 2, sender, "", 0f, data);
    }
    
    /// <summary>
    /// Leaf for action 3, the last step. Its Success is what lets Tick0 return Success.
    /// </summary>
    private BehaveResult Tick4(IAgent agent, Tree sender, object data) {
        SetActiveComponent(4);
        BehaveResult behaveResult = sender.TickAgent(agent, 3, init4, sender, "", 0f, data);
        sender.LastTickedAction = 3;
        init4 = (behaveResult != BehaveResult.Running);
        if ((behaveResult == BehaveResult.Failure)) {
            Reset4(agent, sender, data);
            return BehaveResult.Failure;
        }
        if ((behaveResult == BehaveResult.Success)) {
            Reset4(agent, sender, data);
            return BehaveResult.Success;
        }
        return BehaveResult.Running;
    }
    
    /// <summary>
    /// Sets init back to true and resets action 3 through the sender.
    /// </summary>
    private void Reset4(IAgent agent, Tree sender, object data) {
        init4 = true;
        sender.ResetAgent(agent, 3, sender, "", 0f, data);
    }
}
