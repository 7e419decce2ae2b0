/*
 * Holds one calendar year: its index, its year number and its months keyed by int.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Year
{
	public int index;
	public int number;
	public Dictionary<int, Month> months = new Dictionary<int, Month>();

    public Year() {}

    public Year(int index, int number) {
		this.index = index;
		this.number = number;
	}

}
