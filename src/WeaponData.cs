/*
 * Loads the weapon balance table from a CSV resource into a static list, sorts it with
 * WeaponDBSort, and answers stat queries for the equipped weapon. initialize must run before
 * getDB, get_atk or get_hp, because they read that list. They also read the progress kept in
 * define's static fields, such as the equipped weapon number and the skill levels. A weapon can
 * raise the damage of single skills through per-skill bonuses parsed from one underscore-separated
 * cell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponData
{
    public static List<WeaponDB> arrays = new List<WeaponDB>();
    /// <summary>
    /// The cell holds pairs of skill index and percent, so "2_50_5_20" sets incskl[2] to 0.5 and
    /// incskl[5] to 0.2.
    /// </summary>
    public static void string_split(WeaponDB weapon, string texts)
    {
        char[] token0 = { '_' };
        string[] texts2 = texts.Split(token0, System.StringSplitOptions.RemoveEmptyEntries);
        int length2 = texts2.GetLength(0);
        if (length2 > 0)
        {
            for (int k = 0; k < length2; k += 2)
            {
                int skilldx = int.Parse(texts2[k + 0]);
                int percent = int.Parse(texts2[k + 1]);
                weapon.incskl[skilldx] = percent / 100.0f;
            }
        }
    }
    public static void initialize()
    {
        // A second call keeps the rows already loaded instead of adding them again.
        if (arrays.Count > 0) return;
        // Reads varibles
        TextAsset binFile = Resources.Load("data/weapon") as TextAsset;
        string[,] grid = CSVReader.SplitCsvGrid(binFile.text);
        // Row 0 is the header, and the loop stops before the upper bound minus one, so the last
        // two rows of the grid are not read.
        int max = grid.GetUpperBound(1) - 1;
        for (int i = 1; i < max; ++i)
        {
            WeaponDB db = new WeaponDB();
            // idnr is the row's position in the file counted from 0, so it stays tied to file
            // order after the sort; getDB matches on it.
            db.idnr = i - 1;
            db.idx = int.Parse(grid[0, i]);
            db.unlock = int.Parse(grid[2, i]);
            db.atk = int.Parse(grid[3, i]);
            db.addhp = int.Parse(grid[4, i]);
            // Percent columns become multipliers: a 20 gives 1.2.
            db.incatk = (float.Parse(grid[5, i]) / 100.0f) + 1.0f;
            db.inchp = (float.Parse(grid[6, i]) / 100.0f) + 1.0f;
            db.incmove = (float.Parse(grid[7, i]) / 100.0f) + 1.0f;
            db.addskl = int.Parse(grid[9, i]);
            db.coin = int.Parse(grid[10, i]);
            db.portrait = int.Parse(grid[11, i]);
            // A cell of one character or less means the weapon has no skill bonus.
            if (grid[8, i].Length > 1)
            {
                string_split(db, grid[8, i]);
            }
            arrays.Add(db);
        }
        if(arrays.Count > 0)
        {
            WeaponDBSort comp = new WeaponDBSort();
            arrays.Sort(comp);
        }
    }
    public static WeaponDB getDB()
    {
        foreach (WeaponDB db in arrays)
        {
            if (db.idnr == define._useweapon) return db;
        }
        // If no entry matches, the first entry after the sort is used.
        return arrays[0];
    }
    public static WeaponDB getDB(int index)
    {
        foreach (WeaponDB db in arrays)
        {
            if (db.idnr == index) return db;
        }
        return arrays[0];
    }
    /// <summary>
    /// For skill 0 the base attack at its level is scaled by the weapon's atk percent (base 40, atk
    /// 25 gives 50). For a higher skill that value is replaced by the skill's own attack plus the
    /// weapon's bonus (100 with incskl 0.5 gives 150).
    /// </summary>
    public static int get_atk(int skill)
    {
        int result = SkillData.getAtk(0, define._skillLv[0]);
        result = (int)(result * (1.0f + getDB().atk / 100.0f));
        if (skill > 0)
        {
            result = SkillData.getAtk(skill, define._skillLv[skill]);
            WeaponDB db = getDB();
            if (db.incskl[skill] > 0)
            {
                result = result + (int)(result * db.incskl[skill]);
            }
        }
        return result;

    }

    public static int get_hp()
    {
        return define._mhp + getDB().addhp;
    }
}
