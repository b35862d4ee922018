using System.Collections.Generic;

/*
 * A side of the war: its support and the modifiers that cards and events give it.
 */
public class CFaction
{
    public string mcName;
    public int mnSupport;
    public int mnBonusAttack;
    public int mnBonusDefence;
    public int mnBonusHand;
    public int mnBonusCost;
    public bool mbNoFly;
    public List<int> mlBonusCards = new List<int>();   // indexes into the FSA military cards

    public CFaction(string name)
    {
        mcName = name;
    }

    // puts every modifier back; the support stays
    public void ResetModifiers()
    {
        mnBonusAttack = 0;
        mnBonusDefence = 0;
        mnBonusHand = 0;
        mnBonusCost = 0;
        mbNoFly = false;
        mlBonusCards.Clear();
    }
}
