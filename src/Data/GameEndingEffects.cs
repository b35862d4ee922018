/*
 * The chances, in percent, that an ending gives each outcome.
 */
public class GameEndingEffects
{
    public float OutcomeChaos;
    public float OutcomeBreakup;
    public float OutcomeSectarianConflict;
    public float OutcomeIslamicMilitant;
    public float OutcomeRegionalConflict;
}
