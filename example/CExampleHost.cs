using System;
using System.Globalization;
using System.IO;
using PrecisionFramework.UI;
using UnityEngine;

/**
 *	The example host: plays the part of the Unity player. It registers the prefabs, as Unity's
 *	asset database would hold them, creates the start object and runs two frames after each move.
 */
public class CExampleHost
{
	public static readonly float FrameStep = 0.1f;

	private static readonly string[] maOverlays = { "EventOverlay", "SummaryOverlay", "QuitMenuOverlay" };

	private TextWriter mpOutput;

	public CExampleHost(TextWriter pOutput)
	{
		mpOutput = pOutput;
		EngineLoop.Reset();
		Time.deltaTime = FrameStep;

		Register("TitleScreen", typeof(CTitleScreen));
		Register("PoliticalPhaseScreen", typeof(CPoliticalPhaseScreen), true);
		Register("MilitaryPhaseScreen", typeof(CMilitaryPhaseScreen), true);
		Register("EndingScreen", typeof(CEndingScreen));
		Register("OutcomeScreen", typeof(COutcomeScreen));
		Register("SummaryOverlay", typeof(CSummeryOverlay));
		Register("EventOverlay", typeof(CEventOverlay));
		Register("QuitMenuOverlay", typeof(CQuitMenuGameOverlay), false, "quitButton", "rejectButton");
		Register("Components/smallPoliticalActionRebel", typeof(DragDropItem));
		Register("Components/smallMilitaryActionRebel", typeof(DragDropItem));
		Register("Components/smallPoliticalActionRegime");
		Register("Components/smallMilitaryActionRegime");

		new GameObject("GameManager").AddComponent<CGameManager>();
		EngineLoop.RunFrame();
	}

	private static void Register(string sPath, Type pScript = null, bool bActionsLabel = false, params string[] aButtons)
	{
		GameObject pPrefab = new GameObject(sPath.Substring(sPath.LastIndexOf('/') + 1));
		if (bActionsLabel)
		{
			// the phase screens' Actions/Event button reads "Actions" at first
			GameObject pLabel = new GameObject("showActionsorEventLabel");
			pLabel.AddComponent<UILabel>().text = "Actions";
			pLabel.transform.parent = pPrefab.transform;
		}
		// the buttons that its script does not look up
		foreach (string sButton in aButtons)
			new GameObject(sButton).transform.parent = pPrefab.transform;
		Resources.Register(sPath, pPrefab);
		if (pScript != null)
			pPrefab.AddComponent(pScript);
	}

	/**
	 *	Runs one move, then two frames
	 *
	 *	@return	false once the run has ended
	 */
	public bool Run(string sLine)
	{
		string[] aWords = sLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string sMove = aWords.Length > 0 ? aWords[0] : "";
		int nNeeded = sMove == "drag" ? 3 : (sMove == "show" || sMove == "quit" ? 1 : 2);
		if (aWords.Length < nNeeded)
		{
			mpOutput.WriteLine("moves: click NAME [MESSAGE], press NAME, drag FROM TO, wait SECONDS, show, quit");
			return true;
		}

		switch (sMove)
		{
		case "click":
			Input.pointer = Shown(aWords[1]);
			foreach (GameObject pObject in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			{
				if (pObject && pObject.activeInHierarchy)
					pObject.SendMessage(aWords.Length > 2 ? aWords[2] : "OnButtonPress");
			}
			break;
		case "press":
			Input.pointer = Shown(aWords[1]);
			Input.buttonHeld = true;
			EngineLoop.RunFrame();
			Input.buttonHeld = false;
			break;
		case "drag":
			Drag(aWords[1], aWords[2]);
			break;
		case "wait":
			for (float nTime = float.Parse(aWords[1], CultureInfo.InvariantCulture); nTime > FrameStep; nTime -= FrameStep)
				EngineLoop.RunFrame();
			break;
		case "show":
			// what a frame leaves on the screen
			EngineLoop.RunFrame();
			Show();
			return true;
		case "quit":
			return false;
		default:
			mpOutput.WriteLine("unknown move: " + sMove);
			return true;
		}

		// the frame of the move, then one in which what it opened sets itself up, as a player sees it
		for (int i = 0; i < 2 && !Application.quitRequested; i++)
			EngineLoop.RunFrame();
		return !Application.quitRequested;
	}

	// the shown object of that name (FindObjectsOfType gives only those), else the one GameObject.Find gives
	private static GameObject Shown(string sName)
	{
		foreach (GameObject pObject in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
		{
			if (pObject.name == sName)
				return pObject;
		}
		return GameObject.Find(sName);
	}

	// the card in slot FROM, or the card FROM, is pressed, carried over TO and released there
	private void Drag(string sFrom, string sTo)
	{
		GameObject pCard = GameObject.Find(sFrom);
		if (pCard.transform.childCount > 0)
			pCard = pCard.transform.GetChild(0).gameObject;

		DragDropItem pItem = pCard.GetComponent<DragDropItem>();
		if (pItem == null)
		{
			mpOutput.WriteLine(sFrom + " cannot be dragged");
			return;
		}

		Input.pointer = pCard;
		Input.buttonHeld = true;
		pItem.OnPress(true);
		EngineLoop.RunFrame();

		Input.pointer = GameObject.Find(sTo);
		Input.buttonHeld = false;
		pItem.OnPress(false);
	}

	/**
	 *	Prints the current screen and the shown overlays
	 */
	public void Show()
	{
		GameObject pScreen = CUIManager.GetCurrentScreen();
		mpOutput.WriteLine("screen " + pScreen.name);
		ShowTree(pScreen);
		foreach (string sOverlay in maOverlays)
		{
			if (CUIManager.IsActiveOverlay(sOverlay))
			{
				mpOutput.WriteLine("overlay " + sOverlay);
				ShowTree(CUIManager.GetOverlay(sOverlay));
			}
		}

		CTutorialHandler pTutorial = GameObject.Find("TutorialHandler").GetComponent<CTutorialHandler>();
		if (CGame.Instance.IsGameInitialized && pTutorial.TutorialActive)
			mpOutput.WriteLine("tutorial step " + pTutorial.CurrentTutorial);
	}

	// each active object with a label, a sprite or a playing animation, and each slot's card
	private void ShowTree(GameObject pObject)
	{
		string sName = "  " + pObject.name + ": ";
		UILabel[] aLabels = pObject.GetComponents<UILabel>();
		UISprite[] aSprites = pObject.GetComponents<UISprite>();
		UISpriteAnimation[] aSpriteAnimations = pObject.GetComponents<UISpriteAnimation>();
		Animation[] aAnimations = pObject.GetComponents<Animation>();

		if (aLabels.Length > 0)
			mpOutput.WriteLine(sName + "\"" + aLabels[0].text + "\"");
		else if (aSpriteAnimations.Length > 0)
		{
			if (aSpriteAnimations[0].isPlaying)
				mpOutput.WriteLine(sName + "playing");
		}
		else if (aSprites.Length > 0 || pObject.name.EndsWith("Sprite"))
		{
			// an object the scene names a sprite is one, even when the scripts only show or hide it
			string sSprite = aSprites.Length > 0 ? aSprites[0].spriteName : "";
			mpOutput.WriteLine(sName + "sprite " + sSprite + " scale y " +
			                   pObject.transform.localScale.y.ToString("0.#", CultureInfo.InvariantCulture));
		}
		if (aAnimations.Length > 0)
			mpOutput.WriteLine(sName + "animation " + aAnimations[0].playing);

		for (int i = 0; i < pObject.transform.childCount; i++)
		{
			GameObject pChild = pObject.transform.GetChild(i).gameObject;
			CPoliticalCard pPolitical = pChild.GetComponent<CPoliticalCard>();
			CMilitaryCard pMilitary = pChild.GetComponent<CMilitaryCard>();
			if (pPolitical != null)
				mpOutput.WriteLine(sName + "card " + pPolitical.mpCardInfo.Name);
			else if (pMilitary != null)
				mpOutput.WriteLine(sName + "card " + pMilitary.mpCardInfo.Name);
			else if (pChild.active)
				ShowTree(pChild);
		}
	}
}
