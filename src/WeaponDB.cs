/*
 * Plain weapon stat record; incskl holds ten float increments allocated with each instance.
 */
using UnityEngine;

public class WeaponDB
{
	public int unlock;
	public int coin;
	public int atk;
	public int addhp;
	public int addskl;
	public int idx;
	public int portrait;
	public int idnr;
 	public float incatk;
	public float inchp;
	public float incmove;
	public float[] incskl = new float[10];
}
