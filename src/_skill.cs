/*
 * Holds three integer fields, att, chp and price, each starting at zero.
 */
using UnityEngine;

public class _skill {

	public	int att;
	public	int chp;
	public	int price;
	public	_skill()
	{
		att = 0;
		chp = 0;
		price = 0;
	}
}
