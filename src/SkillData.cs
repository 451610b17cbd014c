/*
 * Loads skill rows once from the bundled skill CSV into a shared static list. Later calls derive
 * values from that list: the upgrade price, with the level capped at 10, and attack and health.
 * Attack and health compound a per-level multiplier that switches rate at uLv2.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillData
{	
	public static List<SkillDB> arrays = new List<SkillDB>();

	public static void initialize()
	{
		if(arrays.Count > 0)
			return;
		
		TextAsset csv = Resources.Load("data/skill") as TextAsset;
		string[,] grid = CSVReader.SplitCsvGrid(csv.text);
		// Row 0 is the header, and the loop stops before the grid's last two row indices.
		for (int y = 1; y < grid.GetUpperBound(1)-1; y++) 
		{
			SkillDB temp = new SkillDB();
			temp.idx = int.Parse(grid[0, y]);
			temp.unlock = int.Parse(grid[2, y]);
			temp.cooltime = float.Parse(grid[3, y]);
			temp.atk = int.Parse(grid[4, y]);
			temp.chp = int.Parse(grid[5, y]);
			temp.initcoin = int.Parse(grid[6, y]);
			temp.increcoin = int.Parse(grid[7, y]);
			temp.maxlv = int.Parse(grid[8, y]);
			temp.incrise1 = float.Parse(grid[9, y]);
			temp.uLv2 = int.Parse(grid[10, y]);
			temp.incrise2 = float.Parse(grid[11, y]);
			arrays.Add(temp);
		}
		grid = null;
	}
	
	public static int getPrice(int type)
	{
		int lv = define._skillLv[type];
		if(lv > 10)
			lv = 10;
		return define.Instance.get_price(arrays[type].initcoin, arrays[type].increcoin, lv, arrays[type].maxlv);
	}
	
	public static int getAtk(int type, int Lv)
	{
		// Meteor ignores the table: 35 at level 1 plus 10 per extra level, so level 3 gives 55.
		if(type == 3)	// meteo
		{
			int def = 35;
			for(int i=1; i<Lv; ++i)
				def += 10;
			return def;
		}
		else
		{
			float def = 0;
			if(type < arrays.Count)
			{
				SkillDB temp = arrays[type];
				def = temp.atk;
				// With atk 10, incrise1 1.5, incrise2 2, uLv2 3 and level 4, steps i=1 and i=2
				// multiply by 1.5 and i=3 by 2, giving 45.
				for(int i=1; i<Lv; ++i)
				{	
					if(i < temp.uLv2)
						def *= temp.incrise1;
					else
						def *= temp.incrise2;
				}
			}
			return (int)def;
		}
	}
	
	public static int getHp(int type, int Lv)
	{
		float def = 0;
		if(type < arrays.Count)
		{
			SkillDB temp = arrays[type];
			def = temp.chp;
			for(int i=1; i<Lv; ++i)
			{
				if(i < temp.uLv2)
					def *= temp.incrise1;
				else
					def *= temp.incrise2;
			}
		}
		return (int)def;
	}
}
