using PrecisionFramework.UI;
using UnityEngine;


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
        mbSetEvent = true;
    }

    /// <summary>
    /// Update is called every frame
    /// @param void
    /// @return void
    /// </summary>
    public void Update()
    {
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
        Ray temp = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        // Initialise a holder for a potential hit.
        RaycastHit tempHit;

        // Determine if the ray has hit an object, if so get that object.
        if (Physics.Raycast(temp, out tempHit))
        {
            switch (tempHit.collider.gameObject.name)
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
        Ray temp = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
        // Initialise a holder for a potential hit.
        RaycastHit tempHit;

        // Determine if the ray has hit an object, if so get that object.
        if (Physics.Raycast(temp, out tempHit))
        {
            switch (tempHit.collider.gameObject.name)
            {
                case "acceptButton":
                    CUIManager.HideOverlay("EventOverlay");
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
                    mpGame.GameState = EGameState.EPeacePhase;

                    break;

                case "rejectButton":
                    
                    mpGame.AddCombatStats("support", "rebels", mCurrentEvent.Value, "-");
                    CUIManager.HideOverlay("EventOverlay");
                    break;


                case "continueEventButton":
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
        Transform io_Panel = transform.FindChild(
            "UI Panel"
        ).FindChild(
            "Anchor - Center"
        );


        // Get the buttons.
        mpAcceptButton = io_Panel.FindChild(
           "acceptButton"
        ).gameObject;
        mpRejectButton = io_Panel.FindChild(
           "rejectButton"
        ).gameObject;
        mpContinueButton = io_Panel.FindChild(
            "continueEventButton"
        ).gameObject;


       
        // Get the event panel.
        io_Panel = io_Panel.FindChild(
            "event"
        );

        // Get the event labels.
        mpEventTitle = io_Panel.FindChild(
            "eventName"
        ).gameObject.GetComponent<UILabel>();

        mpEventImage = io_Panel.FindChild(
           "eventImage"
        ).gameObject.GetComponent<UISprite>();

        mpEventDescription = io_Panel.FindChild(
           "eventText"
        ).gameObject.GetComponent<UILabel>();

        mpEventSummary = io_Panel.FindChild(
            "eventSummary"
        ).gameObject.GetComponent<UILabel>();

        io_Panel = transform.FindChild(
            "Background"
        ).FindChild(
            "Anchor - Center"
        ).FindChild(
            "Background-Alpha"
        );

        io_Panel.GetComponent<UISprite>().alpha = 0.5f;
        io_Panel.localScale = new Vector3(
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
        mCurrentEvent = pEvent;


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

        string temp = pEvent.Text;
        temp = temp.Replace("%Qualifier", mpGame.mcFlux);
        temp = temp.Replace("%Target", mpGame.mcTarget);

        temp = temp.Replace("%qualifier", mpGame.mcFlux);
        temp = temp.Replace("%target", mpGame.mcTarget);

        mpEventDescription.text = temp;

        temp = pEvent.SummaryText;
        temp = temp.Replace("%Qualifier", mpGame.mcFlux);
        temp = temp.Replace("%Target", mpGame.mcTarget);

        temp = temp.Replace("%qualifier", mpGame.mcFlux);
        temp = temp.Replace("%target", mpGame.mcTarget);

        mpEventSummary.text = temp;



        mpEventTitle.text = pEvent.Name;


        mpEventImage.spriteName = pEvent.ImagePath;
    }
    #endregion custom functions
    #endregion functions 




}
