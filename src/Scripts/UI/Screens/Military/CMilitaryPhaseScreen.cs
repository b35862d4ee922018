/*
 * Drives the military phase screen by registering itself with the shared CGame instance as the
 * handler for week, casualty, card-spawn and end-phase callbacks. It then looks up its labels,
 * card containers and sprite animations by scene object name. Awake sizes the four-slot arrays and
 * Start fills them through MapPointers before stopping the animations, so that order must hold. In
 * the selecting combat state, a held mouse button raycasts into the scene and opens a large detail
 * panel for the card under the cursor. Button presses move combat from selecting to fighting, and
 * after the game reports the end phase they lead on to the summary overlay.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;
using PrecisionFramework;
using PrecisionFramework.UI;


public class CMilitaryPhaseScreen : CGameScreen
{
	//---------------------------------------------------------------
	#region Data

    private UIButton pEventOrActionButton;
    private UIButton pEndPhaseOrConfirmButton;

    /// <summary>
    /// Its text, "Actions" or "Event", is the only toggle state that OnActionEventButtonPress reads
    /// and flips.
    /// </summary>
    private UILabel pShowActionsorEventLabel;
	private UILabel pShowEndPhaseOrConfirmLabel;// sometimes it can show Confirm label. Naming it to this for ease.
	
	/// <summary>
	/// Slot i holds the label numbered i+1 in the scene, so SetAttackDamageLabel converts its
	/// 1-based action number to these 0-based slots.
	/// </summary>
	private UILabel[] mpRegimeAttackNumberLabels;
    private UILabel[] mpRebelAttackNumberLabels;

    /// <summary>
    /// Holds four explosion animations, one per fight slot; its length of four is also the index
    /// bound used by both combat card getters.
    /// </summary>
    private UISpriteAnimation[] mpFightAnimations;

	/// <summary>
	/// Per-slot regime effect animations, with slot i found under the scene object
	/// MPregimeAnim(i+1); the three regime arrays line up by slot index.
	/// </summary>
	private UISpriteAnimation[] mpRegimeNeutraliseAnimations;
    private UISpriteAnimation[] mpRegimeAttackAnimations;
    private UISpriteAnimation[] mpRegimeResilienceAnimations;

    /// <summary>
    /// Rebel counterparts of the regime effect arrays, found under MPrebelAnim1 to MPrebelAnim4 and
    /// indexed the same way.
    /// </summary>
    private UISpriteAnimation[] mpRebelNeutraliseAnimations;
    private UISpriteAnimation[] mpRebelAttackAnimations;
    private UISpriteAnimation[] mpRebelResilienceAnimations;

    /// <summary>
    /// Public, but Awake replaces whatever array is here and MapPointers refills it with the four
    /// rebel containers; a card sits in a container as its first child.
    /// </summary>
    public GameObject[] mpRebelActions;

    public GameObject[] mpRegimeActions;

	/// <summary>
	/// Ten slots are allocated, but only slot 0 is written, by ActionPanelState, to cache the large
	/// card panel.
	/// </summary>
	private GameObject[] mpActionPanel;

	CGame mpGame;

	#endregion
    //---------------------------------------------------------------
    #region Constructor and Event Handler

    public CMilitaryPhaseScreen()
	{
		// The shared game instance is captured at construction, so every callback registration and
		// state query in this class goes to that one object.
		mpGame = CGame.Instance;
	}
	
	/// <summary>
	/// Unity calls Awake before Start, so these arrays exist by the time MapPointers writes into
	/// them; each size of four matches the four named slots per side.
	/// </summary>
	public void Awake()
	{
		this.mpFightAnimations = new UISpriteAnimation[ 4 ];

		this.mpRegimeNeutraliseAnimations = new UISpriteAnimation[ 4 ];
		this.mpRegimeAttackAnimations = new UISpriteAnimation[ 4 ];
		this.mpRegimeResilienceAnimations = new UISpriteAnimation[ 4 ];

		this.mpRebelNeutraliseAnimations = new UISpriteAnimation[ 4 ];
		this.mpRebelAttackAnimations = new UISpriteAnimation[ 4 ];
		this.mpRebelResilienceAnimations = new UISpriteAnimation[ 4 ];
		
		this.mpRebelActions = new GameObject[ 4 ];
		this.mpRegimeActions = new GameObject[ 4 ];
			
		this.mpRegimeAttackNumberLabels = new UILabel[ 4 ];
        this.mpRebelAttackNumberLabels = new UILabel[ 4 ];

		mpActionPanel = new GameObject[10];
	}

    //---------------------------------------------------------------

	public void Start()
    {
		// Plain assignment replaces any handler already set on these delegates rather than adding
		// to it, so after this only this screen receives these callbacks.
		mpGame.onWeekUpdate = new CGame.OnWeekUpdate(UpdateWeek);
		mpGame.onCasualtiesUpdate = new CGame.OnCasualtiesUpdate(UpdateCasualities);
		mpGame.onSAMilitaryCardsSetup = new CGame.OnSAMilitaryCardsSetup(SpawnSAMilitaryCards);
		mpGame.onFSAMilitaryCardsSetup = new CGame.OnFSAMilitaryCardsSetup(SpawnFSAMilitaryCards);
		mpGame.onEndPhase = new CGame.OnEndPhase(OnEndPhase);
		mpGame.GameState = EGameState.EMilitaryPhase;
		SetEventPanel();
		// This call must come before any press. With false it finds the large panel by name while
		// the panel is still active and caches it, because GameObject.Find does not return
		// inactive objects and a later call with true can reach the panel only through the cache.
		ActionPanelState(false);
		SetSupportMeter();
		MapPointers();

        // StopAnimations walks every animation array, so it has to run after MapPointers has
        // filled them; an empty slot would throw here.
        StopAnimations();

		// Entering the selecting state is what lets Update start handling mouse presses.
		mpGame.SetCombatState( ECombatState.CS_Selecting );
	}
	
	//---------------------------------------------------------------
	
	public void Update()
	{
		// Only the selecting state is handled; in any other combat state a held button does
		// nothing on this path.
		ECombatState eCombatState = mpGame.meCombatState;
				
		switch( eCombatState )
		{
			case ECombatState.CS_Selecting:
            {
                // GetMouseButton is true on every frame the button is held, so both presses below
                // repeat each frame until release.
                if (Input.GetMouseButton(0))
                {
                    // The base press runs first, then this class's own raycast handling.
                    base.OnPress();
                    OnPress();
                }
				
                break;
			}			
		}
	}

    //---------------------------------------------------------------

    public void OnEnable()
    {
    }

    //---------------------------------------------------------------

    public void OnDisable()
    {
    }

	//---------------------------------------------------------------
	//
	// Override the base class's wasteful functions, we have our own .
	//
	
	public override void OnClick() 
	{
	}
	
	//---------------------------------------------------------------
	
	public override void OnMouseOver() 
	{
	}
	
	//---------------------------------------------------------------
	
	public override void OnMouseOut() 
	{
	}

	//---------------------------------------------------------------

    public override void OnPress()
    {
		// This is called Non-stop when mouse button is held down.
        // 3D mouse click detection

		Ray ray = PrecisionFramework.UI.CUIManager.mpCamera.ScreenPointToRay( Input.mousePosition );
		// The ray has no distance limit, and only the first collider hit is examined, by its name.
		RaycastHit hit;
		if( Physics.Raycast( ray, out hit, float.PositiveInfinity ) )
		{
			// Hit objects are matched by exact scene name, so a renamed container or prefab falls
			// into the default case and is ignored.
			switch( hit.collider.gameObject.name )
			{
				case "rebelActionContainer01":
            	case "rebelActionContainer02":
         	   	case "rebelActionContainer03": 
          	  	case "rebelActionContainer04": 

	            case "regimeActionContainer01": 
	            case "regimeActionContainer02":
	            case "regimeActionContainer03":
	            case "regimeActionContainer04":

	            case "deckActionContainer01":
	            case "deckActionContainer02":
	            case"deckActionContainer03":
	            case "deckActionContainer04":
	            case "deckActionContainer05":
	            case "deckActionContainer06":
	            case "deckActionContainer07": 
	            case "deckActionContainer08": 
		        {
		        
		        	// A container shows a card only when it holds one, and that card is taken to
		        	// be its first child.
		        	if(hit.collider.gameObject.transform.childCount > 0)
		        	{
						// While a card is being dragged the detail panel is left as it is, so
						// passing over containers mid-drag does not rebuild it.
						if( !mpGame.IsDraggingCard )
						{
			            	//Show the LargeDisplay
								ActionPanelState(true);
							
								// The panel is activated before this call so that SetActionPanel
								// can find its child objects by name, since Find skips inactive
								// objects.
								SetActionPanel( hit.collider.gameObject.transform.GetChild(0).gameObject );
						}
		       		}
	       	 		break;
				}
	       
	            // Instantiated prefabs get the "(Clone)" suffix, so these cases match cards from
	            // the two Spawn methods when the ray hits the card itself rather than its
	            // container.
	            case "smallMilitaryActionRebel(Clone)":
	            case "smallMilitaryActionRegime(Clone)":
				{
					if( !mpGame.IsDraggingCard )
					{
							ActionPanelState(true);
						
		           			SetActionPanel( hit.collider.gameObject );
					}
					
				break;
				}
	
	            // Because OnPress repeats while the button is held, ShowOverlay is called on each
	            // frame the exit button stays under the cursor.
	            case "exitButtonMilitaryPhase":
				{
					CUIManager.ShowOverlay( "QuitMenuOverlay" );
				}
				break;

				default:
					break;
			}		
        }
    }

	//---------------------------------------------------------------

	public void OnButtonPress()
	{
		// During a tutorial the button is ignored until the tutorial has reached the military
		// fight step.
		if( mpGame.TutorialHandler.TutorialActive == true && mpGame.TutorialHandler.CurrentTutorial < CTutorialHandler.MilitaryFightTutorial )
			return;

		// Uses the same raycast as OnPress, but only the end phase or confirm button is acted on
		// here.
		Ray ray = PrecisionFramework.UI.CUIManager.mpCamera.ScreenPointToRay( Input.mousePosition );
		RaycastHit hit;
		if( Physics.Raycast( ray, out hit, float.PositiveInfinity ) )
		{
			switch( hit.collider.gameObject.name )
			{
				case "showEndPhaseorConfirmButton":
				{
                    // One button serves two steps: in selecting it starts the fight, and in the
                    // end phase it opens the summary; in the fighting state a press does nothing.
                    if (mpGame.CombatState == ECombatState.CS_Selecting)
                    {
                        mpGame.SetCombatState(ECombatState.CS_Fighting);
                        // now we have clicked FIGHT, we can no longer drag and drop cards in the other two panels
                        DisableDragDropCards();
                    }
                    else if (mpGame.CombatState == ECombatState.CS_EndPhase)
                    {
						// Both sides' modifiers are reset before the summary overlay is shown.
						mpGame.mpRebels.ResetModifiers();
						mpGame.mpRegime.ResetModifiers();

						// need to turn off any pre-existing tutorials when shifting to the summary phase
						mpGame.TutorialHandler.DisableAllTutorials();
						mpGame.TutorialHandler.TutorialActive = false;

						// The pressed button is deactivated so it cannot be pressed again while
						// the summary is up.
						GameObject.Find(hit.collider.gameObject.name).active = false;
                        CUIManager.ShowOverlay("SummaryOverlay");
                    }
                    break;
				}
            }
        }
    }

	//--------------------------------------------------------------

	public override void OnRelease() 
	{
	}
	
	//---------------------------------------------------------------		

	public override void OnDoubleClick() 
	{
	}
	
	//---------------------------------------------------------------		

	public void OnActionEventButtonPress()
	{
		// Any active tutorial blocks this toggle entirely, unlike OnButtonPress, which lets later
		// tutorial steps through.
		if( mpGame.TutorialHandler.TutorialActive == true )
			return;

		// The label text is the only state. For example, "Actions" becomes "Event" and plays both
		// out animations. Any text other than these two leaves both panels where they are.
		if( pShowActionsorEventLabel.text.Equals( "Actions" ) )
		{
			pShowActionsorEventLabel.text = "Event";

			// Both panels are looked up by name on each press and must carry Animation components
			// with these clip names.
			GameObject actionPanel = GameObject.Find( "actionPanel");
			actionPanel.animation.Play( "animActionPanelOut");

			GameObject deckActionPanel = GameObject.Find( "deckActions");
			deckActionPanel.animation.Play( "animDeckActionsOut");
		}
		
		else if( pShowActionsorEventLabel.text.Equals( "Event" ) )
		{  
			pShowActionsorEventLabel.text = "Actions";

			GameObject actionPanel = GameObject.Find( "actionPanel");
			actionPanel.animation.Play( "animActionPanelIn");

			GameObject deckActionPanel = GameObject.Find( "deckActions");
			deckActionPanel.animation.Play( "animDeckActionsIn");
		}
	}

	//---------------------------------------------------------------		

	public void	OnEndPhaseConfirmButtonPress()
	{
	}

	#endregion

    //---------------------------------------------------------------	
	
	private void MapPointers()
	{
		// Map the containers in the ActionPanel		
		mpRebelActions[0] = GameObject.Find("rebelActionContainer01");
		// Every lookup below needs its object active, since GameObject.Find skips inactive ones.
		// Container order fixes the slot index used by the combat card getters: container 01 is
		// slot 0 through container 04 as slot 3.
		mpRebelActions[1] = GameObject.Find("rebelActionContainer02");
		mpRebelActions[2] = GameObject.Find("rebelActionContainer03");
		mpRebelActions[3] = GameObject.Find("rebelActionContainer04");

		mpRegimeActions[0] = GameObject.Find("regimeActionContainer01");
		mpRegimeActions[1] = GameObject.Find("regimeActionContainer02");
		mpRegimeActions[2] = GameObject.Find("regimeActionContainer03");
		mpRegimeActions[3] = GameObject.Find("regimeActionContainer04");

		pShowActionsorEventLabel = GameObject.Find("showActionsorEventLabel").GetComponent<UILabel>();

		pShowEndPhaseOrConfirmLabel = GameObject.Find("showEndPhaseorConfirmLabel").GetComponent<UILabel>();


		// ATTACK PULSES ------------------------------------------------------------------------

		mpFightAnimations[0] = GameObject.Find("explosion01").GetComponent<UISpriteAnimation>();
		// explosion01 to explosion04 fill slots 0 to 3, which PlayAnimation indexes directly.
		mpFightAnimations[1] = GameObject.Find("explosion02").GetComponent<UISpriteAnimation>();
		mpFightAnimations[2] = GameObject.Find("explosion03").GetComponent<UISpriteAnimation>();
		mpFightAnimations[3] = GameObject.Find("explosion04").GetComponent<UISpriteAnimation>();


		//Regime ATTACK

		Transform tempRegimeAnim1Transform = Utilities.Search( GameObject.Find( "MPregimeAnim1" ).transform, "neutraliseAnimationSprite" );

		// Utilities.Search is given the MPregimeAnim1 transform and a child name, and the
		// UISpriteAnimation on the returned transform fills slot 0; the same three lookups repeat
		// for slots 1 to 3.
		mpRegimeNeutraliseAnimations[0] = tempRegimeAnim1Transform.gameObject.GetComponent<UISpriteAnimation>();
		tempRegimeAnim1Transform = Utilities.Search( GameObject.Find( "MPregimeAnim1" ).transform, "attackAnimationSprite" );
		mpRegimeAttackAnimations[0] = tempRegimeAnim1Transform.gameObject.GetComponent<UISpriteAnimation>();
		tempRegimeAnim1Transform = Utilities.Search( GameObject.Find( "MPregimeAnim1" ).transform, "resilienceAnimationSprite" );
		mpRegimeResilienceAnimations[0] = tempRegimeAnim1Transform.gameObject.GetComponent<UISpriteAnimation>();

		Transform tempRegimeAnim2Transform = Utilities.Search( GameObject.Find( "MPregimeAnim2" ).transform, "neutraliseAnimationSprite" );
		mpRegimeNeutraliseAnimations[1] = tempRegimeAnim2Transform.gameObject.GetComponent<UISpriteAnimation>();
        tempRegimeAnim2Transform = Utilities.Search(GameObject.Find("MPregimeAnim2").transform, "attackAnimationSprite");
		mpRegimeAttackAnimations[1] = tempRegimeAnim2Transform.gameObject.GetComponent<UISpriteAnimation>();
        tempRegimeAnim2Transform = Utilities.Search(GameObject.Find("MPregimeAnim2").transform, "resilienceAnimationSprite");
		mpRegimeResilienceAnimations[1] = tempRegimeAnim2Transform.gameObject.GetComponent<UISpriteAnimation>();

		Transform tempRegimeAnim3Transform = Utilities.Search( GameObject.Find( "MPregimeAnim3" ).transform, "neutraliseAnimationSprite" );
		mpRegimeNeutraliseAnimations[2] = tempRegimeAnim3Transform.gameObject.GetComponent<UISpriteAnimation>();
		tempRegimeAnim3Transform = Utilities.Search( GameObject.Find( "MPregimeAnim3" ).transform, "attackAnimationSprite" );
		mpRegimeAttackAnimations[2] = tempRegimeAnim3Transform.gameObject.GetComponent<UISpriteAnimation>();
		tempRegimeAnim3Transform = Utilities.Search( GameObject.Find( "MPregimeAnim3" ).transform, "resilienceAnimationSprite" );
		mpRegimeResilienceAnimations[2] = tempRegimeAnim3Transform.gameObject.GetComponent<UISpriteAnimation>();

		Transform tempRegimeAnim4Transform = Utilities.Search( GameObject.Find( "MPregimeAnim4" ).transform, "neutraliseAnimationSprite" );
		mpRegimeNeutraliseAnimations[3] = tempRegimeAnim4Transform.gameObject.GetComponent<UISpriteAnimation>();
        tempRegimeAnim4Transform = Utilities.Search(GameObject.Find("MPregimeAnim4").transform, "attackAnimationSprite");
		mpRegimeAttackAnimations[3] = tempRegimeAnim4Transform.gameObject.GetComponent<UISpriteAnimation>();
        tempRegimeAnim4Transform = Utilities.Search(GameObject.Find("MPregimeAnim4").transform, "resilienceAnimationSprite");
		mpRegimeResilienceAnimations[3] = tempRegimeAnim4Transform.gameObject.GetComponent<UISpriteAnimation>();
	
		// REBEL ANIMATIONS ---------------------------

		Transform tempRebelAnim1Transform = Utilities.Search( GameObject.Find( "MPrebelAnim1" ).transform, "neutraliseAnimationSprite" );
        mpRebelNeutraliseAnimations[0] = tempRebelAnim1Transform.gameObject.GetComponent<UISpriteAnimation>();
		tempRebelAnim1Transform = Utilities.Search( GameObject.Find( "MPrebelAnim1" ).transform, "attackAnimationSprite" );
		mpRebelAttackAnimations[0] = tempRebelAnim1Transform.gameObject.GetComponent<UISpriteAnimation>();
		tempRebelAnim1Transform = Utilities.Search( GameObject.Find( "MPrebelAnim1" ).transform, "resilienceAnimationSprite" );
		mpRebelResilienceAnimations[0] = tempRebelAnim1Transform.gameObject.GetComponent<UISpriteAnimation>();

		Transform tempRebelAnim2Transform = Utilities.Search( GameObject.Find( "MPrebelAnim2" ).transform, "neutraliseAnimationSprite" );
		mpRebelNeutraliseAnimations[1] = tempRebelAnim2Transform.gameObject.GetComponent<UISpriteAnimation>();
		tempRebelAnim2Transform = Utilities.Search( GameObject.Find( "MPrebelAnim2" ).transform, "attackAnimationSprite" );
		mpRebelAttackAnimations[1] = tempRebelAnim2Transform.gameObject.GetComponent<UISpriteAnimation>();
		tempRebelAnim2Transform = Utilities.Search( GameObject.Find( "MPrebelAnim2" ).transform, "resilienceAnimationSprite" );
		mpRebelResilienceAnimations[1] = tempRebelAnim2Transform.gameObject.GetComponent<UISpriteAnimation>();

		Transform tempRebelAnim3Transform = Utilities.Search( GameObject.Find( "MPrebelAnim3" ).transform, "neutraliseAnimationSprite" );
		mpRebelNeutraliseAnimations[2] = tempRebelAnim3Transform.gameObject.GetComponent<UISpriteAnimation>();
		tempRebelAnim3Transform = Utilities.Search( GameObject.Find( "MPrebelAnim3" ).transform, "attackAnimationSprite" );
		mpRebelAttackAnimations[2] = tempRebelAnim3Transform.gameObject.GetComponent<UISpriteAnimation>();
		tempRebelAnim3Transform = Utilities.Search( GameObject.Find( "MPrebelAnim3" ).transform, "resilienceAnimationSprite" );
		mpRebelResilienceAnimations[2] = tempRebelAnim3Transform.gameObject.GetComponent<UISpriteAnimation>();

		Transform tempRebelAnim4Transform = Utilities.Search( GameObject.Find( "MPrebelAnim4" ).transform, "neutraliseAnimationSprite" );
		mpRebelNeutraliseAnimations[3] = tempRebelAnim4Transform.gameObject.GetComponent<UISpriteAnimation>();
		tempRebelAnim4Transform = Utilities.Search( GameObject.Find( "MPrebelAnim4" ).transform, "attackAnimationSprite" );
		mpRebelAttackAnimations[3] = tempRebelAnim4Transform.gameObject.GetComponent<UISpriteAnimation>();
		tempRebelAnim4Transform = Utilities.Search( GameObject.Find( "MPrebelAnim4" ).transform, "resilienceAnimationSprite" );
		mpRebelResilienceAnimations[3] = tempRebelAnim4Transform.gameObject.GetComponent<UISpriteAnimation>();
	
		// ------------------------------------

		// ATTACK LABELS ------------------------------------

		mpRebelAttackNumberLabels[0] = GameObject.Find( "rebelAttackNumber1Label" ).GetComponent<UILabel>();
		// Rebel and regime labels are filled in pairs, so slot 0 of each array shows the damage
		// for action 1.
		mpRegimeAttackNumberLabels[0] = GameObject.Find("regimeAttackNumber1Label").GetComponent<UILabel>();

		mpRebelAttackNumberLabels[1] = GameObject.Find("rebelAttackNumber2Label").GetComponent<UILabel>();
		mpRegimeAttackNumberLabels[1] = GameObject.Find( "regimeAttackNumber2Label" ).GetComponent<UILabel>();

		mpRebelAttackNumberLabels[2] = GameObject.Find( "rebelAttackNumber3Label" ).GetComponent<UILabel>();
		mpRegimeAttackNumberLabels[2] = GameObject.Find("regimeAttackNumber3Label").GetComponent<UILabel>();

		mpRebelAttackNumberLabels[3] = GameObject.Find("rebelAttackNumber4Label").GetComponent<UILabel>();
		mpRegimeAttackNumberLabels[3] = GameObject.Find( "regimeAttackNumber4Label" ).GetComponent<UILabel>();
	}

    //---------------------------------------------------------------

	private void HideInitialAssets()
	{
	}
	
	//---------------------------------------------------------------		
	// now that we start fighting, no more card dragging and dropping
	private void DisableDragDropCards()
	{
        // get all the gameObjects in the scene
        UnityEngine.Object[] all_objects = GameObject.FindObjectsOfType( typeof( GameObject ) );
        // Every GameObject in the scene is scanned, but only rebel card clones lose their
        // DragDropItem; regime cards are left unchanged.
        foreach (UnityEngine.Object game_object in all_objects)
        {
            GameObject gameObject = game_object as GameObject;

            if (gameObject.name.Equals("smallMilitaryActionRebel(Clone)"))
            {
                // DestroyImmediate removes the component before this method returns.
                UnityEngine.Object.DestroyImmediate(gameObject.GetComponent<DragDropItem>());
            }
        }
	}

    //---------------------------------------------------------------

	private void StopAnimations()
	{

		// Every slot of every array is stopped, so the explosion and effect sprites stay idle
		// until a Play method is called.
		foreach( UISpriteAnimation anim in mpFightAnimations )
		{
			anim.Stop();
		}
		
		foreach( UISpriteAnimation anim in mpRebelNeutraliseAnimations )
		{
			anim.Stop();
		}

		foreach( UISpriteAnimation anim in mpRebelAttackAnimations )
		{
			anim.Stop();
		}

		foreach( UISpriteAnimation anim in mpRebelResilienceAnimations )
		{
			anim.Stop();
		}

        foreach (UISpriteAnimation anim in mpRegimeNeutraliseAnimations)
        {
            anim.Stop();
        }

		foreach( UISpriteAnimation anim in mpRegimeAttackAnimations )
		{
			anim.Stop();
		}

		foreach( UISpriteAnimation anim in mpRegimeResilienceAnimations )
		{
			anim.Stop();
		}
	}

	//------------------------------------	
	// Method to play the regime Neutralise animation

	public bool PlayRegimeNeutraliseAnimation( int index )
	{
		// An out-of-range index returns false instead of throwing; valid indices are 0 to 3, so
		// index 4 plays nothing and returns false.
		if( ( index >= 0 ) && ( index < mpRegimeNeutraliseAnimations.Length ) )
		{
			mpRegimeNeutraliseAnimations[ index ].Play();
			return true;
		}
		
		return false;
	}
	//------------------------------------	
	// Method to play the regime Attack animation
	public bool PlayRegimeAttackAnimation( int index )
	{
		// Same range check and false result as the neutralise version, for the regime attack
		// sprites.
		if( ( index >= 0 ) && ( index < mpRegimeAttackAnimations.Length ) )
		{
			mpRegimeAttackAnimations[ index ].Play();
			return true;
		}
		
		return false;
	}
	
	//------------------------------------	
	// Method to play the regime Resilience animation

	public bool PlayRegimeResilienceAnimation( int index )
	{
		// Same pattern for the regime resilience sprites.
		if( ( index >= 0 ) && ( index < mpRegimeResilienceAnimations.Length ) )
		{
			mpRegimeResilienceAnimations[ index ].Play();
			return true;
		}
		
		return false;
	}
	
	//------------------------------------
	//-------------- REBEL ANIMATIONS

	//------------------------------------	
	// Method to play the rebel Neutralise animation

	public bool PlayRebelNeutraliseAnimation( int index )
	{
		// Rebel neutralise sprites, with the same 0 to 3 range check.
		if( ( index >= 0 ) && ( index < mpRebelNeutraliseAnimations.Length ) )
		{
			mpRebelNeutraliseAnimations[ index ].Play();
			return true;
		}
		
		return false;
	}
	//------------------------------------	
	// Method to play the rebel Attack animation
	public bool PlayRebelAttackAnimation( int index )
	{
		if( ( index >= 0 ) && ( index < mpRebelAttackAnimations.Length ) )
		{
			mpRebelAttackAnimations[ index ].Play();
			return true;
		}
		
		return false;
	}

	//------------------------------------	
	// Method to play the rebel Resilience animation

	public bool PlayRebelResilienceAnimation( int index )
	{
		if( ( index >= 0 ) && ( index < mpRebelResilienceAnimations.Length ) )
		{
			mpRebelResilienceAnimations[ index ].Play();
			return true;
		}

		return false;
	}

	//---------------------------------

   	public bool PlayAnimation( int index )
	{
		// Same range check for the explosion slots: 0 plays explosion01 and 3 plays explosion04.
		if( ( index >= 0 ) && ( index < mpFightAnimations.Length ) )
		{
			mpFightAnimations[ index ].Play();
			return true;
		}

		return false;
    }
	
    //---------------------------------------------------------------
	// Takes the parameter as the panel where the card is and gets the GameObject 
		
	public CMilitaryCard GetRebelCombatCard( int index )
	{
		// The index is bounded by the four fight animations, which matches the four rebel
		// containers; -1 or 4 yields null.
		if( ( index < 0 ) || (index >= mpFightAnimations.Length ) )
		{
			return null;
		}
		
        // An empty container also yields null, so callers must treat null as no card in that slot.
        if( mpRebelActions[ index ].transform.GetChildCount() > 0 )
		{
			return mpRebelActions[ index ].transform.GetChild(0).GetComponent<CMilitaryCard>();
		}

		return null;
	}
		
    /// <summary>
    /// Regime twin of GetRebelCombatCard, with the same bounds and null results, reading the regime
    /// containers.
    /// </summary>
    public CMilitaryCard GetRegimeCombatCard( int index )
	{
		if( ( index < 0 ) ||  ( index >= mpFightAnimations.Length ) )
		{
			return null;
		}
    
        if( mpRegimeActions[ index ].transform.GetChildCount() > 0 )
		{
			return mpRegimeActions[ index ].transform.GetChild(0).GetComponent<CMilitaryCard>();
		}
		
		return null;
	}

	//------------------------------------		
	//
	// This would sort out Week and Casualties counter
	//

	private void UpdateCasualities ( int nCasualties )
	{
		// Registered as the casualty callback in Start; the label is looked up by name on every
		// call, so it must be active when the game reports a change.
		UILabel casualtiesAmountLabel = GameObject.Find("casualtiesAmountLabel").GetComponent<UILabel>();
		casualtiesAmountLabel.text = nCasualties.ToString();
	}	
	
	//------------------------------------		

	private void UpdateWeek( int Week )
	{
		// Week callback, with the same lookup on every call as the casualty label.
		UILabel timeValue = GameObject.Find("weekAmountLabel").GetComponent<UILabel>();
		timeValue.text = Week.ToString();
	}

	//------------------------------------	
	
	public void SetEventPanel()
	{
		// Reads the game's current event, so mCurrentEvent must be set before Start runs.
		UISprite sprite = GameObject.Find( "eventInformationSprite" ).GetComponent< UISprite >();
		sprite.spriteName = mpGame.mCurrentEvent.ImagePath;
		sprite.MarkAsChanged();
		sprite.MakePixelPerfect();

		// Both capitalisations of each placeholder are replaced; for example, "%target attacked"
		// becomes the mcTarget string followed by " attacked".
		string sText = mpGame.mCurrentEvent.Text;
		sText = sText.Replace( "%Qualifier", mpGame.mcFlux );
		sText = sText.Replace( "%Target", mpGame.mcTarget );
		sText = sText.Replace( "%qualifier", mpGame.mcFlux );
		sText = sText.Replace( "%target", mpGame.mcTarget );

		UILabel label = GameObject.Find( "eventDescriptionLabel" ).GetComponent< UILabel >();
		label.text = sText;

		GameObject.Find( "eventTitleLabel" ).GetComponent< UILabel >().text = mpGame.mCurrentEvent.Name; 
	}
	
	//---------------------------------------------------------------		
	
	private void SetActionPanel( GameObject card )
	{
		CMilitaryCard tempCard = card.GetComponent<CMilitaryCard>();
		if( tempCard != null )
		{
			MilitaryCardInfo actionCardInfo = tempCard.mpCardInfo;
		
			// Only an exact match on "FSA" selects the FSA logo; any other faction value,
			// including a differently cased one, shows the SA logo.
			if( actionCardInfo.Faction.Equals( "FSA" ) )
			{
				GameObject.Find( "largeSALogoSprite" ).active = false;
				GameObject.Find( "largeFSALogoSprite" ).active = true;
			}
			else 
			{
				GameObject.Find( "largeFSALogoSprite" ).active = false;
				GameObject.Find( "largeSALogoSprite" ).active = true;
			}		
		
			// The sprite name is set, the sprite is marked changed, and it is then resized
			// pixel-perfect to the new image, in that order.
			GameObject.Find( "largeActionSprite" ).GetComponent<UISprite>().spriteName = actionCardInfo.ImagePath;
			GameObject.Find( "largeActionSprite" ).GetComponent<UISprite>().MarkAsChanged();
			GameObject.Find( "largeActionSprite" ).GetComponent<UISprite>().MakePixelPerfect();

			GameObject.Find( "largeActionTitleLabel" ).GetComponent<UILabel>().text = actionCardInfo.Name;
			GameObject.Find( "largeActionFlavorLabel" ).GetComponent<UILabel>().text = actionCardInfo.Text;
			
			// Numeric card stats are shown through ToString with no formatting.
			GameObject.Find( "largeSupportAmountLabel" ).GetComponent<UILabel>().text = actionCardInfo.Cost.ToString();       
			GameObject.Find( "largeDamageAmountLabel" ).GetComponent<UILabel>().text = actionCardInfo.Damage.ToString();    
			GameObject.Find( "largeCivilianAmountLabel" ).GetComponent<UILabel>().text = actionCardInfo.Casualties.ToString();  
			GameObject.Find( "largeFalloutAmountLabel" ).GetComponent<UILabel>().text = actionCardInfo.Disaster.ToString();    
			GameObject.Find( "largeResilienceAmountLabel" ).GetComponent<UILabel>().text = actionCardInfo.Resiliance.ToString();  

			GameObject.Find( "largeUnitTypeLabel" ).GetComponent<UILabel>().text = actionCardInfo.Type;  
		}
	}

	//------------------------------------		
	//
	// Animate the action panel
	// 
	
		private void ActionPanelState ( bool state )
		{
			// The true branch relies on an earlier false call having cached the panel in slot 0;
			// if true came first, the slot would still be empty.
			if( state )
			{
				mpActionPanel[0].SetActiveRecursively( state );
			}
			else
			{
				// The false branch refreshes the cache by name before hiding the panel, which
				// works only while the panel is active.
				GameObject temp = GameObject.Find( "largeMilitaryAction" );
				mpActionPanel[0] = temp;
				temp.SetActiveRecursively( state );
			}
		}
	
		//------------------------------------		

		public void SetAttackDamageLabel( string sFaction, int nActionNumber, int nDamageValue )   
		{

			// The faction must be exactly "Rebel" or "Regime"; any other value changes nothing.
			if( sFaction.Equals( "Rebel" ) )
			{
				// Action numbers run from 1 to 4; for example, action 3 with damage 7 writes "7"
				// into rebel label slot 2.
				mpRebelAttackNumberLabels[nActionNumber-1].text = nDamageValue.ToString();           
			}
			else if( sFaction.Equals( "Regime" ) )
			{     
				mpRegimeAttackNumberLabels[nActionNumber-1].text = nDamageValue.ToString();    
			}      
		}

		//------------------------------------		

		public void SetSupportMeter()
		{
			// Each bar's y scale is reset to a fixed base before scaling, so repeated calls do not
			// compound.
			GameObject supportMeterBottom = GameObject.Find( "supportMeterBottom" );
			UISprite supportMeterBottomSprite = supportMeterBottom.GetComponent< UISprite >();
		
			Vector3 supportMeterBottomVector3 = supportMeterBottomSprite.transform.localScale;
			// Worked numbers: with base 132 and FSA support at half of TotalSupport, the scale is
			// 132 × (0.5 × 0.845 + 0.045) = 61.71; zero support gives 5.94 and full support gives
			// 117.48. The float cast makes the division fractional.
			supportMeterBottomVector3.y = 132;
			// Make sure the meter does not go beneath the base graphics, ensuring that neither meter ever shows zero support
			supportMeterBottomVector3.y *= (float)mpGame.CurrentFSASupport / CGame.TotalSupport * 0.845f + 0.045f;           
			supportMeterBottomSprite.transform.localScale = supportMeterBottomVector3;

			GameObject supportMeterTop = GameObject.Find( "supportMeterTop" );
			UISprite supportMeterTopSprite = supportMeterTop.GetComponent< UISprite >();
        
			Vector3 supportMeterTopVector3 = supportMeterTopSprite.transform.localScale;
			// The top bar uses base 128 with its own factors: zero SA support gives 4.48, half
			// gives 60.48 and full gives 116.48.
			supportMeterTopVector3.y = 128;
			// Make sure the meter does not go beneath the base graphics, ensuring that neither meter ever shows zero support
			supportMeterTopVector3.y *= (float)mpGame.CurrentSASupport / CGame.TotalSupport * 0.875f + 0.035f;
			supportMeterTopSprite.transform.localScale = supportMeterTopVector3;
	}

	//------------------------------------		
	
	private void SpawnFSAMilitaryCards( ref List<MilitaryCardInfo> raFSAMilitaryCards )
	{
		// Registered as the FSA card callback; the prefab is loaded once and cloned for each entry
		// in the list.
		GameObject smallMilitaryActionRebel_prefab = Resources.Load( "Components/smallMilitaryActionRebel" ) as GameObject;
		// The loop counts from 1 because container names are 1-based: entry 0 goes to
		// deckActionContainer01 and entry 1 to deckActionContainer02. The name is formed by
		// appending the number to "0", and OnPress lists eight deck containers.
		for( int index = 1; index <= raFSAMilitaryCards.Count; ++index )
		{
			GameObject smallMilitaryActionRebel = (GameObject) Instantiate( smallMilitaryActionRebel_prefab);
			// The container is found by name, so it must be active; the new card becomes its first
			// child, which OnPress relies on.
			smallMilitaryActionRebel.transform.parent = GameObject.Find( "deckActionContainer0" + ( index ) ).transform;
			
			// Correct the local position so that it doesn't have a Z-value
			Vector3 localPosition = smallMilitaryActionRebel.transform.localPosition;
			// Only z is zeroed; x and y keep whatever local offset remains after parenting.
			localPosition.z = 0f;
			smallMilitaryActionRebel.transform.localPosition = localPosition;

			smallMilitaryActionRebel.transform.localScale = Vector3.one;

			// The card component is added at run time and initialised with the card data and the
			// rebels' attack, defence and cost bonuses.
			CMilitaryCard militaryCardScript = smallMilitaryActionRebel.AddComponent< CMilitaryCard >();
			// Initialise this with CMilitaryCard
			// Pass in the niCardInfo and all the boosts that the Rebels have
			// current
			militaryCardScript.Initialise( raFSAMilitaryCards[ index - 1 ], mpGame.mpRebels.mnBonusAttack, mpGame.mpRebels.mnBonusDefence, mpGame.mpRebels.mnBonusCost );
			// mpRebelCards must already hold a list, because Add is called on it directly.
			mpRebelCards.Add( militaryCardScript );
		}
	}
	
	//------------------------------------		
	
	private void SpawnSAMilitaryCards( ref List<MilitaryCardInfo> raSAMilitaryCards )
	{
		// Regime counterpart: cards go into regimeActionContainer01 to 04, the same containers
		// that GetRegimeCombatCard reads.
		GameObject smallMilitaryActionRegime_prefab = Resources.Load( "Components/smallMilitaryActionRegime" ) as GameObject;
		for( int index = 1; index <= raSAMilitaryCards.Count; ++index )
		{
			GameObject smallMilitaryActionRegime = (GameObject) Instantiate( smallMilitaryActionRegime_prefab );
			smallMilitaryActionRegime.transform.parent = GameObject.Find( "regimeActionContainer0" + ( index ) ).transform;
			smallMilitaryActionRegime.transform.localScale = Vector3.one;
			// Unlike the rebel spawn, the card is moved to the container's world position rather
			// than only having its z zeroed.
			smallMilitaryActionRegime.transform.position = GameObject.Find( "regimeActionContainer0" + ( index ) ).transform.position;

			CMilitaryCard militaryCardScript = smallMilitaryActionRegime.AddComponent< CMilitaryCard >();
			// Initialise this with CMilitaryCard
			// Pass in the niCardInfo and all boosts that the Regime has 'currently'
			militaryCardScript.Initialise( raSAMilitaryCards[ index - 1 ], mpGame.mpRegime.mnBonusAttack, mpGame.mpRegime.mnBonusDefence, mpGame.mpRegime.mnBonusCost ); 
			// The same precondition applies here: mpRegimeCards must already hold a list.
			mpRegimeCards.Add( militaryCardScript );
		}
	}

	//------------------------------------		

	public List< CMilitaryCard > mpRebelCards;
	/// <summary>
	/// Both lists collect card components in spawn order, so entry 0 in each comes from the first
	/// card in its spawn list.
	/// </summary>
	public List< CMilitaryCard > mpRegimeCards;

	//------------------------------------		

	private void OnEndPhase()
	{
		// End-phase callback: only the button text changes here, and the combat state check in
		// OnButtonPress decides what the next press does.
		UILabel tempLabel = GameObject.Find( "showEndPhaseorConfirmLabel" ).GetComponent< UILabel >();
		tempLabel.text = "End Phase";
	}
}
