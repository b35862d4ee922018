using PrecisionFramework.UI;
using UnityEngine;

public class CEndingScreen : CGameScreen
{
    #region members

    private GameEnding mCurrentEnding;
    private UIButton mpForward;
    private UILabel mpText;
    private UILabel mpTitle;
    private UILabel mpCasualties;
    private UILabel mpWeek;
    private UISprite mpImage;
    // Pointer to the game singleton class.
    private CGame mpGame;

    #endregion members 

    #region functions

    // Default constructor.
    public CEndingScreen()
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
        Transform panel = transform.FindChild(
            "UI Panel"
        );

        // The ending image is the first child of gameOverPanel, whatever that child is named.
        mpImage = panel.FindChild(
            "Anchor - Center"
        ).FindChild(
            "gameOverPanel"
        ).GetChild(
            0
        ).gameObject.GetComponent<UISprite>();

        mpText = panel.FindChild(
            "Anchor - Bottom"
        ).FindChild(
            "gameOverTextPanel"
        ).FindChild(
            "gameOverTextLabel"
        ).gameObject.GetComponent<UILabel>();

        mpTitle = panel.FindChild(
            "Anchor - Top"
        ).FindChild(
            "titleLabel"
        ).gameObject.GetComponent<UILabel>();

        mpForward = panel.FindChild(
            "Anchor - Right"
        ).FindChild(
            "scrollForwardEndingButton"
        ).gameObject.GetComponent<UIButton>();

        mpCasualties = panel.FindChild(
            "Anchor - Top Right"
        ).FindChild(
            "weekAndCasualties"
        ).FindChild(
            "casualtiesAmountLabel"
        ).gameObject.GetComponent<UILabel>(
        );

        mpWeek = panel.FindChild(
            "Anchor - Top Right"
        ).FindChild(
            "weekAndCasualties"
        ).FindChild(
            "weekAmountLabel"
        ).gameObject.GetComponent<UILabel>(
        );

        // Plain assignment replaces any handler CGame held before, so while this screen lives,
        // week and casualty updates go only to its labels.
        mpGame.onWeekUpdate = new CGame.OnWeekUpdate(UpdateWeek);
        mpGame.onCasualtiesUpdate = new CGame.OnCasualtiesUpdate(UpdateCasualities);
    }
    /// <summary>
    /// Method called on the first update frame after object instantiation
    /// @param void
    /// @return void
    /// </summary>
    public void Start()
    {
        // Start runs only once, so SetEnding must be called before it; the ending is shown only if
        // this is the active screen at that moment.
        if (CUIManager.IsActiveScreen("EndingScreen"))
        {
            mpImage.spriteName = mCurrentEnding.ImagePath;
            mpImage.MarkAsChanged();
            // Resizes the sprite to the native size of the newly set image.
            mpImage.MakePixelPerfect();

            mpText.text = mCurrentEnding.Text;
            mpTitle.text = mCurrentEnding.Name;            
        }
    }
    /// <summary>
    /// Method called when object becomes active.
    /// @param void
    /// @return void
    /// </summary>
    public void OnEnable()
    {
    }
    /// <summary>
    /// Only stores the ending. It is shown in Start, so calling this after Start does not change
    /// what is on screen.
    /// </summary>
    public void SetEnding(GameEnding ending)
    {
        mCurrentEnding = ending;
    }
    /// <summary>
    /// Update is called every frame
    /// @param void
    /// @return void
    /// </summary>
    public void Update()
    {
      
    }


    void UpdateCasualities(int Casualties)
    {
        mpCasualties.text = Casualties.ToString();
    }
    void UpdateWeek(int Week)
    {
      mpWeek.text = Week.ToString();
    }

    public override void OnClick()
    {}

    public override void OnMouseOver()
    {}

    public override void OnMouseOut()
    {}

    /// <summary>
    /// Method called to determine which buttons are pressed.
    /// @param void
    /// @return void
    /// </summary>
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
                case "scrollForwardEndingButton":
                    // The forward button moves the game on to the outcome phase; no other object
                    // on this screen reacts to a press.
                    mpGame.GameState = EGameState.EOutcomePhase;
                break;
                default:
                break;
            }
        }
    }

    public override void OnRelease()
    {}

    public override void OnDoubleClick()
    {}

    #endregion functions 
}
