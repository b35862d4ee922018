/*
 * The week's political event; CGame only keeps one of this type.
 */
public enum EPoliticalEvents
{
}
