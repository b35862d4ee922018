using UnityEngine;

/**
 *	A political action card spawned in a container of the political phase screen
 */
public class CPoliticalCard : MonoBehaviour
{
	public PoliticalCardInfo mpCardInfo;

	/**
	 *	Keeps the card's information
	 *
	 *	@param	pCardInfo	The card's information from the game's data
	 */
	public void Initialise(PoliticalCardInfo pCardInfo)
	{
		mpCardInfo = pCardInfo;
	}
}
