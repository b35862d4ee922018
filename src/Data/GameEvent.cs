/*
 * A political or war event: its effect, and when and how likely it comes.
 */
public class GameEvent
{
    public string Name;
    public string Text;             // %Target and %Qualifier are filled in
    public string SummaryText;
    public string ImagePath;
    public string Type;             // support, attack, resilience, card, nofly, hand, cost or peace
    public string SubType;          // disaster; for peace: offer, bid or another
    public string Target;           // player, enemy, rebels, regime, both or either
    public string Flux;             // "-" takes away, "either" by chance, else adds
    public int Value;
    public int Week;                // the first week it can come
    public float Chance;
    public int ComparisionPercentage;   // a peace event needs the rebels' support this far above the regime's
}
