// Stand-in for the spin-wheel asset's UISGDailyReward component (TimeDisplay only declares a field of it).
using UnityEngine;

namespace BE
{
	public class UISGDailyReward : MonoBehaviour
	{
	}
}
