/*
 * A military action card.
 */
public class MilitaryCardInfo
{
    public string Name;
    public string Text;
    public string ImagePath;
    public string Faction;          // FSA or SA
    public string Type;             // G ground, AA anti-air, A air, N neutralise
    public string Special;          // "true" for a purchase card, never drawn
    public int Week;
    public int Cost;
    public int NumberAppearing;
    public int Damage;
    public int Resiliance;
    public int Casualties;
    public int Disaster;            // adds to the chance of a disaster next week
}
