/*
 * Loads the enemy table into a static list of MobDB. It reuses the troop record but fills only the
 * combat, reward and sound fields, and its columns come in a different order from the troop table.
 * Fields this table lacks stay zero, and repeated calls return early.
 */
using System.Collections.Generic;
using UnityEngine;

public class MobData
{
	public static List<MobDB> arrays = new List<MobDB>();
    public static void initialize()
    {
        if (arrays.Count > 0) return;
        // Reads varibles
        TextAsset binFile = Resources.Load("data/mob00") as TextAsset;
        string[,] grid = CSVReader.SplitCsvGrid(binFile.text);
        // Skips the header row and the last two rows of the grid, like the other loaders.
        int max = grid.GetUpperBound(1) - 1;        
        for (int i = 1; i < max; ++i)
        {   
            MobDB db = new MobDB();
            db.movespeed = float.Parse(grid[5, i]);
            db.range = float.Parse(grid[4, i]);
            db.delaytime = float.Parse(grid[6, i]);
            db.atk = int.Parse(grid[2, i]);
            db.hp = int.Parse(grid[3, i]);
            db.takegold = int.Parse(grid[7, i]);
            db.takefood = int.Parse(grid[8, i]);
            db.blowed = int.Parse(grid[9, i]);
            db.blowatk = int.Parse(grid[10, i]);
            db.ishero = int.Parse(grid[11, i]);
            db.kind = int.Parse(grid[12, i]);
            db.atktype = int.Parse(grid[13, i]);
            db.critical = int.Parse(grid[14, i]);
            db.snd_die = int.Parse(grid[15, i]);
            arrays.Add(db);
        }
    }
}
