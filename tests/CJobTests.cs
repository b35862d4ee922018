/*
 * Drives whole game jobs through the example host with the base class's text moves ("click",
 * "press", "drag", "wait" and "show") and checks screens, labels, animations and CGame state after
 * each step. Each test starts from the fresh run that CHostTest builds and reaches its phase with
 * NewGame, ToMilitaryPhase or ToWeekTwo. Where a result would rest on the random deal, the test
 * overwrites the cards in the slots with SetPoliticalCard or SetMilitaryCard before the fight is
 * confirmed. Most expected values are read from the loaded GameData, so the checks follow the data
 * rather than fixed numbers.
 */
using System.Linq;
using PrecisionFramework;
using PrecisionFramework.UI;
using UnityEngine;
using Xunit;

/**
 *	One test a job, driven through the example host as a player would
 */
public class CJobTests : CHostTest
{
	[Fact]
	public void StartShowsTheTitleScreen()
	{
		// The output of the show move must open with the title screen's entry.
		Run("show");

		Assert.True(CUIManager.IsActiveScreen("TitleScreen"));
		Assert.StartsWith("screen TitleScreen", mpOutput.ToString());
	}

	[Fact]
	public void NewGameOpensThePoliticalPhaseOfWeekOne()
	{
		Run("click playButton");

		Assert.True(CUIManager.IsActiveScreen("PoliticalPhaseScreen"));
		// The label shows the loaded week plus one, so a Data.Week of 0 reads "1".
		Assert.Equal((Data.Week + 1).ToString(), Text("weekAmountLabel"));
		Assert.Equal(Data.Casualties.ToString(), Text("casualtiesAmountLabel"));
		Assert.Equal(Data.PoliticalEvents[0].Name, Text("eventTitleLabel"));
		// The political hand fills deck slots 01 to 04, and the regime gets two cards, in its
		// slots 01 and 02.
		for (int i = 1; i <= 4; i++)
			Assert.NotNull(Card<CPoliticalCard>("deckActionContainer0" + i));
		Assert.NotNull(Card<CPoliticalCard>("regimeActionContainer01"));
		Assert.NotNull(Card<CPoliticalCard>("regimeActionContainer02"));
		// The meter heights grow linearly with support. For an FSASupport of 100, the bottom
		// meter's y scale is 132 × (100 / 250 × 0.845 + 0.045) = 50.556, compared to three decimal
		// places.
		Assert.Equal(132f * ((float)Data.FSASupport / 250f * 0.845f + 0.045f), GameObject.Find("supportMeterBottom").transform.localScale.y, 3);
		Assert.Equal(128f * ((float)Data.SASupport / 250f * 0.875f + 0.035f), GameObject.Find("supportMeterTop").transform.localScale.y, 3);
		// A first game starts with the tutorial on, at its step 0.
		Assert.True(Game.TutorialHandler.TutorialActive);
		Assert.Equal(0, Game.TutorialHandler.CurrentTutorial);
	}

	[Fact]
	public void TutorialRunsTheFirstGameOnly()
	{
		// During the tutorial, the first End Phase click leaves the fight at CS_Selecting instead
		// of resolving it.
		Run("click playButton", "click showEndPhaseorConfirmButton");
		Assert.Equal(ECombatState.CS_Selecting, Game.CombatState);

		// Eight Next clicks end on tutorial step 7.
		for (int i = 0; i < 8; i++)
			Run("click nextTutorialButton");
		Assert.Equal(7, Game.TutorialHandler.CurrentTutorial);

		Run("click showEndPhaseorConfirmButton", "wait 5");
		// Ending the political fight moves the tutorial on to step 8.
		Assert.Equal(8, Game.TutorialHandler.CurrentTutorial);

		// Accepting the summary and clicking End Phase in the military phase gives step 9, and
		// again the fight stays at CS_Selecting.
		Run("click showEndPhaseorConfirmButton", "click acceptButton", "click showEndPhaseorConfirmButton");
		Assert.Equal(9, Game.TutorialHandler.CurrentTutorial);
		Assert.Equal(ECombatState.CS_Selecting, Game.CombatState);

		for (int i = 0; i < 5; i++)
			Run("click nextTutorialButton");
		// Five more Next clicks and the military fight bring step 15.
		Run("click showEndPhaseorConfirmButton", "wait 7");
		Assert.Equal(15, Game.TutorialHandler.CurrentTutorial);

		// The next End Phase click switches the tutorial off.
		Run("click showEndPhaseorConfirmButton");
		Assert.False(Game.TutorialHandler.TutorialActive);

		Run("click acceptButton");
		// Once off, the tutorial stays off: the political tutorial layer is hidden, and a new game
		// started from the title after quitting does not turn it back on.
		Assert.False(GameObject.Find("PoliticalTutorialLayer").active);
		Run("press exitButtonPoliticalPhase", "press quitButton", "click playButton");
		Assert.False(Game.TutorialHandler.TutorialActive);
	}

	[Fact]
	public void PressingACardOpensTheLargeActionPanel()
	{
		NewGame();
		// The dealt card infos are read before the presses, so the panel can be matched against
		// them.
		PoliticalCardInfo pRegime = Card<CPoliticalCard>("regimeActionContainer01").mpCardInfo;
		PoliticalCardInfo pRebel = Card<CPoliticalCard>("deckActionContainer01").mpCardInfo;

		// A regime card shows the SA logo in the large panel and hides the FSA one.
		Run("press regimeActionContainer01");
		Assert.True(GameObject.Find("largePoliticalAction").active);
		Assert.Equal(pRegime.Name, Text("largeActionTitleLabel"));
		Assert.True(GameObject.Find("largeSALogoSprite").active);
		Assert.False(GameObject.Find("largeFSALogoSprite").active);

		// The press on deckActionContainer07 must leave the panel on the first rebel card, whose
		// value, target and image fill the panel's labels and sprite.
		Run("press deckActionContainer01", "press deckActionContainer07");
		Assert.Equal(pRebel.Name, Text("largeActionTitleLabel"));
		Assert.Equal(pRebel.Value.ToString(), Text("largeSupportGainAmountLabel"));
		Assert.Equal(pRebel.Target, Text("largeTargetTypeLabel"));
		Assert.Equal(pRebel.ImagePath, GameObject.Find("largeActionSprite").GetComponent<UISprite>().spriteName);
		Assert.True(GameObject.Find("largeFSALogoSprite").active);
	}

	[Fact]
	public void ActionsEventButtonFlipsThePanelsOutsideTheTutorial()
	{
		// While the tutorial is active, this click leaves the label on Actions.
		Run("click playButton", "click showActionsorEventButton OnActionEventButtonPress");
		Assert.Equal("Actions", Text("showActionsorEventLabel"));

		Game.TutorialHandler.TutorialActive = false;
		// Without the tutorial, each click flips the label and plays the out or in animation of
		// the action panel, and on the way out that of the deck actions too.
		Run("click showActionsorEventButton OnActionEventButtonPress");
		Assert.Equal("Event", Text("showActionsorEventLabel"));
		Assert.Equal("animActionPanelOut", GameObject.Find("actionPanel").animation.playing);
		Assert.Equal("animDeckActionsOut", GameObject.Find("deckActions").animation.playing);

		Run("click showActionsorEventButton OnActionEventButtonPress");
		Assert.Equal("Actions", Text("showActionsorEventLabel"));
		Assert.Equal("animActionPanelIn", GameObject.Find("actionPanel").animation.playing);
	}

	[Fact]
	public void PoliticalFightResolvesTheSlotsInTurn()
	{
		NewGame();
		// The third drag tries to put a regime card into a rebel slot. The card must stay in its
		// own slot, which keeps its single child.
		Run("drag deckActionContainer01 rebelActionContainer01", "drag deckActionContainer02 rebelActionContainer02",
		    "drag regimeActionContainer01 rebelActionContainer01");
		Assert.Equal(1, GameObject.Find("regimeActionContainer01").transform.childCount);
		// The dealt cards are replaced so the sums below are fixed: slot 1 gives the rebels 10 and
		// the regime 5, and slot 2 pits a rebel neutralise against a regime gain of 20.
		SetPoliticalCard("rebelActionContainer01", "support", "player", 10);
		SetPoliticalCard("regimeActionContainer01", "support", "regime", 5);
		SetPoliticalCard("rebelActionContainer02", "neutralise", "enemy", 0);
		SetPoliticalCard("regimeActionContainer02", "support", "regime", 20);

		// Confirming takes the DragDropItem off the placed cards, so they cannot be dragged while
		// the fight runs.
		Run("click showEndPhaseorConfirmButton");
		Assert.Null(Card<CPoliticalCard>("rebelActionContainer01").GetComponent<DragDropItem>());
		// After one wait only slot 1 has resolved: FSA support is Data.FSASupport + 10 and SA
		// support is Data.SASupport + 5, while the confirm label stays empty.
		Run("wait 1");
		Assert.Equal(Data.FSASupport + 10, Game.CurrentFSASupport);
		Assert.Equal(Data.SASupport + 5, Game.CurrentSASupport);
		Assert.True(GameObject.Find("politicalAnimation01").GetComponent<UISpriteAnimation>().isPlaying);
		Assert.Equal("", Text("showEndPhaseorConfirmLabel"));

		// By now slot 2 has resolved. The rebel neutralise cancels the regime's 20, so SA support
		// stays at + 5, the regime's neutralise animation plays and the label returns to End
		// Phase.
		Run("wait 3");
		Assert.Equal(Data.SASupport + 5, Game.CurrentSASupport);
		Assert.True(Utilities.Search(GameObject.Find("PPregimeAnim2").transform, "neutraliseAnimationSprite").GetComponent<UISpriteAnimation>().isPlaying);
		Assert.Equal("End Phase", Text("showEndPhaseorConfirmLabel"));

		// After the fight, a card dragged from a rebel slot back to the deck stays where it was.
		Run("drag rebelActionContainer01 deckActionContainer01");
		Assert.NotNull(Card<CPoliticalCard>("rebelActionContainer01"));
	}

	[Fact]
	public void SummaryShowsThePhaseAndLeadsToTheNextPhase()
	{
		NewGame();
		// The political fight is ended and confirmed to open the summary. The change labels show
		// the difference from the starting values in Data, and the political phase adds no
		// casualties.
		Run("click showEndPhaseorConfirmButton", "wait 5", "click showEndPhaseorConfirmButton");

		Assert.True(CUIManager.IsActiveOverlay("SummaryOverlay"));
		Assert.Equal((Game.CurrentFSASupport - Data.FSASupport).ToString(), Text("changeSupportAmountLabel"));
		Assert.Equal(Game.CurrentFSASupport.ToString(), Text("totalSupportAmountLabel"));
		Assert.Equal("0", Text("changeCasualtiesAmountLabel"));
		Assert.Equal(Data.Casualties.ToString(), Text("totalCasualtiesAmountLabel"));

		// Accepting the summary closes it and opens the military phase. The military fight and its
		// summary then lead to the political phase of week two, shown as Data.Week + 2.
		Run("click acceptButton");
		Assert.True(CUIManager.IsActiveScreen("MilitaryPhaseScreen"));
		Assert.False(CUIManager.IsActiveOverlay("SummaryOverlay"));

		Run("click showEndPhaseorConfirmButton", "wait 7", "click showEndPhaseorConfirmButton", "click acceptButton");
		Assert.True(CUIManager.IsActiveScreen("PoliticalPhaseScreen"));
		Assert.Equal((Data.Week + 2).ToString(), Text("weekAmountLabel"));
	}

	[Fact]
	public void MilitaryFightCostsAndDamagesBothSides()
	{
		ToMilitaryPhase();
		// The military hand fills eight deck slots, and pressing one shows its type and cost in
		// the large panel.
		for (int i = 1; i <= 8; i++)
			Assert.NotNull(Card<CMilitaryCard>("deckActionContainer0" + i));
		Run("press deckActionContainer02");
		MilitaryCardInfo pInspected = Card<CMilitaryCard>("deckActionContainer02").mpCardInfo;
		Assert.Equal(pInspected.Type, Text("largeUnitTypeLabel"));
		Assert.Equal(pInspected.Cost.ToString(), Text("largeSupportAmountLabel"));

		Run("drag deckActionContainer01 rebelActionContainer01");
		// The arguments are type, damage, resilience, cost and casualties. Regime slots 2 to 4 get
		// all-zero cards, so only slot 1 changes support.
		SetMilitaryCard("rebelActionContainer01", "G", 10, 5, 3, 10);
		SetMilitaryCard("regimeActionContainer01", "G", 8, 4, 2, 20);
		for (int i = 2; i <= 4; i++)
			SetMilitaryCard("regimeActionContainer0" + i, "G", 0, 0, 0);
		int nRebels = Game.CurrentFSASupport;
		int nRegime = Game.CurrentSASupport;
		int nCasualties = Game.Casualties;
		// The expected regime loss counts a damage of 10 only, so this bonus of 5, set after the
		// cards were initialised, does not reach the fight. The test then checks that ending the
		// phase sets it back to 0.
		Game.mpRebels.mnBonusAttack = 5;

		Run("click showEndPhaseorConfirmButton", "wait 7");
		// Each side pays its own card's cost and takes the other card's damage less its own
		// resilience: the rebels lose 3 + (8 - 5) = 6 and the regime 2 + (10 - 4) = 8. The slot
		// labels carry the damage taken, 3 and 6, and casualties rise by 10 + 20 from the two
		// cards.
		Assert.Equal(nRebels - 3 - (8 - 5), Game.CurrentFSASupport);
		Assert.Equal(nRegime - 2 - (10 - 4), Game.CurrentSASupport);
		Assert.Equal("3", Text("rebelAttackNumber1Label"));
		Assert.Equal("6", Text("regimeAttackNumber1Label"));
		Assert.Equal(nCasualties + 30, Game.Casualties);

		// Ending the military phase clears the bonus attack and opens the summary with this week's
		// 30 casualties.
		Run("click showEndPhaseorConfirmButton");
		Assert.Equal(0, Game.mpRebels.mnBonusAttack);
		Assert.True(CUIManager.IsActiveOverlay("SummaryOverlay"));
		Assert.Equal("30", Text("changeCasualtiesAmountLabel"));
	}

	[Fact]
	public void WeekTwoOpensEachPhaseWithItsEvent()
	{
		// ToWeekTwo opens the second week with an event overlay, whose texts must contain no %
		// sign.
		ToWeekTwo();
		Assert.True(CUIManager.IsActiveOverlay("EventOverlay"));
		Assert.Equal(Game.mCurrentEvent.Name, Text("eventName"));
		Assert.DoesNotContain("%", Text("eventText") + Text("eventSummary"));

		Run("click continueEventButton");
		Assert.False(CUIManager.IsActiveOverlay("EventOverlay"));

		Run("click showEndPhaseorConfirmButton", "wait 5", "click showEndPhaseorConfirmButton");
		// The bonus attack is read before the military phase starts. Each dealt card's attack must
		// be its damage plus this bonus plus the value of WarEvents[2]; for example, damage 6,
		// bonus 0 and event value 2 give 8.
		int nBonusAttack = Game.mpRebels.mnBonusAttack;
		Run("click acceptButton", "show");
		Assert.Equal(Data.WarEvents[2].Name, Text("eventName"));
		Assert.True(CUIManager.IsActiveOverlay("EventOverlay"));
		CMilitaryCard pCard = Card<CMilitaryCard>("deckActionContainer01");
		Assert.Equal(pCard.mpCardInfo.Damage + nBonusAttack + Data.WarEvents[2].Value, pCard.mnAttack);
	}

	[Fact]
	public void PeaceOfferCanBeRejectedOrAccepted()
	{
		ToWeekTwo();
		// accept on a plain event, like continue on a peace offer, is a harmless mistake
		Run("click acceptButton");
		// The accept click on the plain event leaves the overlay open.
		Assert.True(CUIManager.IsActiveOverlay("EventOverlay"));
		Run("click continueEventButton");
		GameEvent pOffer = Data.PoliticalEvents.First(e => e.SubType == "offer");
		// A peace offer is forced in as the current event after the plain one has been closed.
		Game.mCurrentEvent = pOffer;
		CUIManager.ShowOverlay("EventOverlay");
		// On an offer, continue is hidden and its click leaves the overlay open, while accept is
		// shown.
		Run("show", "click continueEventButton");
		Assert.True(CUIManager.IsActiveOverlay("EventOverlay"));
		Transform pButtons = CUIManager.GetOverlay("EventOverlay").transform.FindChild("UI Panel").FindChild("Anchor - Center");
		Assert.True(pButtons.FindChild("acceptButton").gameObject.active);
		Assert.False(pButtons.FindChild("continueEventButton").gameObject.active);

		int nSupport = Game.CurrentFSASupport;
		// Rejecting costs the rebels the offer's Value in support and closes the overlay.
		Run("click rejectButton");
		Assert.Equal(nSupport - Game.mCurrentEvent.Value, Game.CurrentFSASupport);
		Assert.False(CUIManager.IsActiveOverlay("EventOverlay"));

		CUIManager.ShowOverlay("EventOverlay");
		// Accepting the offer ends the game with ending 2 and makes EndingEffects[2] the effect in
		// use.
		Run("show", "click acceptButton", "show");
		Assert.True(CUIManager.IsActiveScreen("EndingScreen"));
		Assert.Equal(Data.Endings[2].Name, Text("titleLabel"));
		Assert.Same(Data.EndingEffects[2], Game.mpEndingEffect);

		// a reject that leaves the rebels without support is their defeat
		Run("click scrollForwardEndingButton", "click exitButton");
		// After the ending is left, ToWeekTwo starts a new run. Setting FSA support to the offer's
		// Value makes a reject leave exactly 0, which gives ending 1.
		ToWeekTwo();
		Run("click continueEventButton");
		Game.mCurrentEvent = pOffer;
		Game.CurrentFSASupport = pOffer.Value;
		CUIManager.ShowOverlay("EventOverlay");
		Run("show", "click rejectButton", "show");
		Assert.True(CUIManager.IsActiveScreen("EndingScreen"));
		Assert.Equal(Data.Endings[1].Name, Text("titleLabel"));
	}

	[Fact]
	public void RebelsWithoutSupportAreDefeated()
	{
		ToMilitaryPhase();
		Run("drag deckActionContainer01 rebelActionContainer01");
		// A cost of 5 against a support of 5 leaves the rebels at 0 before the regime's 8 damage
		// lands.
		SetMilitaryCard("rebelActionContainer01", "G", 0, 0, 5);
		SetMilitaryCard("regimeActionContainer01", "G", 8, 0, 0);
		Game.CurrentFSASupport = 5;

		// the cost leaves no support, and the damage after it ends the game no second time
		Run("click showEndPhaseorConfirmButton", "wait 2", "show");
		Assert.True(CUIManager.IsActiveScreen("EndingScreen"));
		// mnOutcomeChaos must equal one share of EndingEffects[1].OutcomeChaos, not two.
		Assert.Equal(Data.EndingEffects[1].OutcomeChaos, Game.mnOutcomeChaos);
		Assert.Equal(Data.Endings[1].Name, Text("titleLabel"));
		Assert.Equal(Data.Endings[1].Text, Text("gameOverTextLabel"));
		// The ending screen repeats the week, shown as Data.Week + 1, and the casualty total.
		Assert.Equal((Data.Week + 1).ToString(), Text("weekAmountLabel"));
		Assert.Equal(Game.Casualties.ToString(), Text("casualtiesAmountLabel"));
	}

	[Fact]
	public void OutcomesPageToTheEndAndBackToTheTitle()
	{
		ToMilitaryPhase();
		Run("drag deckActionContainer01 rebelActionContainer01");
		// A rebel card with 10 casualties and otherwise zeros makes the fight change nothing else.
		SetMilitaryCard("rebelActionContainer01", "G", 0, 0, 0, 10);
		Run("click showEndPhaseorConfirmButton", "wait 7");
		Game.mnOutcomeChaos = Game.mnOutcomeBreakup = Game.mnOutcomeSectarian = Game.mnOutcomeIslamic = Game.mnOutcomeRegional = 100;
		// Every outcome value is set to 100, and taking 1000 support from the rebels with the "-"
		// flux ends the game. The forward and backward clicks must then land on the first outcome
		// page.
		Game.AddCombatStats("support", "rebels", 1000, "-");
		Run("click scrollForwardEndingButton", "click scrollBackwardButton");
		Assert.True(CUIManager.IsActiveScreen("OutcomeScreen"));
		Assert.Equal(Data.Outcomes[0].Name, Text("titleLabel"));

		// Four forward clicks step through Outcomes[1] to Outcomes[4]. The next click reaches the
		// closing page, a second one stays there, and one back click returns to Outcomes[4].
		for (int i = 1; i < 5; i++)
			Run("click scrollForwardButton");
		Assert.Equal(Data.Outcomes[4].Name, Text("titleLabel"));
		Run("click scrollForwardButton", "click scrollForwardButton");
		Assert.Equal("The Syrian Civil War Has Ended", Text("titleLabel"));
		Run("click scrollBackwardButton");
		Assert.Equal(Data.Outcomes[4].Name, Text("titleLabel"));

		// Exit goes to the title and uninitialises the game. The next Play starts from Data's
		// support, with the week's casualties and all outcome values back at zero.
		Run("click exitButton");
		Assert.True(CUIManager.IsActiveScreen("TitleScreen"));
		Assert.False(Game.IsGameInitialized);
		Run("click playButton");
		Assert.Equal(Data.FSASupport, Game.CurrentFSASupport);
		Assert.Equal(0, Game.DeltaCasualties);
		Assert.Equal(0, Game.mnOutcomeChaos + Game.mnOutcomeBreakup + Game.mnOutcomeSectarian + Game.mnOutcomeIslamic + Game.mnOutcomeRegional);
	}

	[Fact]
	public void QuitMenuGoesBackToTheTitleOrQuits()
	{
		// in week 2, when the event overlay holds a hidden rejectButton too
		ToWeekTwo();
		Run("click continueEventButton");
		// The quit menu opened from a phase shows quitMenuText, not quitGameText.
		Run("press exitButtonPoliticalPhase");
		Transform pTexts = CUIManager.GetOverlay("QuitMenuOverlay").transform.FindChild("UI Panel").FindChild("Anchor - Center");
		Assert.True(pTexts.FindChild("quitMenuText").gameObject.active);
		Assert.False(pTexts.FindChild("quitGameText").gameObject.active);

		// Pressing rejectButton closes only the quit menu and keeps the political screen up.
		Run("press rejectButton");
		Assert.False(CUIManager.IsActiveOverlay("QuitMenuOverlay"));
		Assert.True(CUIManager.IsActiveScreen("PoliticalPhaseScreen"));

		Run("click showEndPhaseorConfirmButton", "wait 5", "click showEndPhaseorConfirmButton", "click acceptButton");
		Run("press exitButtonMilitaryPhase");
		Assert.True(CUIManager.IsActiveOverlay("QuitMenuOverlay"));
		// Quitting from the military phase returns to the title and uninitialises the game.
		Run("press quitButton");
		Assert.True(CUIManager.IsActiveScreen("TitleScreen"));
		Assert.False(Game.IsGameInitialized);

		// The pTexts found earlier is reused, as the title's exit opens the same overlay, now with
		// quitGameText. quitButton then stops the host, so Run returns false.
		Run("press exitButtonTitleScreen");
		Assert.True(pTexts.FindChild("quitGameText").gameObject.active);
		Assert.False(Run("press quitButton"));
	}
}
