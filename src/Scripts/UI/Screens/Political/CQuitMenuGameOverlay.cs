using PrecisionFramework.UI;
using UnityEngine;

/**
 *	Class to handle the quit menu overlay functionality
 */
public class CQuitMenuGameOverlay : CGameScreen
{
	private UILabel mpQuitGameLabel = null;
	private UILabel mpQuitMenuLabel = null;

	/// <summary>
	/// One-shot flag. OnEnable sets it, and the next Update picks the labels and clears it.
	/// </summary>
	private bool mbIsScreenActive = false;
	private bool mbIsInGame = false;

    /**
     *	Pre-assign variables
     */
    public CQuitMenuGameOverlay()
    {
        mbIsScreenActive = false;
        mbIsInGame = false;
    }

	/**
	 *	Awake call to map all references
	 */
	public void Awake()
	{
        MapPointers();
	}

	/**
	 *	Start call to init
	 */
	public void Start()
	{
	}

	/**
	 *	Called when enabled
	 */
    private void OnEnable()
    {
        mbIsScreenActive = true;
    }
	
	/**
	 *	Update call
	 */
    public void Update()
	{
		if(mbIsScreenActive)
		{
			// Over the title screen, quit exits the application; during a game, it returns to the
			// title screen.
			if(CUIManager.IsActiveScreen("TitleScreen"))
			{
				mpQuitMenuLabel.gameObject.active = false;
				mpQuitGameLabel.gameObject.active = true;
				mbIsInGame = false;
			}
			else
			{
				mpQuitGameLabel.gameObject.active = false;
				mpQuitMenuLabel.gameObject.active = true;
				mbIsInGame = true;
			}
			// Cleared so the labels are chosen once per enable, not every frame.
			mbIsScreenActive = false;
		}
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
		if(Physics.Raycast(ray, out hit))
		{
			switch(hit.collider.gameObject.name)
			{
				case "quitButton":
					if(!mbIsInGame)
					{
						//we are in main menu, so quit game
						switch(Application.platform)
						{
							case RuntimePlatform.Android:
								Application.Quit();
							break;
							case RuntimePlatform.OSXPlayer:
							case RuntimePlatform.WindowsPlayer:
								Application.Quit();
							break;
						};
					}
					else
					{
						//We are in the game, so quit to menu
						CUIManager.HideOverlay("QuitMenuOverlay");
						
						CGame gameInstance = CGame.Instance;
            
            // Same teardown as the outcome screen's exit: clear every game callback, reload the
            // title screen, then mark the game uninitialised.
            gameInstance.GameState = EGameState.ETitleScreen;
            gameInstance.onCasualtiesUpdate = null;
			gameInstance.onEndPhase = null;
			gameInstance.onFSAMilitaryCardsSetup = null;
			gameInstance.onFSAPoliticalCardsSetup = null;
			gameInstance.onSAMilitaryCardsSetup = null;
			gameInstance.onSAPoliticalCardsSetup = null;
			gameInstance.onWeekUpdate = null;
            
            CUIManager.SetActiveScreenWithReload("TitleScreen");
            gameInstance.IsGameInitialized = false;
					}
					break;
				case "rejectButton":
					CUIManager.HideOverlay("QuitMenuOverlay");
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
     *	Maps Variables
     */
    private void MapPointers()
    {
        Transform panel = this.transform.FindChild("UI Panel").FindChild("Anchor - Center");
        mpQuitGameLabel = panel.FindChild("quitGameText").gameObject.GetComponent<UILabel>();
        mpQuitMenuLabel = panel.FindChild("quitMenuText").gameObject.GetComponent<UILabel>();

        // Resize Background Black Alpha
        Transform alpha = this.transform.FindChild("Background")
                                   .FindChild("Anchor - Center")
                                   .FindChild("Background-Alpha");
        // Half-transparent dimming layer behind the menu.
        alpha.GetComponent<UISprite>().alpha = 0.5f;
        // Scaled to the screen size in pixels at Awake; later resolution changes are not followed.
        alpha.localScale = new Vector3(Screen.width, Screen.height, 0);

    }
    
    /**
     *	Hide initial assets
     */
    private void HideInitialAssets()
    {
    }
}
