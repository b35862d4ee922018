/*
 * Checks the single rules behind the jobs, calling CGame directly where it can. These rules are
 * AddCombatStats with its target and flux words, support limits and endings, SelectEvent on
 * made-up events, and the fights and draws with fixed cards. Each test begins with NewGame or
 * ToMilitaryPhase from CHostTest, then sets fields or cards so the expected numbers follow from
 * the arguments alone. Random choices are checked by repeating the call.
 */
using System.Collections.Generic;
using System.Linq;
using PrecisionFramework;
using PrecisionFramework.UI;
using UnityEngine;
using Xunit;

/**
 *	The rules that the jobs rest on
 */
public class CRuleTests : CHostTest
{
	[Fact]
	public void CombatStatsReachTheirTargets()
	{
		NewGame();

		// The target words "player" and "rebels" name the rebels, and "enemy" and "regime" name
		// the regime. mcTarget records the side reached by the last call.
		Game.AddCombatStats("attack", "player", 5);
		Assert.Equal(5, Game.mpRebels.mnBonusAttack);
		Assert.Equal(0, Game.mpRegime.mnBonusAttack);
		Assert.Equal("Rebels", Game.mcTarget);

		// The "-" flux makes the value negative and is recorded as Lost, and "both" gives each
		// side -3.
		Game.AddCombatStats("resilience", "both", 3, "-");
		Assert.Equal(-3, Game.mpRebels.mnBonusDefence);
		Assert.Equal(-3, Game.mpRegime.mnBonusDefence);
		Assert.Equal("Both", Game.mcTarget);
		Assert.Equal("Lost", Game.mcFlux);

		// "card" adds its value to the rebels' list of bonus cards, "hand" raises the hand bonus,
		// "nofly" sets the flag on its target with a value of 0, and "cost" adds to the cost
		// bonus.
		Game.AddCombatStats("card", "rebels", 1);
		Game.AddCombatStats("hand", "player", 2);
		Game.AddCombatStats("nofly", "enemy", 0);
		Game.AddCombatStats("cost", "regime", 4);
		Assert.Equal(new List<int> { 1 }, Game.mpRebels.mlBonusCards);
		Assert.Equal(2, Game.mpRebels.mnBonusHand);
		Assert.True(Game.mpRegime.mbNoFly);
		Assert.Equal(4, Game.mpRegime.mnBonusCost);
		Assert.Equal("Regime", Game.mcTarget);
	}

	[Fact]
	public void EitherTargetAndFluxFallOnBothSides()
	{
		NewGame();
		HashSet<string> lTargets = new HashSet<string>();
		HashSet<string> lFluxes = new HashSet<string>();
		// Sixty calls with "either" for both target and flux must reach both sides and both
		// fluxes; a run that misses one fails.
		for (int i = 0; i < 60; i++)
		{
			Game.AddCombatStats("attack", "either", 1, "either");
			lTargets.Add(Game.mcTarget);
			lFluxes.Add(Game.mcFlux);
		}

		Assert.Equal(new HashSet<string> { "Rebels", "Regime" }, lTargets);
		Assert.Equal(new HashSet<string> { "Lost", "Gained" }, lFluxes);
	}

	[Fact]
	public void EventSupportWaitsUntilTheEventIsContinued()
	{
		NewGame();
		int nSupport = Game.CurrentFSASupport;

		// The fifth argument holds the support change back until the event overlay's continue is
		// clicked, which applies the -10 and closes the overlay.
		Game.AddCombatStats("support", "rebels", 10, "-", true);
		Assert.Equal(nSupport, Game.CurrentFSASupport);

		CUIManager.ShowOverlay("EventOverlay");
		Run("click continueEventButton");
		Assert.Equal(nSupport - 10, Game.CurrentFSASupport);
		Assert.False(CUIManager.IsActiveOverlay("EventOverlay"));
	}

	[Fact]
	public void SupportIsCappedAndARegimeWithoutSupportFalls()
	{
		NewGame();
		// A gain of 1000 stops at CGame.TotalSupport.
		Game.AddCombatStats("support", "player", 1000);
		Assert.Equal(CGame.TotalSupport, Game.CurrentFSASupport);

		Game.mnOutcomeChaos = Game.mnOutcomeBreakup = Game.mnOutcomeSectarian = Game.mnOutcomeIslamic = Game.mnOutcomeRegional = -1000;
		// With every outcome value at -1000, the regime's fall to zero support gives ending 0 and
		// its effect.
		Game.AddCombatStats("support", "regime", 1000, "-");
		Run("show");
		Assert.True(CUIManager.IsActiveScreen("EndingScreen"));
		Assert.Equal(Data.Endings[0].Name, Text("titleLabel"));
		Assert.Same(Data.EndingEffects[0], Game.mpEndingEffect);

		// no outcome drawn: the war ends at once
		Run("click scrollForwardEndingButton", "show");
		Assert.Equal("The Syrian Civil War Has Ended", Text("titleLabel"));
	}

	[Fact]
	public void PeaceComesOnlyWhenTheRebelsAreFarEnoughAhead()
	{
		NewGame();
		GameEvent pOther = new GameEvent { Type = "support", Week = 1, Chance = 0 };
		GameEvent pPeace = new GameEvent { Type = "peace", Week = 1, Chance = 1, ComparisionPercentage = 0 };
		// pLater, of week 2, is not returned in these calls despite its chance of 1000.
		GameEvent pLater = new GameEvent { Type = "support", Week = 2, Chance = 1000 };
		GameEvent[] aEvents = { pOther, pPeace, pLater };

		// With rebels at 99 against the regime's 100, none of twenty calls picks the peace event,
		// and pOther comes back despite its chance of 0.
		Game.mpRebels.mnSupport = 99;
		Game.mpRegime.mnSupport = 100;
		for (int i = 0; i < 20; i++)
			Assert.Same(pOther, Game.SelectEvent(aEvents));

		// At 100 against 100, the peace event is chosen in all twenty calls, so a
		// ComparisionPercentage of 0 is met once rebel support reaches the regime's.
		Game.mpRebels.mnSupport = 100;
		for (int i = 0; i < 20; i++)
			Assert.Same(pPeace, Game.SelectEvent(aEvents));
	}

	[Fact]
	public void RegimeNeutraliseCancelsTheRebelCard()
	{
		NewGame();
		// The regime neutralises both slots but the rebels fill only slot 1. The 10 support is
		// cancelled, and only slot 1's neutralise animation plays.
		Run("drag deckActionContainer01 rebelActionContainer01");
		SetPoliticalCard("rebelActionContainer01", "support", "player", 10);
		SetPoliticalCard("regimeActionContainer01", "neutralise", "rebels", 0);
		SetPoliticalCard("regimeActionContainer02", "neutralise", "rebels", 0);

		Run("click showEndPhaseorConfirmButton", "wait 5");
		Assert.Equal(Data.FSASupport, Game.CurrentFSASupport);
		Assert.True(Utilities.Search(GameObject.Find("PPrebelAnim1").transform, "neutraliseAnimationSprite").GetComponent<UISpriteAnimation>().isPlaying);
		Assert.False(Utilities.Search(GameObject.Find("PPrebelAnim2").transform, "neutraliseAnimationSprite").GetComponent<UISpriteAnimation>().isPlaying);
	}

	[Fact]
	public void MilitaryFightHonoursStrongTypesNeutraliseCasualtiesAndDisaster()
	{
		ToMilitaryPhase();
		// The rebels fill slots 1 to 3, so regime slot 4 faces no card.
		for (int i = 1; i <= 3; i++)
			Run("drag deckActionContainer0" + i + " rebelActionContainer0" + i);
		SetMilitaryCard("rebelActionContainer01", "G", 10, 5, 2, 5);      // ground beats anti-air
		SetMilitaryCard("regimeActionContainer01", "AA", 8, 4, 3, 5);
		SetMilitaryCard("rebelActionContainer02", "A", 12, 3, 1);         // anti-air beats air
		SetMilitaryCard("regimeActionContainer02", "AA", 8, 2, 1);
		SetMilitaryCard("rebelActionContainer03", "N", 0, 0, 1, 50);      // neutralise: no damage, no casualties
		SetMilitaryCard("regimeActionContainer03", "G", 20, 0, 2, 50);
		SetMilitaryCard("regimeActionContainer04", "A", 7, 1, 0, 10, 100);
		int nRebels = Game.CurrentFSASupport;
		int nRegime = Game.CurrentSASupport;
		int nCasualties = Game.Casualties;

		Run("click showEndPhaseorConfirmButton", "wait 7");
		// The rebels pay 2 + 1 + 1. They take 8 - 3 = 5 in slot 2, where anti-air beats their air,
		// plus the full 7 of the unopposed aircraft in slot 4; the anti-air in slot 1 does nothing
		// against their ground card.
		Assert.Equal(nRebels - (2 + 1 + 1) - ((8 - 3) + 7), Game.CurrentFSASupport);
		// The regime pays 3 + 1 + 2 + 0 and takes only 10 - 4 = 6, from slot 1.
		Assert.Equal(nRegime - (3 + 1 + 2) - (10 - 4), Game.CurrentSASupport);
		Assert.True(Utilities.Search(GameObject.Find("MPregimeAnim3").transform, "neutraliseAnimationSprite").GetComponent<UISpriteAnimation>().isPlaying);
		// Slot 3's neutralise voids both cards there, so their 50 and 50 casualties are not
		// counted: 5 + 5 from slot 1 and 10 from slot 4 make the 20.
		Assert.Equal(nCasualties + 10 + 10, Game.Casualties);

		// a disaster chance of 100 brings the disaster next week, its casualties multiplied
		Run("click showEndPhaseorConfirmButton", "click acceptButton");
		Assert.Equal("disaster", Game.mCurrentEvent.SubType);
		// The expected total adds the fight's 20 and (int)(20 × DisasterModifier); a modifier of
		// 1.5 would add 30 more.
		Assert.Equal(nCasualties + 20 + (int)(20 * Data.DisasterModifier), Game.Casualties);
	}

	[Fact]
	public void DrawsKeepToWeekCostAndCopies()
	{
		NewGame();
		List<PoliticalCardInfo> lPolitical = Enumerable.Range(1, 4).Select(i => Card<CPoliticalCard>("deckActionContainer0" + i).mpCardInfo).ToList();
		// The opening political hand must not hold FSAPoliticalCards[0], and its four cards must
		// all differ.
		Assert.DoesNotContain(Data.FSAPoliticalCards[0], lPolitical);
		Assert.Equal(4, lPolitical.Distinct().Count());

		MilitaryCardInfo pAntiAir = Data.FSAMilitaryCards.First(c => c.Type == "AA");
		Run("click showEndPhaseorConfirmButton", "wait 5", "click showEndPhaseorConfirmButton");
		// A support of 12 caps the cost of the drawn cards, and moving the anti-air card to week 2
		// keeps it out of the draw made by accept.
		Game.mpRebels.mnSupport = 12;
		pAntiAir.Week = 2;
		// The finally puts the card's week back even if the accept throws, so later reads of the
		// same Data see week 1.
		try
		{
			Run("click acceptButton");
		}
		finally
		{
			pAntiAir.Week = 1;
		}

		List<MilitaryCardInfo> lMilitary = Enumerable.Range(1, 8).Select(i => Card<CMilitaryCard>("deckActionContainer0" + i).mpCardInfo).ToList();
		Assert.DoesNotContain(pAntiAir, lMilitary);
		Assert.All(lMilitary, c => Assert.True(c.Cost <= 12));
		// No card may appear more often than its NumberAppearing.
		Assert.All(lMilitary.GroupBy(c => c), g => Assert.True(g.Count() <= g.Key.NumberAppearing));
	}

	[Fact]
	public void RegimeAnswersBonusAntiAirWithAircraftUnlessNoFly()
	{
		MilitaryCardInfo pAntiAir = Data.FSAMilitaryCards[1];
		NewGame();
		Run("click showEndPhaseorConfirmButton", "wait 5", "click showEndPhaseorConfirmButton");
		// A bonus card of 1 deals FSAMilitaryCards[1], an anti-air card, into deck slot 1, and the
		// regime answers with at least one aircraft.
		Game.AddCombatStats("card", "player", 1);
		Run("click acceptButton");
		Assert.Equal("AA", pAntiAir.Type);
		Assert.Same(pAntiAir, Card<CMilitaryCard>("deckActionContainer01").mpCardInfo);
		Assert.Contains(Enumerable.Range(1, 4), i => Card<CMilitaryCard>("regimeActionContainer0" + i).mpCardInfo.Type == "A");

		// These moves finish week one, close the week-two event and reach the week-two military
		// draw.
		Run("click showEndPhaseorConfirmButton", "wait 7", "click showEndPhaseorConfirmButton", "click acceptButton",
		    "click continueEventButton", "click showEndPhaseorConfirmButton", "wait 5", "click showEndPhaseorConfirmButton");
		Game.AddCombatStats("card", "player", 1);
		// With nofly set on the regime, its hand holds no aircraft.
		Game.AddCombatStats("nofly", "regime", 0);
		Run("click acceptButton");
		Assert.DoesNotContain(Enumerable.Range(1, 4), i => Card<CMilitaryCard>("regimeActionContainer0" + i).mpCardInfo.Type == "A");

		// more anti-air than the regime has aircraft
		// the regime so far ahead that week 3 brings no peace event
		Game.CurrentFSASupport = 80;
		Game.CurrentSASupport = CGame.TotalSupport;
		Run("click showEndPhaseorConfirmButton", "wait 7", "click showEndPhaseorConfirmButton", "click acceptButton",
		    "click continueEventButton", "click showEndPhaseorConfirmButton", "wait 5", "click showEndPhaseorConfirmButton");
		// With three bonus anti-air cards, the aircraft across the regime's four slots must equal
		// the total NumberAppearing of its aircraft cards.
		for (int i = 0; i < 3; i++)
			Game.AddCombatStats("card", "player", 1);
		Run("click acceptButton");
		int nAircraft = Data.SAMilitaryCards.Where(c => c.Type == "A").Sum(c => c.NumberAppearing);
		Assert.Equal(nAircraft, Enumerable.Range(1, 4).Count(i => Card<CMilitaryCard>("regimeActionContainer0" + i).mpCardInfo.Type == "A"));
	}
}
