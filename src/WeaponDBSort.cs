/*
 * Orders WeaponDB records by ascending idx, returning 0 for equal idx values.
 */
using System.Collections;
using System.Collections.Generic;

public class WeaponDBSort : IComparer<WeaponDB> 
{
	public int Compare(WeaponDB a, WeaponDB b)
	{
		if(a.idx > b.idx) 
		{
			return 1;
		}
		else if(a.idx < b.idx) 
		{
			return -1;
		}
		else 
		{
			return 0;
		}
	}
}
