/*
 * The game's data, as the data file GameData.xml holds it.
 */
public class GameData
{
    public int Week;                // the week shown is this plus the turn
    public int Casualties;
    public int FSASupport;
    public int SASupport;
    public float DisasterModifier;  // multiplies the casualties of a disaster

    public GameEvent[] PoliticalEvents;
    public GameEvent[] WarEvents;
    public GameEnding[] Endings;
    public GameEndingEffects[] EndingEffects;
    public GameOutcome[] Outcomes;
    public PoliticalCardInfo[] FSAPoliticalCards;
    public PoliticalCardInfo[] SAPoliticalCards;
    public MilitaryCardInfo[] FSAMilitaryCards;
    public MilitaryCardInfo[] SAMilitaryCards;
}
