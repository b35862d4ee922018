using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// the game is one singleton in one scene: the tests take turns
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/**
 *	Base of the tests: each one plays a new run of the program in the example host
 */
public class CHostTest
{
	protected CExampleHost mpHost;
	protected StringWriter mpOutput = new StringWriter();

	public CHostTest()
	{
		// Clears the private singleton so each test builds a fresh CGame. Without it, one test's
		// game state would carry into the next.
		typeof(CGame).GetField("mpInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		mpHost = new CExampleHost(mpOutput);
	}

	protected static CGame Game
	{
		get { return CGame.Instance; }
	}

	protected static GameData Data
	{
		get { return CStatsParser.LoadedGameData; }
	}

	/// <summary>
	/// Only the host's answer to the last move is returned. With no moves at all it is true.
	/// </summary>
	protected bool Run(params string[] aMoves)
	{
		bool bRunning = true;
		foreach (string sMove in aMoves)
			bRunning = mpHost.Run(sMove);
		return bRunning;
	}

	protected static string Text(string sName)
	{
		return GameObject.Find(sName).GetComponent<UILabel>().text;
	}

	/// <summary>
	/// The slot holds its card as its first child.
	/// </summary>
	protected static T Card<T>(string sSlot) where T : Component
	{
		return GameObject.Find(sSlot).transform.GetChild(0).GetComponent<T>();
	}

	protected static void SetPoliticalCard(string sSlot, string sType, string sTarget, int nValue)
	{
		Card<CPoliticalCard>(sSlot).mpCardInfo = new PoliticalCardInfo { Name = sType, Faction = "FSA", Type = sType, Target = sTarget, Value = nValue };
	}

	protected static void SetMilitaryCard(string sSlot, string sType, int nDamage, int nResilience, int nCost, int nCasualties = 0, int nDisaster = 0)
	{
		MilitaryCardInfo pInfo = new MilitaryCardInfo { Name = sType, Faction = "FSA", Type = sType, Damage = nDamage, Resiliance = nResilience, Cost = nCost, Casualties = nCasualties, Disaster = nDisaster };
		Card<CMilitaryCard>(sSlot).Initialise(pInfo, 0, 0, 0);
	}

	// a new game, without the tutorial
	protected void NewGame()
	{
		Run("click playButton");
		Game.TutorialHandler.TutorialActive = false;
	}

	protected void ToMilitaryPhase()
	{
		NewGame();
		// This is End Phase, then wait 5 for the political fight to play out, then the summary,
		// then accept into the military phase.
		Run("click showEndPhaseorConfirmButton", "wait 5", "click showEndPhaseorConfirmButton", "click acceptButton");
	}

	protected void ToWeekTwo()
	{
		ToMilitaryPhase();
		// These are the same steps for the military fight, which needs wait 7.
		Run("click showEndPhaseorConfirmButton", "wait 7", "click showEndPhaseorConfirmButton");
		// the regime so far ahead that week 2 brings no peace event
		Game.CurrentSASupport = CGame.TotalSupport;
		Run("click acceptButton");
	}
}
