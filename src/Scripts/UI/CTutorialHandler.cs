using PrecisionFramework.UI;
using UnityEngine;

/**
 *	Runs the tutorial of a new player's first game, one popup a step in the phase's tutorial layer.
 *	The political steps are 0 to 8, the military ones 9 to 15; Fight opens at steps 7 and 14,
 *	and the end of a fight shows the step after it.
 */
public class CTutorialHandler : MonoBehaviour
{
	/// <summary>
	/// Step that waits for Fight in the political phase; the next button stops before it.
	/// </summary>
	public static readonly ushort PoliticalFightTutorial = 7;
	private static readonly ushort mnFirstMilitaryTutorial = 9;
	/// <summary>
	/// Step that waits for Fight in the military phase; the military screen blocks its own buttons
	/// until this step.
	/// </summary>
	public static readonly ushort MilitaryFightTutorial = 14;

	private bool mbTutorialActive = true;
	private ushort mnCurrentTutorial = 0;
	private GameObject mpShownTutorial = null;

	public bool TutorialActive
	{
		get { return mbTutorialActive; }
		set { mbTutorialActive = value; }
	}

	public ushort CurrentTutorial
	{
		get { return mnCurrentTutorial; }
	}

	/**
	 *	Shows the popup of the given step and hides the one shown before
	 *
	 *	@param	nTutorial	The step to show
	 */
	public void ActivateTutorial(ushort nTutorial)
	{
		// Hides the previous step first, so at most one popup is shown at a time.
		DisableAllTutorials();

		// Steps below 9 sit under the political layer and the rest under the military one, so step
		// 12 is "tutorial12" in MilitaryTutorialLayer.
		string sLayer = nTutorial < mnFirstMilitaryTutorial ? "PoliticalTutorialLayer" : "MilitaryTutorialLayer";
		mpShownTutorial = GameObject.Find(sLayer).transform.FindChild("tutorial" + nTutorial).gameObject;
		mpShownTutorial.active = true;
		mnCurrentTutorial = nTutorial;
	}

	public void InitializePoliticalPhaseTutorials()
	{
		ActivateTutorial(0);
	}

	public void InitializeMilitaryPhaseTutorials()
	{
		ActivateTutorial(mnFirstMilitaryTutorial);
	}

	/**
	 *	Hides the step shown
	 */
	public void DisableAllTutorials()
	{
		// Null until the first step has been shown.
		if(mpShownTutorial)
		{
			mpShownTutorial.active = false;
		}
	}

	/**
	 *	Handles button press events through raycasting: the shown step's next button
	 */
	public void OnButtonPress()
	{
		// Once this is cleared, for example on moving to the summary, the next button does
		// nothing.
		if(!mbTutorialActive)
		{
			return;
		}

		Ray ray = CUIManager.mpCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit))
		{
			switch(hit.collider.gameObject.name)
			{
			case "nextTutorialButton":
				// the steps that wait for Fight, and those after a fight, have no next button
				if(mnCurrentTutorial < PoliticalFightTutorial ||
				   (mnCurrentTutorial >= mnFirstMilitaryTutorial && mnCurrentTutorial < MilitaryFightTutorial))
				{
					// Example: at step 13 this shows step 14, the military Fight step.
					ActivateTutorial((ushort)(mnCurrentTutorial + 1));
				}
				break;
			default:
				break;
			}
		}
	}
}
