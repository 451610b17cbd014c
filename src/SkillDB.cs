/*
 * Holds one skill's numeric fields as plain public data, with no behaviour of its own.
 */
using UnityEngine;

public class SkillDB {
	public float cooltime;
	public float incrise1;
	public float incrise2;
	public int idx;
	public int initcoin;
	public int increcoin;
	public int unlock;
	public int maxlv;
	public int atk;
	public int chp;
	public int uLv2;
}
