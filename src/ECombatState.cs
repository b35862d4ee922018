/*
 * The states of a phase's fight.
 */
public enum ECombatState
{
    CS_Selecting,
    CS_Fighting,
    CS_EndPhase
}
