/*
 * Keeps a running coin total that callers add to through IncreaseTotalCoins.
 */
using UnityEngine;

public class RewardManager : MonoBehaviour
{
    [HideInInspector]
    public int totalCoins;

	void Start () {
		
	}
	
	void Update () {
		
	}

    public void IncreaseTotalCoins(int amount)
    {
        totalCoins += amount;
    }
}
