using PrecisionFramework.UI;
using UnityEngine;

/**
 *	Summary Overlay to display the changes after a phase
 */
public class CSummeryOverlay : CGameScreen
{
    private UIButton mpAcceptButton;
    private UILabel mpSupportDelta;
    private UILabel mpSupportTotal;
    private UILabel mpCasualtiesDelta;
    private UILabel mpCasualtiesTotal;
    private CGame mpGame;

    /**
     *	Default constructor
     */
    public CSummeryOverlay()
    {
        // Read once here, so the overlay keeps the game instance that existed when it was built,
        // not one fetched later.
        mpGame = CGame.Instance;
    }

    /**
     *	Awake call to init and map all variables
     */
    public void Awake()
    {
        // The labels must be mapped before SetSummery writes to them; Unity runs Awake before the
        // first OnEnable.
        this.MapPointers();
    }

    /**
     *	Start call to init
     */
    public void Start()
    {
    }

    /**
     *	Called when the object wakes up, or is turned on
     */
    private void OnEnable()
    {
        // The figures are refilled each time the overlay is enabled, but only while it is the
        // active SummaryOverlay.
        if (CUIManager.IsActiveOverlay("SummaryOverlay"))
        {
            this.SetSummery();
        }
    }

    /**
     *	Update loop
     */
    public void Update()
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
     *	Called on press
     */
    public override void OnPress()
    {
        Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            switch (hit.collider.gameObject.name)
            {
                case "buttonName":
                    break;
                default:
                    break;
            }
        }
    }

    /**
     *	Called on button press
     */
    public void OnButtonPress()
    {
        // The button is found by the name of the object hit under the mouse, so renaming
        // acceptButton in the prefab stops this case from matching.
        Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            switch (hit.collider.gameObject.name)
            {
                case "acceptButton":
                    // Hidden before the screen reload, so the next phase screen comes up without
                    // the summary over it.
                    CUIManager.HideOverlay("SummaryOverlay");

                    // Accepting always moves on: from the political phase to the military phase,
                    // and from any other state to the political phase.
                    if(mpGame.GameState == EGameState.EPoliticalPhase)
                    {
                        CUIManager.SetActiveScreenWithReload("MilitaryPhaseScreen");
                    }
                    else
                    {
                        CUIManager.SetActiveScreenWithReload("PoliticalPhaseScreen");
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
     *	Called when the active event or action button is pressed
     */
    public void OnActionEventButtonPress()
    {
        
    }
    
    /**
     *	Called when the end phase or confirm button is pressed
     */
    public void OnEndPhaseConfirmButtonPress()
	{

	}


	/**
	 *	Maps all variables
	 */
	private void MapPointers()
	{
        // The prefab must keep this hierarchy; FindChild returns null for a missing child and the
        // next call on it throws.
        Transform panel = this.transform.FindChild("UI Panel").FindChild("Anchor - Center");
        mpAcceptButton = panel.FindChild("acceptButton").gameObject.GetComponent<UIButton>();
        // The labels sit under "summary", while the accept button sits one level up.
        panel = panel.FindChild("summary");
        mpSupportDelta = panel.FindChild("changeSupportAmountLabel").gameObject.GetComponent<UILabel>();
        mpSupportTotal = panel.FindChild("totalSupportAmountLabel").gameObject.GetComponent<UILabel>();
        mpCasualtiesDelta = panel.FindChild("changeCasualtiesAmountLabel").gameObject.GetComponent<UILabel>();
        mpCasualtiesTotal = panel.FindChild("totalCasualtiesAmountLabel").gameObject.GetComponent<UILabel>();

        // Resize Background Black Alpha
        Transform alpha = this.transform.FindChild("Background")
                                   .FindChild("Anchor - Center")
                                   .FindChild("Background-Alpha");
        alpha.GetComponent<UISprite>().alpha = 0.5f;
        // Scaled to the screen size in pixels, so 1920x1080 gives a scale of (1920, 1080, 0). The
        // size is read only once, at Awake.
        alpha.localScale = new Vector3(Screen.width, Screen.height, 0);

	}
    
    /**
     *	Hides initial assets
     */
    private void HideInitialAssets()
	{
	}
    
    /**
     *	Sets the summery sprites and texts
     */
    public void SetSummery()
    {
        mpSupportDelta.text = mpGame.DeltaSupport.ToString();
	mpSupportTotal.text = mpGame.CurrentFSASupport.ToString();
        mpCasualtiesDelta.text = mpGame.DeltaCasualties.ToString();
        mpCasualtiesTotal.text = mpGame.Casualties.ToString();
    }
}
