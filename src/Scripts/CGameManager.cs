using PrecisionFramework.UI;
using UnityEngine;

/**
 *	Start script, on the first object of the game: creates the tutorial handler, shows the
 *	title screen and runs the game's rules every frame
 */
public class CGameManager : MonoBehaviour
{
	/**
	 *	Start call to create the game's parts
	 */
	public void Start()
	{
		new GameObject("TutorialHandler").AddComponent<CTutorialHandler>();
		CUIManager.SetActiveScreenWithReload("TitleScreen");
	}

	/**
	 *	Update call
	 */
	public void Update()
	{
		CGame.Instance.Update();
	}
}
