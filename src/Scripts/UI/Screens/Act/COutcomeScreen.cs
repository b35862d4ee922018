/*
 * Shows the game outcomes one at a time, then a closing page that leads back to the title screen.
 * SetOutcomes must supply the list before anything is shown; Start and OnEnable both call
 * SetOutcomeID(0), which rebuilds the labels, image and button visibility for the chosen index.
 * Valid indices run from 0 to Count, and index Count is the closing page. The exit button resets
 * the shared CGame instance to the title state before the title screen is reloaded.
 */
using System.Collections.Generic;
using PrecisionFramework.UI;
using UnityEngine;

/**
 *	Outcome Screen to display all game outcomes
 */
public class COutcomeScreen : CGameScreen
{
    /// <summary>
    /// Outcomes shown in order. Null until SetOutcomes is called, and in that case only the accept
    /// button is shown.
    /// </summary>
    private List<GameOutcome> mlOutcomes;

    private UIButton mpForward;
    private UIButton mpBack;
    private UIButton mpAccept;
    private UILabel mpText;
    private UILabel mpTitle;
    private UISprite mpImage;
    private UISprite mpPanel;

    /// <summary>
    /// Index into mlOutcomes. It equals mlOutcomes.Count while the closing page is shown.
    /// </summary>
    private int mnCurrentOutcome;
    
    /**
     *	Awake call to map all variables
     */
    public void Awake()
    {
        // Each lookup follows fixed child names in the prefab hierarchy, and GetChild(0) takes the
        // first child under each anchor, so renaming or reordering children breaks this mapping.
        Transform panel = this.transform.FindChild("UI Panel");
        this.mpImage = panel.FindChild("Anchor - Center")
                                    .FindChild("outcomePanel")
                                    .GetChild(0)
                                    .gameObject.GetComponent<UISprite>();
        this.mpTitle = panel.FindChild("Anchor - Top")
                                    .FindChild("titleLabel")
                                    .gameObject.GetComponent<UILabel>();
        this.mpForward = panel.FindChild("Anchor - Right")
                                      .GetChild(0)
                                      .gameObject.GetComponent<UIButton>();
        this.mpBack = panel.FindChild("Anchor - Left")
                                   .GetChild(0)
                                   .gameObject.GetComponent<UIButton>();

        // panel is re-pointed at the bottom anchor so the next lookups are relative to it.
        panel = panel.FindChild("Anchor - Bottom");
        this.mpAccept = panel.FindChild("exitButtonPanel")
                                     .GetChild(0)
                                     .gameObject.GetComponent<UIButton>();

        panel = panel.FindChild("outcomeTextPanel");
        this.mpText = panel.FindChild("outcomeTextLabel")
                                   .gameObject.GetComponent<UILabel>();
        this.mpPanel = panel.FindChild("outcomeTextBG")
                                    .gameObject.GetComponent<UISprite>();
    }
    
    /**
     *	Start call to initialise
     */
    public void Start()
    {
        this.SetOutcomeID(0);
    }
    
    /**
     *	Sets the outcomes from the game
     *
     *	@param   List of outcomes to set of the screen
     */
    public void SetOutcomes(List<GameOutcome> lOutcomes)
    {
        this.mlOutcomes = lOutcomes;
    }

    public void Update()
    {
    }
    
    /**
     *	Called when the screen is enabled
     */
    public void OnEnable()
    {
        // This only resets to the first outcome when this is the active screen.
        if (CUIManager.IsActiveScreen("OutcomeScreen"))
        {
            this.mnCurrentOutcome = 0;
            this.SetOutcomeID(0);
        }
    }

    /**
     *	Sets the current outcome
     *
     *	@param   index Current outcome to display
     */
    public void SetOutcomeID(int index)
    {
        this.mnCurrentOutcome = index;
        if (this.mlOutcomes != null)
        {
            if (this.mnCurrentOutcome < 0)
            {
                this.mnCurrentOutcome = 0;
            }

            // The index is clamped to Count rather than Count - 1 so the closing page can be
            // reached. With 3 outcomes, indices 0 to 2 show outcomes and index 3 shows the closing
            // page.
            if (this.mnCurrentOutcome > this.mlOutcomes.Count)
            {
                this.mnCurrentOutcome = this.mlOutcomes.Count;
            }
        }
        else 
        {
            this.mnCurrentOutcome = 0;
            this.mpForward.gameObject.SetActiveRecursively(false);
            this.mpBack.gameObject.SetActiveRecursively(false);
            this.mpAccept.gameObject.SetActiveRecursively(true);
            this.mpPanel.gameObject.SetActiveRecursively(false);
            return;
        }

        // On the closing page the forward arrow is hidden, so the index cannot go past Count,
        // while back returns to the last outcome.
        if (this.mlOutcomes == null || this.mnCurrentOutcome == this.mlOutcomes.Count)
        {
            mpTitle.text = "The Syrian Civil War Has Ended";
            
            mpText.text = string.Empty;
            
            this.mpForward.gameObject.SetActiveRecursively(false);
            this.mpBack.gameObject.SetActiveRecursively(true);
            this.mpAccept.gameObject.SetActiveRecursively(true);
            this.mpPanel.gameObject.SetActiveRecursively(false);
        }
        else
        {
			this.mpImage.spriteName = this.mlOutcomes[this.mnCurrentOutcome].ImagePath;
			this.mpImage.MarkAsChanged();
			// MarkAsChanged and MakePixelPerfect run after the sprite name changes so the image is
			// redrawn at the new sprite's native size.
			this.mpImage.MakePixelPerfect();
			
			this.mpText.text = this.mlOutcomes[this.mnCurrentOutcome].Text;
			this.mpTitle.text = this.mlOutcomes[this.mnCurrentOutcome].Name;

			// The back arrow is hidden on the first outcome, so the index never goes below 0 from
			// a button press.
			if (this.mnCurrentOutcome == 0)
			{
				this.mpBack.gameObject.SetActiveRecursively(false);
			}
			else
			{
				this.mpBack.gameObject.SetActiveRecursively(true);
			}
			this.mpForward.gameObject.SetActiveRecursively(true);
			// The accept button appears only on the closing page or when there are no outcomes.
			this.mpAccept.gameObject.SetActiveRecursively(false);
            this.mpPanel.gameObject.SetActiveRecursively(true);
		}
	}

	/**
	 *	Called when disabled
	 */
    public void OnDisable()
    {
    }
    #region EventTriggers

    /**
     *	Called on click
     */
    public override void OnClick()
    {

    }

    /**
     *	Called on mouse enter
     */
    public override void OnMouseOver()
    {

    }

    /**
     *	Called on mouse exit
     */
    public override void OnMouseOut()
    {

    }
    
    /**
     *	Called on button click
     */
    public void OnButtonPress()
    {
        Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // The pressed button is identified by the name of the GameObject hit by a ray from the
        // mouse position, so these cases depend on the scene's object names.
        if (Physics.Raycast(ray, out hit))
        {
            switch (hit.collider.gameObject.name)
            {
                // Next arrow
                case "scrollForwardButton":
                    this.SetOutcomeID(this.mnCurrentOutcome+1);
                    break;
                // Back arrow
                case "scrollBackwardButton":
                    this.SetOutcomeID(this.mnCurrentOutcome-1);
                    break;
                // Exit button
                case "exitButton":
                    CGame gameInstance = CGame.Instance;
                    gameInstance.GameState = EGameState.ETitleScreen;
                    // Clears the CGame callbacks that the phase screens register, such as the week
                    // and casualty updates set in CPoliticalPhaseScreen.Start, so they are not
                    // called after the game ends.
                    gameInstance.onCasualtiesUpdate = null;
		            gameInstance.onEndPhase = null;
		            gameInstance.onFSAMilitaryCardsSetup = null;
		            gameInstance.onFSAPoliticalCardsSetup = null;
		            gameInstance.onSAMilitaryCardsSetup = null;
		            gameInstance.onSAPoliticalCardsSetup = null;
		            gameInstance.onWeekUpdate = null;

                    CUIManager.SetActiveScreenWithReload("TitleScreen");
                    // IsGameInitialized is cleared after the title screen is requested.
                    gameInstance.IsGameInitialized = false;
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
}
