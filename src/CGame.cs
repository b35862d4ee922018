/*
 * Holds the whole game state in one lazily created instance and drives a turn loop of political
 * and military phases, each week's event, and the peace and outcome screens. Setting GameState
 * runs StateChanged, which resets per-phase tallies, picks or applies the week's event and deals
 * both hands through the Setup methods, which report each hand through the card-setup delegates.
 * Update must be called each frame; once the combat state is CS_Fighting it resolves one card slot
 * per timer tick, sending military results through BattleCards and the support updaters. Support,
 * casualties, the disaster chance and the outcome chances carry from phase to phase in instance
 * fields. InitializeGame has to run before any phase starts, since the factions and tutorial
 * object it sets up are used throughout.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PrecisionFramework.UI;

/*
 * Singleton class CGame, maintains the game state.
 */
public class CGame
{
    /// <summary>
    /// Upper limit for either faction's support; both support updaters clamp to it after applying a
    /// change, so 245 plus 10 ends at 250.
    /// </summary>
    public static readonly int TotalSupport = 250;
  
    // internal members
    private static CGame mpInstance;     // singleton game instance
    private bool mIsGameInitialized;        // whether the game has already been initialized
    private EGameState meGameState;         // currenet game state
    private int mCasualties;                // Total current casualties
    /// <summary>
    /// Turn counter, raised by one on every entry to the political phase, so the first political
    /// phase runs with 1 and the military phase that follows shares its value.
    /// </summary>
    private int mWeek;                      // current week
    private EPoliticalEvents mCurrentPoliticalEvent;// this weeks political event
    private GameObject mpTutorialHandler;   // pointer to the Tutorial object

    // various states during combat
    public ECombatState meCombatState;

    /// <summary>
    /// Private so that Instance is the only way to get a CGame; the factions and starting values
    /// are built later by InitializeGame.
    /// </summary>
    private CGame()
    {
        mIsGameInitialized = false;
    }

    /// <summary>
    /// True while the drag-drop root has any child object, which is how a dragged card is detected.
    /// The root is looked up on each state change; before that, or if it is missing or destroyed,
    /// Unity's object-to-bool test fails and this logs and reports false.
    /// </summary>
    public bool IsDraggingCard
    {
        get
        {
            if (mpDragDropRoot)
            {
                if (mpDragDropRoot.transform.childCount > 0)
                    return true;
                else return false;
            }
            else
            {
                PFDebug.CLog("Drag Drop Root pointer not mapped");
                return false;
            }
        }
    }

    /// <summary>
    /// Fetches the component on every access from the object InitializeGame found, so
    /// InitializeGame must have run and found an object named TutorialHandler first.
    /// </summary>
    public CTutorialHandler TutorialHandler
    {
        get { return mpTutorialHandler.GetComponent<CTutorialHandler>(); }
    }

    /// <summary>
    /// Both factions are created by InitializeGame; their support, bonus and no-fly fields are
    /// changed by events and cards through AddCombatStats and the support updaters.
    /// </summary>
    public CFaction mpRebels;
    public CFaction mpRegime;

    /// <summary>
    /// The event for the current phase, chosen in StateChanged and handed by reference to the event
    /// overlay in SetCurrentEvent.
    /// </summary>
    public GameEvent mCurrentEvent;

    //ending stuff
    public GameEnding mpEnding;
    public GameEndingEffects mpEndingEffect;
    /// <summary>
    /// Both describe the last AddCombatStats call: mcTarget is Rebels, Regime, Both or empty for an
    /// unmatched target, and mcFlux is Gained or Lost after the sign is chosen.
    /// </summary>
    public string mcTarget;
    public string mcFlux;

    // index of the combat card which is being resolved in the combat phase.
    public int mnCombatID;
    // timer used to wait for cards animation to be sync'ed.
    private float mnTimer;

    // The following members hold the outcome probabilities.
    public float mnOutcomeChaos;
    /// <summary>
    /// This and the other outcome fields are percent chances: the outcome phase compares
    /// Random.value times 100 against each, so 30 gives about a 30% chance and values above 100
    /// always hit. They start at zero and grow only from ending effects in the peace phase.
    /// </summary>
    public float mnOutcomeBreakup;
    public float mnOutcomeSectarian;
    public float mnOutcomeIslamic;
    public float mnOutcomeRegional;

    // the attack-defense delta and the casualties for the whole set of cards.
    private int mnDeltaSupport;
    /// <summary>
    /// Casualties summed over the military phase's battles; reset on entering the military phase,
    /// and at the next political phase either scaled by the disaster modifier and added again or
    /// cleared.
    /// </summary>
    private int mnDeltaCasualties;
    /// <summary>
    /// Percent chance of a disaster at the start of the next political phase, summed from the
    /// Disaster values of cards fought in the military phase and reset when that phase begins; a
    /// total of 15 means a disaster when Random.value times 100 is below 15.
    /// </summary>
    private int mnDisasterChance;

    /// <summary>
    /// Support amount held back by an event until AddEventSupport applies it; each deferred support
    /// effect overwrites it rather than adding to it.
    /// </summary>
    private int mnEventSupport;

    /// <summary>
    /// Parent of a card while it is dragged, found again by name on every state change.
    /// </summary>
    private GameObject mpDragDropRoot;

    // Events
    public delegate void OnWeekUpdate(int Week);
    /// <summary>
    /// Receives the displayed week, which is the turn counter plus GameData.Week; with a data week
    /// of 10 the first political phase reports 11.
    /// </summary>
    public OnWeekUpdate onWeekUpdate;

    public delegate void OnCasualtiesUpdate(int Casualties);
    public OnCasualtiesUpdate onCasualtiesUpdate;

    /// <summary>
    /// The hand setup delegates pass the hand list by reference, so a handler can read it, change
    /// it or put another list in its place.
    /// </summary>
    public delegate void OnSAPoliticalCardsSetup(ref List<PoliticalCardInfo> raSAPoliticalCards);
    public OnSAPoliticalCardsSetup onSAPoliticalCardsSetup;

    public delegate void OnFSAPoliticalCardsSetup(ref List<PoliticalCardInfo> raFSAPoliticalCards);
    public OnFSAPoliticalCardsSetup onFSAPoliticalCardsSetup;

    public delegate void OnSAMilitaryCardsSetup(ref List<MilitaryCardInfo> raSAMilitaryCards);
    public OnSAMilitaryCardsSetup onSAMilitaryCardsSetup;

    public delegate void OnFSAMilitaryCardsSetup(ref List<MilitaryCardInfo> raFSAMilitaryCards);
    public OnFSAMilitaryCardsSetup onFSAMilitaryCardsSetup;

    /// <summary>
    /// Raised by Update once every card slot of a political or military combat has been resolved
    /// and the combat state has moved to CS_EndPhase.
    /// </summary>
    public delegate void OnEndPhase();
    public OnEndPhase onEndPhase;

    /// <summary>
    /// Sets the field directly, without the per-state setup that SetCombatState performs, so
    /// entering CS_Fighting this way leaves the timer and combat index as they were.
    /// </summary>
    public ECombatState CombatState
    {
        get { return meCombatState; }
        set { meCombatState = value; }
    }
        
    /// <summary>
    /// Net change in rebel support during the current phase, summed by UpdateRebelSupport; regime
    /// changes are not counted here. It is reset to zero on entering either the political or the
    /// military phase.
    /// </summary>
    public int DeltaSupport
    {
        get { return mnDeltaSupport; }
    }

    public int DeltaCasualties
    {
        get { return mnDeltaCasualties; }
    }

    /// <summary>
    /// Every assignment raises onCasualtiesUpdate, even when the value is unchanged, so code that
    /// adds to Casualties keeps any listener in step.
    /// </summary>
    public int Casualties
    {
        get { return mCasualties; }

        set
        {
            mCasualties = value;

            if (onCasualtiesUpdate != null)
                onCasualtiesUpdate(mCasualties);
        }
    }

    public int Week
    {
        get { return mWeek; }
    }

    public EPoliticalEvents CurrentPoliticalEvent
    {
        get { return mCurrentPoliticalEvent; }
    }

    /// <summary>
    /// Writes the regime's support and redraws the support meter on the current phase screen; in
    /// any other state only the value is stored. Both accessors need the factions that
    /// InitializeGame creates.
    /// </summary>
    public int CurrentSASupport
    {
        set
        {
            mpRegime.mnSupport = value;

            //if the meter has been setup
            if (meGameState == EGameState.EPoliticalPhase)
                CUIManager.GetCurrentScreen().GetComponent<CPoliticalPhaseScreen>().SetSupportMeter();
            else if (meGameState == EGameState.EMilitaryPhase)
                CUIManager.GetCurrentScreen().GetComponent<CMilitaryPhaseScreen>().SetSupportMeter();
        }

        get
        {
            return mpRegime.mnSupport;
        }
    }

    /// <summary>
    /// Same behaviour for the rebels; UpdateRebelSupport writes here and may then clamp through
    /// this setter, which redraws the meter a second time.
    /// </summary>
    public int CurrentFSASupport
    {
        set
        {
            mpRebels.mnSupport = value;

            if (meGameState == EGameState.EPoliticalPhase)
                CUIManager.GetCurrentScreen().GetComponent<CPoliticalPhaseScreen>().SetSupportMeter();
            else if (meGameState == EGameState.EMilitaryPhase)
                CUIManager.GetCurrentScreen().GetComponent<CMilitaryPhaseScreen>().SetSupportMeter();
        }

        get
        {
            return mpRebels.mnSupport;
        }
    }


    /// <summary>
    /// Creates the single instance on first access and returns that same one afterwards.
    /// </summary>
    public static CGame Instance
    {   
        get
        {
            // if the object has not been instanciated yet then create it.
            if (mpInstance == null)
            {
                mpInstance = new CGame();
            }

            return mpInstance;
        }
    }
    
    public bool IsGameInitialized
    {
        get { return mIsGameInitialized; }

        set { mIsGameInitialized = value; }
    }

    /// <summary>
    /// Every assignment runs StateChanged, even when the new state equals the current one, so
    /// setting the political phase again starts another week.
    /// </summary>
    public EGameState GameState
    {
        get { return meGameState; }
        set { meGameState = value; StateChanged(); }
    }

    /// <summary>
    /// Builds both factions and loads starting casualties and support from the parsed game data.
    /// Once the flag is set it does nothing, so repeated calls keep the running game until
    /// IsGameInitialized is cleared.
    /// </summary>
    public void InitializeGame()
    {
        if (!mIsGameInitialized)
        {
            mpRebels = new CFaction("Rebels");
            mpRegime = new CFaction("Regime");

            // Assigned through the property so the casualties callback fires with the starting
            // value.
            Casualties = CStatsParser.LoadedGameData.Casualties;
            mnDeltaCasualties = 0;
            mnOutcomeChaos = mnOutcomeBreakup = mnOutcomeSectarian = mnOutcomeIslamic = mnOutcomeRegional = 0;

            mWeek = 0;
            mpRebels.mnSupport = CStatsParser.LoadedGameData.FSASupport;
            mpRegime.mnSupport = CStatsParser.LoadedGameData.SASupport;

            // Starts combat in CS_Selecting; the fighting timer and index are only reset when
            // CS_Fighting is set through SetCombatState.
            SetCombatState(ECombatState.CS_Selecting);

            mpTutorialHandler = GameObject.Find("TutorialHandler");
            
            mIsGameInitialized = true;
        }
    }

    // keeps track of what cards are available for us to draw.
    private List<PoliticalCardInfo> mUsableSAPoliticalCards = new List<PoliticalCardInfo>();
    private List<PoliticalCardInfo> mUsableFSAPoliticalCards = new List<PoliticalCardInfo>();
    private List<MilitaryCardInfo> mUsableFSAMilitaryCards = new List<MilitaryCardInfo>();
    private List<MilitaryCardInfo> mUsableSAMilitaryCards = new List<MilitaryCardInfo>();

    /// <summary>
    /// Base hand sizes for the military phase, to which each faction's mnBonusHand is added; the
    /// political hands use half of each, giving the player 4 cards and the enemy 2.
    /// </summary>
    private readonly ushort mnNumberOfEnemyCardsMilitaryPhase = 4;
    private readonly ushort mnNumberOfPlayerCardsMilitaryPhase = 8;

    /// <summary>
    /// Factions that receive the deferred event support in AddEventSupport; a target of both adds
    /// two entries so each side gets mnEventSupport.
    /// </summary>
    private List<CFaction> mlEventFaction = new List<CFaction>();

    // sets up the newly entered game state.
    void StateChanged()
    {
        // All four hands are emptied on every state change, so each phase deals fresh hands and
        // the peace and outcome phases leave them empty.
        mUsableSAPoliticalCards.Clear();
        mUsableFSAPoliticalCards.Clear();
        mUsableFSAMilitaryCards.Clear();
        mUsableSAMilitaryCards.Clear();
        // Looked up by name among active objects each time, so IsDraggingCard checks the root
        // present when the new state began.
        mpDragDropRoot = GameObject.Find("DragDropRoot");

        switch (meGameState)
        {
            // A political phase starts a new week: the counter rises, support and deferred event
            // tallies are cleared, and the UI callbacks get the new week and the casualties.
            // mnDeltaCasualties and mnDisasterChance keep the military phase's values because the
            // disaster roll reads them.
            case EGameState.EPoliticalPhase:
                mWeek++;
                mnDeltaSupport = 0;
                mnEventSupport = 0;
                mlEventFaction.Clear();

                if (onWeekUpdate != null)
                    onWeekUpdate(mWeek + CStatsParser.LoadedGameData.Week);

                if (onCasualtiesUpdate != null)
                    onCasualtiesUpdate(Casualties);

                // Week 1 shows the first political event on the screen panel without applying its
                // stats; from week 2 an event is rolled and applied.
                if (mWeek > 1)
                {
                    // Check for disaster
                    if (UnityEngine.Random.value * 100.0f < mnDisasterChance)
                    {
                        // A disaster uses the first political event whose SubType is disaster; if
                        // none exists mCurrentEvent keeps its previous value.
                        foreach (GameEvent e in CStatsParser.LoadedGameData.PoliticalEvents)
                        {
                            if (e.SubType == "disaster")
                            {
                                mCurrentEvent = e;
                                break;
                            }
                        }

                        // The military phase's casualties are scaled and added again on top of
                        // what the battles already added: 40 casualties with a modifier of 1.5
                        // adds 60 more, truncated toward zero by the int cast.
                        mnDeltaCasualties = (int)(mnDeltaCasualties * CStatsParser.LoadedGameData.DisasterModifier);
                        Casualties += mnDeltaCasualties;
                    }
                    else
                    {
                        mnDeltaCasualties = 0;
                        // Without a disaster the casualty tally is cleared and a weighted event is
                        // drawn from those allowed this week.
                        mCurrentEvent = SelectEvent(CStatsParser.LoadedGameData.PoliticalEvents);
                    } 
                    
                    // deferSupport is true, so a support event is only stored here and takes
                    // effect when AddEventSupport is called; other effect types change faction
                    // fields at once.
                    AddCombatStats(mCurrentEvent.Type, mCurrentEvent.Target, mCurrentEvent.Value, mCurrentEvent.Flux, true);

                    //call up the Event Overlay
                    CUIManager.ShowOverlay("EventOverlay");
                    PrecisionFramework.Sound.CSoundManager.Instance.PlaySound(4, false);
                }
                else
                {
                    //setup the Event Panel
                    mCurrentEvent = CStatsParser.LoadedGameData.PoliticalEvents[0];

                    CUIManager.GetCurrentScreen().GetComponent<CPoliticalPhaseScreen>().SetEventPanel();
                }
               
                // Political hands depend only on the week, not on faction bonuses; afterwards the
                // tutorial is set up or its layer hidden, which needs the TutorialHandler object
                // found in InitializeGame.
                SetupUsableSAPoliticalCards();                
                SetupUsableFSAPoliticalCards();

                // Initialize necessary for Tutorial
                if (TutorialHandler.TutorialActive)
                    TutorialHandler.InitializePoliticalPhaseTutorials();
                else
                    GameObject.Find("PoliticalTutorialLayer").SetActiveRecursively(false);

                break;
            // The military phase keeps the political phase's week for card eligibility and clears
            // the casualty, disaster and support tallies that its battles rebuild.
            case EGameState.EMilitaryPhase:
                mnDeltaSupport = 0;
                mnDeltaCasualties = 0;
                mnDisasterChance = 0;
                mnEventSupport = 0;
                mlEventFaction.Clear();

                if (onWeekUpdate != null)
                    onWeekUpdate(mWeek + CStatsParser.LoadedGameData.Week);

                if (onCasualtiesUpdate != null)
                    onCasualtiesUpdate(Casualties);

                if (mWeek > 1)
                {
                    // From week 2 the military phase always applies the third war event, with
                    // support deferred as in the political phase.
                    mCurrentEvent = CStatsParser.LoadedGameData.WarEvents[2];
                    AddCombatStats(mCurrentEvent.Type, mCurrentEvent.Target, mCurrentEvent.Value, mCurrentEvent.Flux, true);

                    //call up the Event Overlay
                    CUIManager.ShowOverlay("EventOverlay");
                    PrecisionFramework.Sound.CSoundManager.Instance.PlaySound(4, false);
                }
                else
                {
                    //setup the Event Panel
                    mCurrentEvent = CStatsParser.LoadedGameData.PoliticalEvents[0];

                    CUIManager.GetCurrentScreen().GetComponent<CMilitaryPhaseScreen>().SetEventPanel();
                }

                // Hand sizes include any hand bonus that events or cards gave each faction, so a
                // regime mnBonusHand of 1 deals 5 enemy cards instead of 4.
                SetupUsableSAMilitaryCards(mnNumberOfEnemyCardsMilitaryPhase + mpRegime.mnBonusHand);
                SetupUsableFSAMilitaryCards(mnNumberOfPlayerCardsMilitaryPhase + mpRebels.mnBonusHand);

                // Initialize necessary for Tutorial
                if (TutorialHandler.TutorialActive)
                    TutorialHandler.InitializeMilitaryPhaseTutorials();
                else
                    GameObject.Find("MilitaryTutorialLayer").SetActiveRecursively(false);

                break;

            // Ending effects are added to the outcome chances before either screen is shown; the
            // support updaters choose the ending when a side's support falls to zero or below.
            case EGameState.EPeacePhase:
                if (mpEndingEffect != null)
                {
                    mnOutcomeChaos += mpEndingEffect.OutcomeChaos;
                    mnOutcomeBreakup += mpEndingEffect.OutcomeBreakup;
                    mnOutcomeSectarian += mpEndingEffect.OutcomeSectarianConflict;
                    mnOutcomeIslamic += mpEndingEffect.OutcomeIslamicMilitant;
                    mnOutcomeRegional += mpEndingEffect.OutcomeRegionalConflict;
                }

                // With an ending chosen, the ending screen is loaded and given it; without one,
                // the state moves on to the outcome phase, which runs StateChanged again from
                // inside this call.
                if (mpEnding != null)
                {
                    CUIManager.SetActiveScreenWithReload("EndingScreen");
                    CEndingScreen endScreen = CUIManager.GetCurrentScreen().GetComponent<CEndingScreen>();
                    endScreen.SetEnding(mpEnding);

                    if (onWeekUpdate != null)
                        onWeekUpdate(mWeek + CStatsParser.LoadedGameData.Week);

                    if (onCasualtiesUpdate != null)
                        onCasualtiesUpdate(Casualties);
                }
                else
                    GameState = EGameState.EOutcomePhase;

                break;

            // Loads the outcome screen and rolls each of the five outcomes independently against
            // its chance, so anywhere from none to all five can be shown; the Outcomes indexes 0
            // to 4 pair with chaos, breakup, sectarian, Islamic and regional in that order.
            case EGameState.EOutcomePhase:

                CUIManager.SetActiveScreenWithReload("OutcomeScreen");
                COutcomeScreen outcomeScreen = CUIManager.GetCurrentScreen().GetComponent<COutcomeScreen>();

                List<GameOutcome> outcomes = new List<GameOutcome>();

                if (UnityEngine.Random.value * 100.0f < mnOutcomeChaos)
                    outcomes.Add(CStatsParser.LoadedGameData.Outcomes[0]);

                if (UnityEngine.Random.value * 100.0f < mnOutcomeBreakup)
                    outcomes.Add(CStatsParser.LoadedGameData.Outcomes[1]);

                if (UnityEngine.Random.value * 100.0f < mnOutcomeSectarian)
                    outcomes.Add(CStatsParser.LoadedGameData.Outcomes[2]);

                if (UnityEngine.Random.value * 100.0f < mnOutcomeIslamic)
                    outcomes.Add(CStatsParser.LoadedGameData.Outcomes[3]);

                if (UnityEngine.Random.value * 100.0f < mnOutcomeRegional)
                    outcomes.Add(CStatsParser.LoadedGameData.Outcomes[4]);

                outcomeScreen.SetOutcomes(outcomes);

                break;
        }
    }

    /// <summary>
    /// Passes the current event to the event overlay only while that overlay is active; otherwise
    /// the call does nothing.
    /// </summary>
    public void SetCurrentEvent()
    {
        if (CUIManager.IsActiveOverlay("EventOverlay"))
        {
            CUIManager.GetOverlay("EventOverlay").GetComponent<CEventOverlay>().SetEvent(ref mCurrentEvent);
        }
    }

    /// <summary>
    /// Entering CS_Fighting sets the timer to zero and the index to -1, so the next Update resolves
    /// slot 0 at once; other states only store the value.
    /// </summary>
    public void SetCombatState(ECombatState eCombatState)
    {
        // Set the new state
        meCombatState = eCombatState;

        // Perform the state specific initialization
        switch (meCombatState)
        {
            case ECombatState.CS_Fighting:
                mnTimer = 0.0f;
                mnCombatID = -1;

                break;
        }
    }

    /// <summary>
    /// In the political phase this resolves slots 0 and 1 two seconds apart, in the military phase
    /// slots 0 to 3 one and a half seconds apart, then switches to CS_EndPhase, advances any active
    /// tutorial by one and raises onEndPhase.
    /// </summary>
    public void Update()
    {
        switch (meGameState)
        {
            case EGameState.EPoliticalPhase:
                if (meCombatState == ECombatState.CS_Fighting)
                {

                    // Counts down by frame time; a slot is resolved on the first frame the timer
                    // drops below zero.
                    mnTimer -= Time.deltaTime;

                    if (mnTimer < 0.0f)
                    {
                        // From -1 the first tick resolves slot 0; reaching 2 means both political
                        // slots are done.
                        mnCombatID++;

                        if (mnCombatID >= 2)
                        {
                            mnCombatID = -1;
                            mnTimer = 0.0f;

                            meCombatState = ECombatState.CS_EndPhase;

                            if (TutorialHandler.TutorialActive)
                                TutorialHandler.ActivateTutorial((ushort)(TutorialHandler.CurrentTutorial + 1));

                            if (onEndPhase != null)
                                onEndPhase();
                        }
                        else
                        {
                            // Adds rather than sets the delay, so time overshot on this frame
                            // shortens the next wait: a timer at -0.1 becomes 1.9 seconds.
                            mnTimer += 2.0f;

                            CPoliticalPhaseScreen screen = CUIManager.GetCurrentScreen().GetComponent<CPoliticalPhaseScreen>();

                            screen.PlayAnimation(mnCombatID);
                            PrecisionFramework.Sound.CSoundManager.Instance.PlaySound(2, false);


                            // Political card effects go through AddCombatStats without deferral,
                            // so a support card changes support at once and can end the game.
                            CPoliticalCard rebelCard = screen.GetRebelCombatCard(mnCombatID);
                            CPoliticalCard regimeCard = screen.GetRegimeCombatCard(mnCombatID);

                            // if the rebel card exists and the regime card is not a neutralize card, or the regime card does not exist
                            // add the rebels stats
                            if (rebelCard != null && ((regimeCard != null && regimeCard.mpCardInfo.Type != "neutralise") ||
                                                        regimeCard == null))
                                AddCombatStats(rebelCard.mpCardInfo.Type, rebelCard.mpCardInfo.Target, rebelCard.mpCardInfo.Value, rebelCard.mpCardInfo.Flux);

                            // if the regime card exists and the rebel card is not a neutralize card, or the rebel card does not exist
                            // add the regimes stats
                            if (regimeCard != null && ((rebelCard != null && rebelCard.mpCardInfo.Type != "neutralise") ||
                                                        rebelCard == null))
                                AddCombatStats(regimeCard.mpCardInfo.Type, regimeCard.mpCardInfo.Target, regimeCard.mpCardInfo.Value, regimeCard.mpCardInfo.Flux);

                            // Now play the animation if there is a neutraluse used
                            if (rebelCard != null && regimeCard != null &&
                                rebelCard.mpCardInfo.Type.Equals("neutralise"))
                            {
                                screen.PlayRegimeNeutraliseAnimation(mnCombatID);
                            }

                            if (regimeCard != null && rebelCard != null &&
                                regimeCard.mpCardInfo.Type.Equals("neutralise"))
                            {
                                screen.PlayRebelNeutraliseAnimation(mnCombatID);
                            }
                        }
                    }
                }
                break;
            case EGameState.EMilitaryPhase:
                if (meCombatState == ECombatState.CS_Fighting)
                {
                    mnTimer -= Time.deltaTime;

                    if (mnTimer < 0.0f)
                    {
                        // Four military slots: the index runs 0 to 3 and reaching 4 ends the
                        // combat.
                        mnCombatID++;

                        if (mnCombatID >= 4)
                        {
                            mnCombatID = -1;
                            mnTimer = 0.0f;

                            meCombatState = ECombatState.CS_EndPhase;

                            if (TutorialHandler.TutorialActive)
                                TutorialHandler.ActivateTutorial((ushort)(TutorialHandler.CurrentTutorial + 1));

                            if (onEndPhase != null)
                                onEndPhase();
                        }
                        else
                        {
                            mnTimer += 1.5f;

                            CMilitaryPhaseScreen screen = CUIManager.GetCurrentScreen().GetComponent<CMilitaryPhaseScreen>();

                            screen.PlayAnimation(mnCombatID);
                            PrecisionFramework.Sound.CSoundManager.Instance.PlaySound(3, false);

                            // Each present card's cost is paid from its own side's support before
                            // the battle; paying can drop support to zero and start the peace
                            // phase.
                            CMilitaryCard rebelCard = screen.GetRebelCombatCard(mnCombatID);
                            CMilitaryCard regimeCard = screen.GetRegimeCombatCard(mnCombatID);

                            // Deduce the cards cost from the support mater
                            if (rebelCard != null)
                                UpdateRebelSupport(-rebelCard.mnCost);

                            if (regimeCard != null)
                                UpdateRegimeSupport(-regimeCard.mnCost);
                                                        
                            // The screen is passed by reference only so BattleCards can call its
                            // animation and label methods; nothing reassigns it.
                            BattleCards(ref screen, rebelCard, regimeCard);
                        }
                    }
                }
                break;
        }

    }

    /// <summary>
    /// Resolves one military slot. A type N card facing an opposing card only plays its animation,
    /// and the slot then deals no damage and adds no casualties or disaster chance. Otherwise each
    /// side's attack, zeroed when the opponent's type beats it, minus the other side's resilience
    /// is taken from that other side's support, never below zero.
    /// </summary>
    private void BattleCards(ref CMilitaryPhaseScreen pScreen, CMilitaryCard pRebelCard = null,
                             CMilitaryCard pRegimeCard = null)
    {
        bool bIsHandledSpecialCase = false;

        // if the rebel card is a neutralize and the regime card is there
        if (pRebelCard != null && pRebelCard.mpCardInfo.Type.Equals("N") &&
            pRegimeCard != null)
        {
            pScreen.PlayRegimeNeutraliseAnimation(mnCombatID);
            bIsHandledSpecialCase = true;
        }

        // if the regime card is a neutralize and the rebel card is there
        if (pRegimeCard != null && pRegimeCard.mpCardInfo.Type.Equals("N") &&
            pRebelCard != null)
        {
            pScreen.PlayRebelNeutraliseAnimation(mnCombatID);
            bIsHandledSpecialCase = true;
        }

        // if we haven't handled any special case..then proceed with the formula
        if (!bIsHandledSpecialCase)
        {
            // First check if there is a both or a single cards
            int nRebelAttack;
            int nRebelResilience;

            if (pRebelCard == null)
            {
                nRebelAttack = nRebelResilience = 0;
            }
            else
            {
                if (pRegimeCard != null)
                {
                    // IsStrongType(regime, rebel) being true means the regime card's type beats
                    // the rebel's, so the rebel attack becomes 0; a regime G card against a rebel
                    // AA card is such a pair. The rebel resilience is still used.
                    if (IsStrongType(pRegimeCard.mpCardInfo.Type, pRebelCard.mpCardInfo.Type))
                        nRebelAttack = 0;
                    else
                        nRebelAttack = pRebelCard.mnAttack;
                }
                else nRebelAttack = pRebelCard.mnAttack;

                nRebelResilience = pRebelCard.mnResiliance;
            }

            int nRegimeAttack;
            int nRegimeResilience;

            if (pRegimeCard == null)
            {
                nRegimeAttack = nRegimeResilience = 0;
            }
            else
            {
                if (pRebelCard != null)
                {
                    if (IsStrongType(pRebelCard.mpCardInfo.Type, pRegimeCard.mpCardInfo.Type))
                        nRegimeAttack = 0;
                    else
                        nRegimeAttack = pRegimeCard.mnAttack;
                }
                else nRegimeAttack = pRegimeCard.mnAttack;

                nRegimeResilience = pRegimeCard.mnResiliance;
            }

            // If a strong type exist, then that means the attack will be nulled, essentially also making the
            // resilience 0

            int nTotalRebelAttack = nRegimeAttack - nRebelResilience;
            // nTotalRebelAttack is the damage the rebels take and nTotalRegimeAttack the damage
            // the regime takes. Regime attack 6 against rebel resilience 2 costs the rebels 4
            // support; rebel attack 3 against regime resilience 5 gives -2, clamped to 0.
            int nTotalRegimeAttack = nRebelAttack - nRegimeResilience;

            if (nTotalRebelAttack < 0) nTotalRebelAttack = 0;
            if (nTotalRegimeAttack < 0) nTotalRegimeAttack = 0;

            // Deduct the Rebel (FSA) Support
            UpdateRebelSupport(-nTotalRebelAttack);
            UpdateRegimeSupport(-nTotalRegimeAttack);

            // Sum other stats have in the cards
            int nCasualties = (pRebelCard != null ? pRebelCard.mpCardInfo.Casualties : 0) + (pRegimeCard != null ? pRegimeCard.mpCardInfo.Casualties : 0);
            // Casualties go both into the phase tally, which the next political phase may scale
            // for a disaster, and into the running total through the property, which fires
            // onCasualtiesUpdate.
            mnDeltaCasualties += nCasualties;
            // Disaster values of both cards add up over the phase; values of 5 and 10 in one slot
            // raise the chance by 15 points.
            mnDisasterChance += (pRebelCard != null ? pRebelCard.mpCardInfo.Disaster : 0) + (pRegimeCard != null ? pRegimeCard.mpCardInfo.Disaster : 0);
            Casualties += nCasualties;

            // A side that takes damage shows the attack animation and a damage label numbered from
            // 1, so slot 0 labels as 1; a side that takes none shows the resilience animation.
            if (nTotalRebelAttack > 0)
            {
                pScreen.PlayRebelAttackAnimation(mnCombatID);

                // Set the attack damage
                pScreen.SetAttackDamageLabel("Rebel", mnCombatID + 1, nTotalRebelAttack);
            }
            else
            {
                pScreen.PlayRebelResilienceAnimation(mnCombatID);
            }

            if (nTotalRegimeAttack > 0)
            {
                pScreen.PlayRegimeAttackAnimation(mnCombatID);

                // Set the attack damage
                pScreen.SetAttackDamageLabel("Regime", mnCombatID + 1, nTotalRegimeAttack);
            }
            else
            {
                pScreen.PlayRegimeResilienceAnimation(mnCombatID);
            }
        }
    }

    /// <summary>
    /// Adds to rebel support and to the phase's net change. Support at or below zero picks the
    /// ending and effects at index 1 and enters the peace phase, only once since the check is
    /// skipped while already there; support above TotalSupport is cut back afterwards.
    /// </summary>
    private void UpdateRebelSupport(int deltaSupport)
    {
        mnDeltaSupport += deltaSupport;
        CurrentFSASupport += deltaSupport;

        if (CurrentFSASupport <= 0 && meGameState != EGameState.EPeacePhase)
        {
            //We have lost
            mpEnding = CStatsParser.LoadedGameData.Endings[1];
            mpEndingEffect = CStatsParser.LoadedGameData.EndingEffects[1];

            GameState = EGameState.EPeacePhase;
        }

        if (CurrentFSASupport > TotalSupport)
            CurrentFSASupport = TotalSupport;
    }

    /// <summary>
    /// Same rules for the regime, using the ending and effects at index 0, but the change is not
    /// added to mnDeltaSupport.
    /// </summary>
    private void UpdateRegimeSupport(int deltaSupport)
    {
        CurrentSASupport += deltaSupport;

        if (CurrentSASupport <= 0 && meGameState != EGameState.EPeacePhase)
        {
            //The regime has lost
            mpEnding = CStatsParser.LoadedGameData.Endings[0];
            mpEndingEffect = CStatsParser.LoadedGameData.EndingEffects[0];

            GameState = EGameState.EPeacePhase;            
        }

        if (CurrentSASupport > TotalSupport)
            CurrentSASupport = TotalSupport;
    }

    /// <summary>
    /// Applies support that AddCombatStats deferred, once per listed faction. Neither the amount
    /// nor the list is cleared here, so a second call in the same phase applies it again; both are
    /// reset on entering a phase.
    /// </summary>
    public void AddEventSupport()
    {
        // There is event support needed
        if (mnEventSupport != 0)
        {
            foreach (CFaction pFaction in mlEventFaction)
            {
                if (pFaction == mpRebels)
                    UpdateRebelSupport(mnEventSupport);
                else
                    UpdateRegimeSupport(mnEventSupport);
            }
        }
    }

    // a course hack to check if two given letters have a strong element for it
    private bool IsStrongType(string sAttackType, string sDefenceType)
    {
        if (sAttackType.Equals("U") || sAttackType.Equals("U")) return false;

        // Attack type beats defence type in a cycle: G beats AA, AA beats A, and A beats G. Any
        // other pair, unknown types included, returns false.
        switch (sAttackType)
        {
            case "G": // if ground unit we only default from AA
                if (sDefenceType.Equals("AA"))
                    return true;
                break;
            case "AA": // if AA unit we only defend from Aircraft
                if (sDefenceType.Equals("A"))
                    return true;
                break;
            case "A": // is air we only defend from ground
                if (sDefenceType.Equals("G"))
                    return true;
                break;
            default:
                break;
        }

        return false;
    }

    /// <summary>
    /// Picks one event by weight from those whose Week is reached, leaving out peace events unless
    /// rebel support minus regime support is at least ComparisionPercentage. Chances become running
    /// totals: eligible chances 10 and 30 give 10 and 40, so a draw of 0.3 times 40 = 12 falls in
    /// the second range. At least one event must pass the filters, since the fallback indexes Count
    /// - 1.
    /// </summary>
    public GameEvent SelectEvent(GameEvent[] pEvents)
    {
        //make the list of events which fit the current week

        List<GameEvent> eventPossibilities = new List<GameEvent>();
        List<float> chanceRanges = new List<float>();
        float num = 0;

        foreach (GameEvent e in pEvents)
        {
            if (mWeek >= e.Week)
            {
                if (e.Type == "peace")
                {
                    // The comparison uses raw support points: rebels at 120 and the regime at 100
                    // give 20.
                    int comp = mpRebels.mnSupport - mpRegime.mnSupport;
                    if (comp < e.ComparisionPercentage)
                        continue;
                }

                eventPossibilities.Add(e);
                num += e.Chance;
                chanceRanges.Add(num);
            }
        }

        //pick a random event from them
        float rndEvent = UnityEngine.Random.value * num;
        for (int i = 0; i < eventPossibilities.Count; i++)
        {
            if (rndEvent <= chanceRanges[i])
                return eventPossibilities[i];
        }
        return eventPossibilities[eventPossibilities.Count - 1];
    }
    
    // initializes the military phase cards.
    private void SetupUsableFSAMilitaryCards(int numberOfCards)
    {
        // one generator a draw: new ones made in the same clock tick give the same numbers
        System.Random pCardPicker = new System.Random();
        // Deals the rebel hand: bonus cards first, then random draws up to numberOfCards from this
        // week's non-special cards the rebels can afford, each available as many times as its
        // NumberAppearing.
        GameData gameData = CStatsParser.LoadedGameData;

        List<MilitaryCardInfo> tempUsableCards = new List<MilitaryCardInfo>();
        List<int> tempUsablesNumberAppearing = new List<int>();

        for (int i = 0, max = gameData.FSAMilitaryCards.Length; i < max; i++)
        {
            MilitaryCardInfo info = gameData.FSAMilitaryCards[i];
            
            //skip purchase cards
            if (info.Special.Equals("true"))
                continue;
            
            // A card costing 30 is eligible only once its Week is reached and rebel support is at
            // least 30.
            if (info.Week <= Week && info.Cost <= CurrentFSASupport)
            {
                tempUsableCards.Add(info);
                tempUsablesNumberAppearing.Add(info.NumberAppearing);
            }
        }

        // Add of the bonus cards are there
        if (mpRebels.mlBonusCards.Count > 0)
        {
            for (int i = 0, max = mpRebels.mlBonusCards.Count; i < max; i++)
            {
                // Each bonus entry is an index into FSAMilitaryCards; these cards count toward the
                // hand size without using eligible copies, and the bonus list is read, not
                // emptied, here.
                mUsableFSAMilitaryCards.Add(CStatsParser.LoadedGameData.FSAMilitaryCards[mpRebels.mlBonusCards[i]]);
            }
        }

        // Add other cards are random
        for (int i = mUsableFSAMilitaryCards.Count; i < numberOfCards; i++)
        {
            // Each draw picks an eligible card uniformly, uses one copy and drops the card when
            // its copies reach zero, so NumberAppearing 2 allows at most two. Eligible copies must
            // cover the remaining hand size for every draw to find a card.
            int nRandNum = pCardPicker.Next(tempUsableCards.Count);

            if (nRandNum < tempUsablesNumberAppearing.Count)
                tempUsablesNumberAppearing[nRandNum]--;
            else
                tempUsablesNumberAppearing[0]--;

            mUsableFSAMilitaryCards.Add(tempUsableCards[nRandNum]);

            if (tempUsablesNumberAppearing[nRandNum] <= 0)
            {
                tempUsablesNumberAppearing.RemoveAt(nRandNum);
                tempUsableCards.RemoveAt(nRandNum);
            }
        }


        if (onFSAMilitaryCardsSetup != null)
            onFSAMilitaryCardsSetup(ref mUsableFSAMilitaryCards);
    }

    private void SetupUsableSAMilitaryCards(int numberOfCards)
    {
        System.Random pCardPicker = new System.Random();
        // Deals the regime hand with the same week, cost and copy rules, skipping air cards while
        // the regime has no-fly set.
        GameData gameData = CStatsParser.LoadedGameData;

        List<MilitaryCardInfo> tempUsableCards = new List<MilitaryCardInfo>();
        // Positions in tempUsableCards of the eligible air (type A) cards; they must be kept in
        // step with removals from that list.
        List<int> tempUsablesAirIndex = new List<int>();
        List<int> tempUsablesNumberAppearing = new List<int>();

        // Setup settings based on the SA deck
        for (int i = 0, max = gameData.SAMilitaryCards.Length; i < max; i++)
        {
            MilitaryCardInfo info = gameData.SAMilitaryCards[i];

            // If we have surrender this card type of air strikes we should not add them
            if (mpRegime.mbNoFly && info.Type.Equals("A")) continue;

            if (info.Week <= Week && info.Cost <= CurrentSASupport)
            {
                if (info.Type == "A")
                    tempUsablesAirIndex.Add(tempUsableCards.Count);         // Add a airluck index

                tempUsableCards.Add(info);
                tempUsablesNumberAppearing.Add(info.NumberAppearing);
            }
        }

        // Add of the bonus cards are there
        // Since AI is not dumb we will stop him from spamming air battels
        if (mpRebels.mlBonusCards.Count > 0 && tempUsablesAirIndex.Count > 0 &&
            !mpRegime.mbNoFly)
        {
            // For each AA card among the rebels' bonus cards, one random air card is added to the
            // regime hand while air copies remain, so two rebel AA bonus cards put two air draws
            // in it.
            for (int i = 0, max = mpRebels.mlBonusCards.Count; i < max; i++)
            {
                if (CStatsParser.LoadedGameData.FSAMilitaryCards[mpRebels.mlBonusCards[i]].Type == "AA" &&
                    tempUsablesAirIndex.Count > 0)
                {
                    //get a random air unit
                    int nRandNum = pCardPicker.Next(tempUsablesAirIndex.Count);

                    int nCardIndex = tempUsablesAirIndex[nRandNum];

                    // Update the number appearing for this card
                    tempUsablesNumberAppearing[nCardIndex]--;

                    // Add this card to the deck
                    mUsableSAMilitaryCards.Add(tempUsableCards[nCardIndex]);

                    // An air card out of copies leaves all three lists, and air positions above it
                    // shift down by one to match the shortened card list.
                    if (tempUsablesNumberAppearing[nCardIndex] <= 0)
                    {
                        tempUsablesNumberAppearing.RemoveAt(nCardIndex);
                        tempUsableCards.RemoveAt(nCardIndex);
                        tempUsablesAirIndex.RemoveAt(nRandNum);

                        // the cards after it have moved down one place
                        for (int j = 0; j < tempUsablesAirIndex.Count; j++)
                            if (tempUsablesAirIndex[j] > nCardIndex) tempUsablesAirIndex[j]--;
                    }
                }
            }
        }

        // Now we only add cards randomly from the rest of the list that we dont have reached
        for (int i = mUsableSAMilitaryCards.Count; i < numberOfCards; i++)
        {
            // Fills the rest of the hand at random from everything still eligible, air cards
            // included, with the same copy counting.
            int nRandNum = pCardPicker.Next(tempUsableCards.Count);

            tempUsablesNumberAppearing[nRandNum]--;
            mUsableSAMilitaryCards.Add(tempUsableCards[nRandNum]);

            if (tempUsablesNumberAppearing[nRandNum] <= 0)
            {
                tempUsablesNumberAppearing.RemoveAt(nRandNum);
                tempUsableCards.RemoveAt(nRandNum);
            }
        }


        if (onSAMilitaryCardsSetup != null)
            onSAMilitaryCardsSetup(ref mUsableSAMilitaryCards);
    }

    private void SetupUsableFSAPoliticalCards()
    {
        System.Random pCardPicker = new System.Random();
        // Deals 4 cards, half the player's military hand size, from rebel political cards whose
        // Week is reached, with the copy counting of the military setup; cost plays no part.
        GameData gameData = CStatsParser.LoadedGameData;

        // The very first card is a starting card
        List<PoliticalCardInfo> tempUsableCards = new List<PoliticalCardInfo>();
        List<int> tempUsablesNumberAppearing = new List<int>();

        // Starting at 1 means the first rebel political card is never dealt here.
        for (int i = 1, max = gameData.FSAPoliticalCards.Length; i < max; i++)
        {
            if (gameData.FSAPoliticalCards[i].Week <= Week)
            {
                tempUsableCards.Add(gameData.FSAPoliticalCards[i]);
                tempUsablesNumberAppearing.Add(gameData.FSAPoliticalCards[i].NumberAppearing);
            }
        }

        for (int i = 0; i < mnNumberOfPlayerCardsMilitaryPhase / 2; i++)
        {
            int nRandNum = pCardPicker.Next(tempUsableCards.Count);

            tempUsablesNumberAppearing[nRandNum]--;
            mUsableFSAPoliticalCards.Add(tempUsableCards[nRandNum]);

            if (tempUsablesNumberAppearing[nRandNum] <= 0)
            {
                tempUsablesNumberAppearing.RemoveAt(nRandNum);
                tempUsableCards.RemoveAt(nRandNum);
            }
        }


        if (onFSAPoliticalCardsSetup != null)
            onFSAPoliticalCardsSetup(ref mUsableFSAPoliticalCards);
    }

    private void SetupUsableSAPoliticalCards()
    {
        System.Random pCardPicker = new System.Random();
        // Same drawing for the regime, dealing 2 cards from the whole SA political deck, index 0
        // included.
        GameData gameData = CStatsParser.LoadedGameData;

        List<PoliticalCardInfo> tempUsableCards = new List<PoliticalCardInfo>();
        List<int> tempUsablesNumberAppearing = new List<int>();

        for (int i = 0, max = gameData.SAPoliticalCards.Length; i < max; i++)
        {
            if (gameData.SAPoliticalCards[i].Week <= Week)
            {
                tempUsableCards.Add(gameData.SAPoliticalCards[i]);
                tempUsablesNumberAppearing.Add(gameData.SAPoliticalCards[i].NumberAppearing);
            }
        }

        for (int i = 0; i < mnNumberOfEnemyCardsMilitaryPhase / 2; i++)
        {
            int nRandNum = pCardPicker.Next(tempUsableCards.Count);

            tempUsablesNumberAppearing[nRandNum]--;
            mUsableSAPoliticalCards.Add(tempUsableCards[nRandNum]);

            if (tempUsablesNumberAppearing[nRandNum] <= 0)
            {
                tempUsablesNumberAppearing.RemoveAt(nRandNum);
                tempUsableCards.RemoveAt(nRandNum);
            }
        }


        if (onSAPoliticalCardsSetup != null)
            onSAPoliticalCardsSetup(ref mUsableSAPoliticalCards);
    }

    /// <summary>
    /// Applies one card or event effect to the targeted factions. The flux sets the sign: - negates
    /// the value, either flips a coin, and anything else, including the default empty string, keeps
    /// it positive; so value 10 with flux - on target both lowers each side's chosen stat by 10.
    /// </summary>
    public void AddCombatStats(string sType, string sTarget, int nValue, string sFlux = "", bool deferSupport = false)
    {
        int nSign;
        mcTarget = "";
        mcFlux = "";

        if (sFlux == "either")
        {
            // Random.value above 0.5 counts as a gain, which happens about half the time.
            nSign = (UnityEngine.Random.value > 0.5f) ? 1 : -1;
        }
        else if (sFlux == "-")
            nSign = -1;
        else
            nSign = 1;

        if (nSign > 0)
            mcFlux = "Gained";
        else
            mcFlux = "Lost";

        nValue *= nSign;

        List<CFaction> lstTargeted = new List<CFaction>();

        // player and rebels both mean the rebels, enemy and regime the regime; an unknown target
        // leaves the list empty, so nothing is applied and mcTarget stays empty.
        switch (sTarget)
        {
            case "player":
                mcTarget = "Rebels";
                lstTargeted.Add(mpRebels);
                break;
            case "enemy":
                mcTarget = "Regime";
                lstTargeted.Add(mpRegime);
                break;
            case "rebels":
                mcTarget = "Rebels";
                lstTargeted.Add(mpRebels);
                break;
            case "regime":
                mcTarget = "Regime";
                lstTargeted.Add(mpRegime);
                break;
            case "both":
                mcTarget = "Both";
                lstTargeted.Add(mpRebels);
                lstTargeted.Add(mpRegime);
                break;
            case "either":
                // The rebels are picked only when NGUITools.RandomRange returns more than 0;
                // otherwise the regime is.
                if (NGUITools.RandomRange(0, 1) > 0)
                {
                    mcTarget = "Rebels";
                    lstTargeted.Add(mpRebels);
                }
                else
                {
                    mcTarget = "Regime";
                    lstTargeted.Add(mpRegime);
                }
                break;
        }

        // attack, resilience, hand and cost add the signed value to the matching faction bonus;
        // card stores the value as an index into FSAMilitaryCards for the military hand setup;
        // nofly sets the flag whatever the value; unknown types do nothing.
        foreach (CFaction pFaction in lstTargeted)
        {
            switch (sType)
            {
                case "attack":
                    pFaction.mnBonusAttack += nValue;
                    break;
                case "resilience":
                    pFaction.mnBonusDefence += nValue;
                    break;
                case "support":
                    // Deferred support records the amount, overwriting any earlier deferred
                    // amount, and lists each targeted faction for AddEventSupport; immediate
                    // support goes through the support updaters, which can end the game.
                    if (deferSupport)
                    {
                        mnEventSupport = nValue;
                        mlEventFaction.Add(pFaction);
                    }
                    else
                    {
                        if (pFaction == mpRebels)
                            UpdateRebelSupport(nValue);
                        else
                            UpdateRegimeSupport(nValue);
                    }
                    break;
                case "card":
                    pFaction.mlBonusCards.Add(nValue);
                    break;
                case "nofly":
                    pFaction.mbNoFly = true;
                    break;
                case "hand":
                    pFaction.mnBonusHand += nValue;
                    break;
                case "cost":
                    pFaction.mnBonusCost += nValue;
                    break;
                default:
                    break;
            }
        }
    }
}
