using System.Collections.Generic;
using PrecisionFramework;
using PrecisionFramework.UI;
using UnityEngine;

/**
 * Political Phase Class. Holds the Political Phase Scene State;
 */
public class CPoliticalPhaseScreen : CGameScreen
{
	private UIButton pEventOrActionButton;
	private UIButton pEndPhaseOrConfirmButton;
	private UILabel pShowActionsorEventLabel;
	private UILabel pShowEndPhaseOrConfirmLabel;

	public UnityEngine.GameObject[] mpRebelActions = null;
	public UnityEngine.GameObject[] mpRegimeActions = null;

	private UISpriteAnimation[] mpFightAnimations = null;
	private UISpriteAnimation[] mpRegimeNeutraliseAnimations = null;
	private UISpriteAnimation[] mpRebelNeutraliseAnimations = null;

    /// <summary>
    /// Read in the constructor, so CGame.Instance must already exist when this component is
    /// created.
    /// </summary>
    private CGame mpGame = null;
	private UnityEngine.GameObject[] mpActionPanel = null;
	
    /** <summary>pre-assigns variables</summary>
     */
    public CPoliticalPhaseScreen()
    {
        mpGame = CGame.Instance;
    }

    /**
	 *	Awake call to initialise variables
	 */
	public void Awake()
	{
		// Two slots per side, matching the two rebel and two regime combat containers that
		// MapPointers fills.
		mpFightAnimations = new UISpriteAnimation[2];
        mpRegimeNeutraliseAnimations = new UISpriteAnimation[2];
        mpRebelNeutraliseAnimations = new UISpriteAnimation[2];

		mpRebelActions = new GameObject[2];
		mpRegimeActions = new GameObject[2];
        // Only index 0 is used, by ActionPanelState.
        mpActionPanel = new GameObject[10];
	}

	/**
	 *	Start call to map references
	 */
	public void Start()
	{
		// Assigning replaces any existing handler rather than adding one. The exit paths null
		// these again.
		mpGame.onWeekUpdate = new CGame.OnWeekUpdate(UpdateWeek);
		mpGame.onCasualtiesUpdate = new CGame.OnCasualtiesUpdate(UpdateCasualities);
		mpGame.onSAPoliticalCardsSetup = new CGame.OnSAPoliticalCardsSetup(SpawnSAPoliticalCards);
		mpGame.onFSAPoliticalCardsSetup = new CGame.OnFSAPoliticalCardsSetup(SpawnFSAPoliticalCards);
		mpGame.onEndPhase = new CGame.OnEndPhase(OnEndPhase);
        
		mpGame.GameState = EGameState.EPoliticalPhase;
		
		// Order matters. ActionPanelState(false) must run while largePoliticalAction is still
		// active, because GameObject.Find skips inactive objects. MapPointers must fill the
		// animation arrays before StopAnimations iterates them.
		HideInitialAssets();
        SetEventPanel();
        ActionPanelState(false);
        
        SetSupportMeter();
        MapPointers();
        StopAnimations();

		mpGame.SetCombatState(ECombatState.CS_Selecting);
	}

    
    /**
     *	Update call
     */
	public void Update()
	{
		// Input is polled only while selecting. OnPress runs every frame the left button is held,
		// not once per click.
		ECombatState state = mpGame.meCombatState;
				
		switch(state)
		{
		case ECombatState.CS_Selecting:
		{
			//InputHandling here
			if(Input.GetMouseButton(0))
			{
				base.OnPress();
				this.OnPress();
			}
		}
			break;
		}
	}

	/**
	 *	Called when enabled
	 */
    public void OnEnable()
    {
    }

	/**
	 *	Called on disable
	 */
    public void OnDisable()
    {
    }
    #region EventTriggers
	/**
	 *	Called on press
	 */
	public override void OnClick()
	{

	}
	
	/**
	 *	Called on entering mouse
	 */
	public override void OnMouseOver()
	{

	}

	/**
	 *	Called on exiting mouse
	 */
	public override void OnMouseOut()
	{

	}
	
	/**
	 *	Called on mouse down
	 */
	public override void OnPress()
	{
		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit))
		{
			switch(hit.collider.gameObject.name)
			{
			case "rebelActionContainer01":
			case "rebelActionContainer02":
			case "regimeActionContainer01":
			case "regimeActionContainer02":
			case "deckActionContainer01":
			case "deckActionContainer02":
			case "deckActionContainer03":
			case "deckActionContainer04":
			case "deckActionContainer05":
			case "deckActionContainer06":
			case "deckActionContainer07":
			case "deckActionContainer08":
				// A container shows its card in the large panel only if it holds one and no card
				// is being dragged.
				if(hit.collider.gameObject.transform.childCount > 0 && !mpGame.IsDraggingCard)
				{
					ActionPanelState(true);
					SetActionPanel(hit.collider.gameObject.transform.GetChild(0).gameObject);
				}
				break;
			// Unity appends "(Clone)" to instantiated objects, so these names match the cards the
			// Spawn methods create.
			case "smallPoliticalActionRebel(Clone)":
			case "smallPoliticalActionRegime(Clone)":
				if(!mpGame.IsDraggingCard)
				{
					ActionPanelState(true);
					SetActionPanel(hit.collider.gameObject);
				}

				break;
			case "exitButtonPoliticalPhase":
				CUIManager.ShowOverlay("QuitMenuOverlay");
				break;
			default:
				break;
			}
		}
	}

    /**
     *	Handles button press events throuhg raycasting
     */
	public void OnButtonPress()
	{
		// Ignored while a tutorial step earlier than PoliticalFightTutorial is running.
		if(mpGame.TutorialHandler.TutorialActive && mpGame.TutorialHandler.CurrentTutorial<CTutorialHandler.PoliticalFightTutorial)
		{
			//do nothing
			return;
		}
		
		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit))
		{
			switch(hit.collider.gameObject.name)
			{
			case "showEndPhaseorConfirmButton":
				// The same button confirms first: selecting moves to fighting and removes rebel
				// card dragging. Once in EndPhase, it opens the summary.
				if (mpGame.CombatState == ECombatState.CS_Selecting)
				{
					mpGame.SetCombatState(ECombatState.CS_Fighting);
					DisableDragDropCards();
				}
				else if(mpGame.CombatState == ECombatState.CS_EndPhase)
				{
					//goto show summary screen.
					CUIManager.ShowOverlay("SummaryOverlay");
					// Hidden after use so the summary cannot be opened twice.
					GameObject endPhaseButton = GameObject.Find(hit.collider.gameObject.name);
					endPhaseButton.active = false;
				}
				break;
			}
		}
	}

	/**
	 *	Called on release
	 */
	public override void OnRelease()
	{
        
	}
	public override void OnDoubleClick()
	{

	}
    #endregion EventTriggers


	/**
	 *	Called on button press to show events/actions
	 */
	public void OnActionEventButtonPress()
	{
		if(mpGame.TutorialHandler.TutorialActive)
		{
			//Do nothing
			return;
		}
		
        // The label text doubles as the toggle state, so it must be exactly "Actions" or "Event".
        // Any other text makes the button do nothing.
        if (pShowActionsorEventLabel.text.Equals("Actions"))
        {
            pShowActionsorEventLabel.text = "Event";
            GameObject mpActionPanelAnimation = GameObject.Find("actionPanel");
            mpActionPanelAnimation.animation.Play("animActionPanelOut");

            GameObject mpDeckActionsAnimation = GameObject.Find("deckActions");
            mpDeckActionsAnimation.animation.Play("animDeckActionsOut");

        }
        else if (pShowActionsorEventLabel.text.Equals("Event"))
        {
            pShowActionsorEventLabel.text = "Actions";
            GameObject mpActionPanelAnimation = GameObject.Find("actionPanel");
            mpActionPanelAnimation.animation.Play("animActionPanelIn");

            GameObject mpDeckActionsAnimation = GameObject.Find("deckActions");
            mpDeckActionsAnimation.animation.Play("animDeckActionsIn");
        }
      
	}
    
    /**
     *	Called on button press to end phase/confirm selection
     */
	public void OnEndPhaseConfirmButtonPress()
	{

	}
	
    /**
     *	Sets the event panel information
     */
	public void SetEventPanel()
	{
		UISprite mpEventImage = GameObject.Find("eventInformationSprite").GetComponent<UISprite>();
		mpEventImage.spriteName = mpGame.mCurrentEvent.ImagePath;
		mpEventImage.MarkAsChanged();
		mpEventImage.MakePixelPerfect();

		// Replace target and qualifier with modifiers
		string text = mpGame.mCurrentEvent.Text;
		// Both capitalisations of each placeholder are replaced. %Qualifier takes mcFlux, and
		// %Target takes mcTarget.
		text = text.Replace("%Qualifier", mpGame.mcFlux);
		text = text.Replace("%Target", mpGame.mcTarget);
		text = text.Replace("%qualifier", mpGame.mcFlux);
		text = text.Replace("%target", mpGame.mcTarget);

		UILabel mpEventDescription = GameObject.Find("eventDescriptionLabel").GetComponent<UILabel>();
		mpEventDescription.text = text;

		UILabel mpEventTitle = GameObject.Find("eventTitleLabel").GetComponent<UILabel>();
		mpEventTitle.text = mpGame.mCurrentEvent.Name;
	}
     
    private void MapPointers()
    {
        mpRebelActions[0] = GameObject.Find("rebelActionContainer01");
        mpRebelActions[1] = GameObject.Find("rebelActionContainer02");
        mpRegimeActions[0] = GameObject.Find("regimeActionContainer01");
        mpRegimeActions[1] = GameObject.Find("regimeActionContainer02");
        pShowActionsorEventLabel = GameObject.Find("showActionsorEventLabel").GetComponent<UILabel>();
        pShowEndPhaseOrConfirmLabel = GameObject.Find("showEndPhaseorConfirmLabel").GetComponent<UILabel>();

        mpFightAnimations[0] = GameObject.Find("politicalAnimation01").GetComponent<UISpriteAnimation>();
        mpFightAnimations[1] = GameObject.Find("politicalAnimation02").GetComponent<UISpriteAnimation>();

        Transform spriteTransform = Utilities.Search(GameObject.Find("PPrebelAnim1").transform,"neutraliseAnimationSprite");
        mpRebelNeutraliseAnimations[0] = spriteTransform.gameObject.GetComponent<UISpriteAnimation>();

        spriteTransform = Utilities.Search(GameObject.Find("PPrebelAnim2").transform,"neutraliseAnimationSprite");
        mpRebelNeutraliseAnimations[1] = spriteTransform.gameObject.GetComponent<UISpriteAnimation>();

        spriteTransform = Utilities.Search(GameObject.Find("PPregimeAnim1").transform,"neutraliseAnimationSprite");
        mpRegimeNeutraliseAnimations[0] = spriteTransform.gameObject.GetComponent<UISpriteAnimation>();

        spriteTransform = Utilities.Search(GameObject.Find("PPregimeAnim2").transform,"neutraliseAnimationSprite");
        mpRegimeNeutraliseAnimations[1] = spriteTransform.gameObject.GetComponent<UISpriteAnimation>();
    }

	/**
	 *	Hide Non-Interactive Assets
	 */
	private void HideInitialAssets()
	{
	}
    
    private void DisableDragDropCards()
    {
        // FindObjectsOfType returns only active objects, so inactive cards keep their
        // DragDropItem.
        Object[] gos = GameObject.FindObjectsOfType(typeof(GameObject));
        foreach (GameObject go in gos)
        {
            if (go.name.Equals("smallPoliticalActionRebel(Clone)"))
            {
                // Only rebel cards lose dragging. DestroyImmediate removes the component within
                // this call rather than at frame end.
                GameObject.DestroyImmediate(go.GetComponent<DragDropItem>());
            }
        }
    }
    
    /**
     *	Called to stop all animations
     */
    private void StopAnimations()
	{
		// Throws if MapPointers left any slot null.
		foreach(UISpriteAnimation anim in mpFightAnimations)
		{
			anim.Stop();
		}

        foreach (UISpriteAnimation anim in mpRebelNeutraliseAnimations)
        {
            anim.Stop();
        }
        
        foreach (UISpriteAnimation anim in mpRegimeNeutraliseAnimations)
        {
            anim.Stop();
        }
	}

	/**
	 *	Plays the internal sprite animation
	 *
	 *	@param	index	Index to play animation on
	 *
	 *	@return	true if the animation index is within the bounds
	 */
	public bool PlayAnimation(int index)
	{
		// Valid indices are 0 and 1. Out-of-range values return false instead of throwing.
		if(index >= 0 && index < mpFightAnimations.Length)
		{
			mpFightAnimations[index].Play();
			return true;
		}

		return false;
	}

    /**
	 *	Plays the internal sprite animation
	 *
	 *	@param	index	Index to play animation on
	 *
	 *	@return	true if the animation index is within the bounds
	 */
	public bool PlayRegimeNeutraliseAnimation(int index)
	{
		if(index >= 0 && index < mpRegimeNeutraliseAnimations.Length)
		{
			mpRegimeNeutraliseAnimations[index].Play();
			return true;
		}

		return false;
	}

    /**
	 *	Plays the internal sprite animation
	 *
	 *	@param	index	Index to play animation on
	 *
	 *	@return	true if the animation index is within the bounds
	 */
	public bool PlayRebelNeutraliseAnimation(int index)
	{
		if(index >= 0 && index < mpRebelNeutraliseAnimations.Length)
		{
			mpRebelNeutraliseAnimations[index].Play();
			return true;
		}

		return false;
	}

	/**
	 *	Gets the card in the combat slot at the given index
	 *
	 *	@param	index	The combat slot to return the card from
	 *
	 *	@return	The combat card if active, null otherwise
	 */
	public CPoliticalCard GetRebelCombatCard(int index)
	{
		if(index < 0 || index >= mpRebelActions.Length)
		{
			//Early Out
			return null;
		}
		
		// An empty slot returns null.
		if(mpRebelActions[index].transform.GetChildCount() > 0)
		{
			return mpRebelActions[index].transform.GetChild(0).GetComponent<CPoliticalCard>();
		}

		return null;
	}

    /**
	 *	Gets the card in the combat slot at the given index
	 *
	 *	@param	index	The combat slot to return the card from
	 *
	 *	@return	The combat card if active, null otherwise
	 */
	public CPoliticalCard GetRegimeCombatCard(int index)
	{
		if(index < 0 || index >= mpRegimeActions.Length)
		{
			//Early Out
			return null;
		}
		
		if(mpRegimeActions[index].transform.GetChildCount() > 0)
		{
			return mpRegimeActions[index].transform.GetChild(0).GetComponent<CPoliticalCard>();
		}

		return null;
	}

	/**
	 *	CGame delegate call to update the casualties amount
	 *
	 *	@param	Casualties	New number to display
	 */
	private void UpdateCasualities(int Casualties)
	{
        UILabel casualties = GameObject.Find("casualtiesAmountLabel").GetComponent<UILabel>();
        casualties.text = Casualties.ToString();
	}
	
	/**
	 *	CGame delegate call to update the Week count
	 *
	 *	@param	Week	New number to display
	 */
	private void UpdateWeek(int Week)
	{
        UILabel mpWeek = GameObject.Find("weekAmountLabel").GetComponent<UILabel>();
        mpWeek.text = Week.ToString();
	}
	
	/**
	 *	Sets the action panel with the given card's information
	 *
	 *	@param	card	GameObject containing a political card component
	 */
	private void SetActionPanel(GameObject card)
	{
		CPoliticalCard poliCard = card.GetComponent<CPoliticalCard>();

		// Objects without a CPoliticalCard leave the panel unchanged.
		if(poliCard)
		{
			PoliticalCardInfo info = poliCard.mpCardInfo;

			// Any faction other than "FSA" shows the SA logo.
			if(info.Faction.Equals("FSA"))
			{
				GameObject.Find("largeSALogoSprite").active = false;
				GameObject.Find("largeFSALogoSprite").active = true;
			}
			else
			{
				GameObject.Find("largeFSALogoSprite").active = false;
				GameObject.Find("largeSALogoSprite").active = true;
			}
			GameObject.Find("largeActionSprite").GetComponent<UISprite>().spriteName = info.ImagePath;
			GameObject.Find("largeActionSprite").GetComponent<UISprite>().MarkAsChanged();
			GameObject.Find("largeActionSprite").GetComponent<UISprite>().MakePixelPerfect();

			GameObject.Find("largeActionTitleLabel").GetComponent<UILabel>().text = info.Name;
			GameObject.Find("largeActionTypeLabel").GetComponent<UILabel>().text = info.DisplayImpactLarge;
			GameObject.Find("largePoliticalActionFlavorText").GetComponent<UILabel>().text = info.Text;
			GameObject.Find("largeSupportGainAmountLabel").GetComponent<UILabel>().text = info.Value.ToString();
			GameObject.Find("largeTargetTypeLabel").GetComponent<UILabel>().text = info.Target;
		}
	}
	
	/**
	 *	Sets the action panel to be active/non-active
	 *
	 *	@param	state	True if active, false otherwise
	 */
	private void ActionPanelState(bool state)
	{
        // Hiding caches the panel, because GameObject.Find cannot locate it once it is inactive.
        // Showing relies on that cache, so a false call must come first.
        if (!state)
        {
            GameObject strategyCombatCardExpanded = GameObject.Find("largePoliticalAction");
            mpActionPanel[0] = strategyCombatCardExpanded;
            strategyCombatCardExpanded.SetActiveRecursively(false);
        }
        else
        {
            mpActionPanel[0].SetActiveRecursively(state);
        }
	}

    /**
     * Sets the Support Meter based on the support percentages.
     */
    public void SetSupportMeter()
    {
        Vector3 supportBot = GameObject.Find("supportMeterBottom").GetComponent<UISprite>().transform.localScale;
        // The y scale is reset to its base before multiplying, so repeated calls do not compound.
        supportBot.y = 132;
        // Base scale 132 times (share × 0.845 + 0.045). The float cast avoids integer division. At
        // 0 support y is 5.94, at half 61.71, and at full 117.48.
        supportBot.y *= (float)mpGame.CurrentFSASupport / CGame.TotalSupport * 0.845f + 0.045f;
        GameObject.Find("supportMeterBottom").GetComponent<UISprite>().transform.localScale = supportBot;

        Vector3 supportTop = GameObject.Find("supportMeterTop").GetComponent<UISprite>().transform.localScale;
        supportTop.y = 128;
        // Base scale 128 times (share × 0.875 + 0.035). At 0 support y is 4.48; at full it is
        // 116.48.
        supportTop.y *= (float)mpGame.CurrentSASupport / CGame.TotalSupport * 0.875f + 0.035f;
        GameObject.Find("supportMeterTop").GetComponent<UISprite>().transform.localScale = supportTop;
    }

    /**
     *	Spawns FSA Political cards in each of the containers
     *
     *	@param	raFSAPoliticalCards	List of information to spawn the cards with
     */
    private void SpawnFSAPoliticalCards(ref List<PoliticalCardInfo> raFSAPoliticalCards)
    {
        GameObject cardPrefab = Resources.Load("Components/smallPoliticalActionRebel") as GameObject;
        // i is 1-based to form the names deckActionContainer01, 02, and so on. OnPress handles
        // containers 01–08, so at most eight cards are expected.
        for (int i = 1; i <= raFSAPoliticalCards.Count; i++)
        {
            GameObject cardObject = (GameObject)Instantiate(cardPrefab);
            cardObject.transform.parent = GameObject.Find("deckActionContainer0" + i).transform;

            Vector3 v = cardObject.transform.localPosition;
            // Only z is zeroed, keeping the card in the container's plane while its x and y stay
            // as instantiated.
            v.z = 0.0f;
            cardObject.transform.localPosition = v;
            cardObject.transform.localScale = Vector3.one;

            CPoliticalCard card = cardObject.AddComponent<CPoliticalCard>();
            card.Initialise(raFSAPoliticalCards[i - 1]);
        }
    }

    /**
     *	Spawns SA Political cards in each of the containers
     *
     *	@param	raSAPoliticalCards	List of information to spawn the cards with
     */
    private void SpawnSAPoliticalCards(ref List<PoliticalCardInfo> raSAPoliticalCards)
    {
        GameObject cardPrefab = Resources.Load("Components/smallPoliticalActionRegime") as GameObject;
        // Regime cards go into regimeActionContainer01 and 02, so at most two are expected.
        for (int i = 1; i <= raSAPoliticalCards.Count; i++)
        {
            GameObject cardObject = (GameObject)Instantiate(cardPrefab);
            cardObject.transform.parent = GameObject.Find("regimeActionContainer0" + i).transform;
            cardObject.transform.localScale = Vector3.one;
            // Snaps the card onto its container in world space.
            cardObject.transform.position = GameObject.Find("regimeActionContainer0" + i).transform.position;

            CPoliticalCard card = cardObject.AddComponent<CPoliticalCard>();
            card.Initialise(raSAPoliticalCards[i - 1]);
        }
    }
    
    /**
     *	Alter the end phase or confirm button when combat starts or ends
     */
    private void OnEndPhase()
    {
        UILabel mpEndPhaseOrConfirmText = GameObject.Find("showEndPhaseorConfirmLabel").GetComponent<UILabel>();
       // Only the label changes; OnButtonPress decides by combat state, not by this text.
       mpEndPhaseOrConfirmText.text = "End Phase";
    }
}
