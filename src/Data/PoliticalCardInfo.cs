/*
 * A political action card.
 */
public class PoliticalCardInfo
{
    public string Name;
    public string Text;
    public string ImagePath;
    public string Faction;          // FSA or SA
    public string DisplayImpactLarge;
    public string Type;             // as an event's, or neutralise
    public string Target;
    public string Flux;
    public int Value;
    public int Week;
    public int NumberAppearing;     // copies in the draw
}
