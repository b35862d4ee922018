using UnityEngine;

/**
 *	A military action card spawned in a container of the military phase screen
 */
public class CMilitaryCard : MonoBehaviour
{
	public MilitaryCardInfo mpCardInfo;
	public int mnAttack;
	public int mnResiliance;
	public int mnCost;

	/**
	 *	Keeps the card's information with its side's current bonuses
	 *
	 *	@param	pCardInfo		The card's information from the game's data
	 *	@param	nBonusAttack	The side's bonus attack
	 *	@param	nBonusDefence	The side's bonus defence
	 *	@param	nBonusCost		The side's bonus cost
	 */
	public void Initialise(MilitaryCardInfo pCardInfo, int nBonusAttack, int nBonusDefence, int nBonusCost)
	{
		mpCardInfo = pCardInfo;
		mnAttack = pCardInfo.Damage + nBonusAttack;
		mnResiliance = pCardInfo.Resiliance + nBonusDefence;
		mnCost = pCardInfo.Cost + nBonusCost;
	}
}
