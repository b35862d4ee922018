/*
 * The states of the game.
 */
public enum EGameState
{
    ETitleScreen,
    EPoliticalPhase,
    EMilitaryPhase,
    EPeacePhase,
    EOutcomePhase
}
