/*
 * Holds one player bonus row from the magazine XML: the percent gained per step, the base price
 * and the maximum number of steps.
 */
using UnityEngine;

public class MagazineBonusParametrs : MonoBehaviour {

	public int increase;
	public int price;
	public int steps;

	public MagazineBonusParametrs(int increase, int price, int steps)
	{
		this.increase = increase;
		this.price = price;
		this.steps = steps;
	}
}
