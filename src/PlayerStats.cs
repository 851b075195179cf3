/*
 * Resets the static Money and Lives from the inspector start values at scene start.
 */
using UnityEngine;

public class PlayerStats : MonoBehaviour
{
	public int StartMoney = 400;
	public int startLives = 10;
	public static int Money;
	public static int Lives;

	void Start ()
	{
		Money = StartMoney;
		Lives = startLives;
	}
}
