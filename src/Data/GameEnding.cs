/*
 * An ending of the war.
 */
public class GameEnding
{
    public string Name;
    public string Text;
    public string ImagePath;
}
