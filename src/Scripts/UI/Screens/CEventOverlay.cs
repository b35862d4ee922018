using PrecisionFramework.UI;
using UnityEngine;


/// <summary>
/// Overlay for the week's event. A "peace" event offers accept or reject; any other event offers
/// only continue.
/// </summary>
public class CEventOverlay : CGameScreen
{
    #region members

    // Pointer to the game singleton class.
    private CGame mpGame;
    // Pointers to UI GameObjects.
    private GameObject mpAcceptButton;
    private GameObject mpRejectButton;
    private GameObject mpContinueButton;
    private UISprite mpEventImage;
    private UILabel mpEventTitle;
    private UILabel mpEventDescription;
    private UILabel mpEventSummary;

    // Current event.
    private GameEvent mCurrentEvent;
    private bool mbSetEvent;

    #endregion members 

    #region functions

    // Default constructor.
    public CEventOverlay()
    {
        mpGame = CGame.Instance;
    }

    /// <summary>
    /// Method called on object wake.
    /// @param void
    /// @return void
    /// </summary>
    public void Awake()
    {
        MapPointers();
      
    }
    /// <summary>
    /// Method called on the first update frame after object instantiation
    /// @param void
    /// @return void
    /// </summary>
    public void Start()
    {
    }

    void OnEnable()
    {
        // Only marks that the event must be fetched; the fetch itself happens in the next Update.
        mbSetEvent = true;
    }

    /// <summary>
    /// Update is called every frame
    /// @param void
    /// @return void
    /// </summary>
    public void Update()
    {
        // SetCurrentEvent runs once each time the overlay is enabled, on the first frame after
        // that.
        if (mbSetEvent)
        {
            mpGame.SetCurrentEvent();
            mbSetEvent = false;
        }
    }

    public override void OnClick()
    {
    }

    public override void OnMouseOver()
    {
    }

    public override void OnMouseOut()
    {
    }

    /// <summary>
    /// Method called to determine which buttons are pressed.
    /// @param void
    /// @return void
    /// </summary>
    public override void OnPress()
    {
        // Get a ray from the current camera.
        Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        // Initialise a holder for a potential hit.
        RaycastHit hit;

        // Determine if the ray has hit an object, if so get that object.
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

    public void OnButtonPress()
    {
        // Get a ray from the current camera.
        Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        // Initialise a holder for a potential hit.
        RaycastHit hit;

        // Determine if the ray has hit an object, if so get that object.
        if (Physics.Raycast(ray, out hit))
        {
            switch (hit.collider.gameObject.name)
            {
                case "acceptButton":
                    CUIManager.HideOverlay("EventOverlay");
                    // Accepting always picks ending 2. The effect then depends on the exact,
                    // case-sensitive subtype: "offer" gives effect 2, "bid" gives 3, and any other
                    // subtype gives 4.
                    mpGame.mpEnding = CStatsParser.LoadedGameData.Endings[2];
                    
                    if (mCurrentEvent.SubType == "offer")
                    {
                        mpGame.mpEndingEffect = CStatsParser.LoadedGameData.EndingEffects[2];
                    }
                    else if (mCurrentEvent.SubType == "bid")
                    {
                        mpGame.mpEndingEffect = CStatsParser.LoadedGameData.EndingEffects[3];
                    }
                    else
                    {
                        mpGame.mpEndingEffect = CStatsParser.LoadedGameData.EndingEffects[4];
                    }
                    // The state changes only after the ending and its effect are set.
                    mpGame.GameState = EGameState.EPeacePhase;

                    break;

                case "rejectButton":
                    
                    // Passes the event's Value with "-" for the rebels' support, then closes the
                    // overlay.
                    mpGame.AddCombatStats("support", "rebels", mCurrentEvent.Value, "-");
                    CUIManager.HideOverlay("EventOverlay");
                    break;


                case "continueEventButton":
                    // Support is applied before the overlay is hidden.
                    mpGame.AddEventSupport();
                    CUIManager.HideOverlay("EventOverlay");
                    break;

                default:
                    break;
            }
        }
    }

    public override void OnRelease()
    {
    }

    public override void OnDoubleClick()
    {
    }


    public void OnActionEventButtonPress()
    {
    }

    public void OnEndPhaseConfirmButtonPress()
    {

    }


    #region custom functions 
    private void MapPointers()
    {
        // Get the root of the overlay.
        Transform panel = transform.FindChild(
            "UI Panel"
        ).FindChild(
            "Anchor - Center"
        );


        // Get the buttons.
        mpAcceptButton = panel.FindChild(
           "acceptButton"
        ).gameObject;
        mpRejectButton = panel.FindChild(
           "rejectButton"
        ).gameObject;
        mpContinueButton = panel.FindChild(
            "continueEventButton"
        ).gameObject;


       
        // Get the event panel.
        panel = panel.FindChild(
            "event"
        );

        // Get the event labels.
        mpEventTitle = panel.FindChild(
            "eventName"
        ).gameObject.GetComponent<UILabel>();

        mpEventImage = panel.FindChild(
           "eventImage"
        ).gameObject.GetComponent<UISprite>();

        mpEventDescription = panel.FindChild(
           "eventText"
        ).gameObject.GetComponent<UILabel>();

        mpEventSummary = panel.FindChild(
            "eventSummary"
        ).gameObject.GetComponent<UILabel>();

        panel = transform.FindChild(
            "Background"
        ).FindChild(
            "Anchor - Center"
        ).FindChild(
            "Background-Alpha"
        );

        // The background is half transparent and scaled to the screen size read here in Awake, so
        // a later resolution change does not rescale it.
        panel.GetComponent<UISprite>().alpha = 0.5f;
        panel.localScale = new Vector3(
            Screen.width,
            Screen.height,
            0.0f
        );

    }

    private void HideInitialAssets()
    {
    }

    public void SetEvent(ref GameEvent pEvent)
    {
        // Kept for the button handlers, so SetEvent must run before any of the overlay's buttons
        // is pressed.
        mCurrentEvent = pEvent;


        // The compare is exact, so a type of "Peace" gets the continue button.
        if (pEvent.Type == "peace")
        {
            NGUITools.SetActiveChildren(mpAcceptButton, true);
            NGUITools.SetActive(mpAcceptButton, true);

            NGUITools.SetActiveChildren(mpRejectButton, true);
            NGUITools.SetActive(mpRejectButton, true);

            NGUITools.SetActiveChildren(mpContinueButton, false);
            NGUITools.SetActive(mpContinueButton, false);

        }
        else
        {
            mpAcceptButton.SetActiveRecursively(false);
            mpRejectButton.SetActiveRecursively(false);
            mpContinueButton.SetActiveRecursively(true);
        }

        string text = pEvent.Text;
        // Replace is case-sensitive, so both capitalisations of each placeholder are replaced. For
        // example, "%Target" and "%target" both become mcTarget.
        text = text.Replace("%Qualifier", mpGame.mcFlux);
        text = text.Replace("%Target", mpGame.mcTarget);

        text = text.Replace("%qualifier", mpGame.mcFlux);
        text = text.Replace("%target", mpGame.mcTarget);

        mpEventDescription.text = text;

        // The summary text gets the same four replacements as the description.
        text = pEvent.SummaryText;
        text = text.Replace("%Qualifier", mpGame.mcFlux);
        text = text.Replace("%Target", mpGame.mcTarget);

        text = text.Replace("%qualifier", mpGame.mcFlux);
        text = text.Replace("%target", mpGame.mcTarget);

        mpEventSummary.text = text;



        mpEventTitle.text = pEvent.Name;


        mpEventImage.spriteName = pEvent.ImagePath;
    }
    #endregion custom functions
    #endregion functions 




}
