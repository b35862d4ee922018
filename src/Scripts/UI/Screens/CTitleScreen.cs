using PrecisionFramework.UI;
using UnityEngine;

/**
 *	Title Screen: starts a game, or opens the quit menu
 */
public class CTitleScreen : CGameScreen
{
	private CGame mpGame = null;

	/**
	 *	Pre-assign variables
	 */
	public CTitleScreen()
	{
		mpGame = CGame.Instance;
	}

	/**
	 *	Update call
	 */
	public void Update()
	{
		if(Input.GetMouseButton(0))
		{
			base.OnPress();
			this.OnPress();
		}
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
			case "exitButtonTitleScreen":
				CUIManager.ShowOverlay("QuitMenuOverlay");
				break;
			default:
				break;
			}
		}
	}

	/**
	 *	Handles button press events through raycasting
	 */
	public void OnButtonPress()
	{
		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit))
		{
			switch(hit.collider.gameObject.name)
			{
			case "playButton":
				mpGame.InitializeGame();
				CUIManager.SetActiveScreenWithReload("PoliticalPhaseScreen");
				break;
			default:
				break;
			}
		}
	}
}
