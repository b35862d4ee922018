/*
 * An outcome that may follow the war.
 */
public class GameOutcome
{
    public string Name;
    public string Text;
    public string ImagePath;
}
