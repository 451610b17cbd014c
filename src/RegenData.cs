/*
 * RegenData reads one wave row from a world's CSV. It expands the row's spawn cell into a bag of
 * enemy indices that pop draws from at random without replacement, refilling the bag from a saved
 * copy once it is empty. read_regen must run first, since pop refills from m_arrays. TableDrop
 * loads one column of drop values once and hands them out in turn. Its cursor is define._point, so
 * the position is saved with the player's progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RegenData
{
    public List<int> arrays = new List<int>();
    int[] m_arrays = null;

    public float regentime;
    public float atkup;
    public float chpup;    
    public int boss;
    public int idx;
    public int homehp;
    public int wavecount;

    public float raidintervalsec;
    public float raidregentime;
    public int raidsum;
    public int unlock;
    public int awardcoin;

    /// <summary>
    /// Each entry is "index=count", so "3=2_5=1" adds 3, 3, 5, which weights the random draws by
    /// count.
    /// </summary>
    public void string_split(List<int> ary, string texts)
    {
        char[] token0 = { '_' };
        string[] texts2 = texts.Split(token0, System.StringSplitOptions.RemoveEmptyEntries);
        int length2 = texts2.GetLength(0);
        if (length2 > 0)
        {
            char[] token1 = { '=' };
            for (int k = 0; k < length2; k++)
            {
                string[] texts3 = texts2[k].Split(token1, System.StringSplitOptions.RemoveEmptyEntries);
                int first = int.Parse(texts3[0]);
                int len = int.Parse(texts3[1]);
                for (int l = 0; l < len; l++)
                {
                    ary.Add(first);
                }
            }
        }
    }
	public void read_regen(int world, int wave)
	{
		TextAsset binFile = Resources.Load(string.Format("data/world{0:00}", world)) as TextAsset;
		string[,] grid = CSVReader.SplitCsvGrid(binFile.text);
		wavecount = grid.GetUpperBound(1) - 1;
		// Wave 0 reads row 1, below the header. The row is read only while wave+1 is below the
		// upper bound minus one; otherwise every field keeps its old value.
		int j = wave + 1;
		if(j < wavecount)
		{
			wavecount--;
			Debug.Log("world no: " + world + ", wave: " + wave  + ", totalwave count: " + wavecount);
			string_split(arrays, grid[1,j]);
			idx = int.Parse(grid[0,j])-1;
			boss = int.Parse(grid[2,j]);
			chpup = float.Parse(grid[3,j]);
			atkup = float.Parse(grid[4,j]);
			regentime = float.Parse(grid[5,j]);
			raidintervalsec = float.Parse(grid[6,j]);
			raidsum = int.Parse(grid[7,j]);
			raidregentime = float.Parse(grid[8,j]);
			homehp = int.Parse(grid[9, j]);
			unlock = int.Parse(grid[10,j]);
            awardcoin = int.Parse(grid[11, j]);
            // Snapshot of the full bag that pop uses to refill the list.
            m_arrays = new int[arrays.Count];
            for (int i = 0; i < arrays.Count; i++)
            {
                m_arrays[i] = arrays[i];
            }
		}
	}
    public int pop()
    {
        // The int overload of Random.Range excludes its max, so every remaining entry can be
        // drawn.
        int index = UnityEngine.Random.Range(0, arrays.Count);
        int mindx = arrays[index];
        arrays.RemoveAt(index);
        // Refilling right after the last draw leaves a full bag for the next call.
        if (arrays.Count <= 0)
        {
            for (int i = 0; i < m_arrays.Length; i++)
            {
                arrays.Add(m_arrays[i]);
            }
        }
        return mindx;
    }
}
public class TableDrop
{
    static int[] tables = null;
    public static void read_table()
    {
        if (tables != null) return;
        TextAsset binFile = Resources.Load(string.Format("data/{0}", "tb")) as TextAsset;
        string[,] grid = CSVReader.SplitCsvGrid(binFile.text);
        int max = grid.GetUpperBound(1) - 1;
        tables = new int[max];
        for (int k = 0; k < max; k++)
        {
            tables[k] = int.Parse(grid[0, k]);
        }
    }
    public static int get_drop()
    {
        // The cursor is advanced before the read and wraps to 0 at the end of the table, so with
        // _point at 0 the next value is tables[1].
        define._point++;
        if(define._point >= tables.Length)
        {
            define._point = 0;
        }
        return tables[define._point];
    }
}
