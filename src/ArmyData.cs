/*
 * Defines MobDB, the record shared by player troops and enemies, and loads the troop table into
 * ArmyData's static list. Attack and hp for a level are found by compounding a multiplier once per
 * level above 1, with a different rate from level uLv on. The upgrade price is computed by
 * define.get_price with the level capped at 10. initialize must run first, and the idx argument of
 * the getters is the list position, not the table's idx column.
 */
using System.Collections.Generic;
using UnityEngine;

public class MobDB
{
    /// <summary>
    /// kind is stored as a plain int, so these values are not checked when the table is read.
    /// </summary>
    public enum MKind
    {
        SingleAttack,
        RangeAttack,
        SplashAttack,
        SingleHeal,
        NoneAttack,
        MultiHeal
    }
    public int kind;
    public int atktype;
    public int atk;
    public int hp;
    public int takegold;
    public int takefood;
    public int blowed;
    public int blowatk;
    public int unlock;
    public int openJewel;
    public int usefood;
    public int maxLv;
    public int idx;
    public int uLv;
    public float delaytime;
    public float movespeed;
    public float range;
    public float inchp;
    public float incatk;
    public float cooltime;
    public float inc2;
    public int initgold;
    public int incgold;
    public int ishero;
    public int slot;
    public int critical;
    public int snd_die;
}

public class ArmyData
{
    public static List<MobDB> arrays = new List<MobDB>();

    public static void initialize()
    {
        // Repeated calls return early and keep the loaded rows.
        if (arrays.Count > 0) return;
        // Reads varibles
        TextAsset binFile = Resources.Load("data/army00") as TextAsset;
        string[,] grid = CSVReader.SplitCsvGrid(binFile.text);
        // Reads from row 1 up to the upper bound minus two, skipping the header and the last two
        // rows.
        int max = grid.GetUpperBound(1) - 1;        
        for (int i = 1; i < max; ++i)
        {   
            MobDB db = new MobDB();
            db.idx = int.Parse(grid[0, i]);
            db.unlock = int.Parse(grid[2, i]);
            db.openJewel = int.Parse(grid[3, i]);
            db.atk = int.Parse(grid[4, i]);
            db.hp = int.Parse(grid[5, i]);
            db.range = float.Parse(grid[6, i]);
            db.usefood = int.Parse(grid[7, i]);
            db.inchp = float.Parse(grid[8, i]);
            db.incatk = float.Parse(grid[9, i]);
            db.movespeed = float.Parse(grid[10, i]);
            db.maxLv = int.Parse(grid[11, i]);
            db.initgold = int.Parse(grid[12, i]);
            db.incgold = int.Parse(grid[13, i]);
            db.ishero = int.Parse(grid[14, i]);
            db.slot = int.Parse(grid[15, i]);
            db.cooltime = float.Parse(grid[16, i]);
            db.kind = int.Parse(grid[17, i]);
            db.atktype = int.Parse(grid[18, i]);
            db.critical = int.Parse(grid[19, i]);
            db.snd_die = int.Parse(grid[20, i]);
            db.uLv = int.Parse(grid[21, i]);
            db.inc2 = float.Parse(grid[22, i]);
            arrays.Add(db);
        }
    }
    /// <summary>
    /// Multiplies the base atk once for each level above 1, using incatk below uLv and inc2 from
    /// there on. Example: atk 10, incatk 1.1, inc2 1.2, uLv 3, lv 4 gives 10*1.1*1.1*1.2 = 14.52,
    /// which is truncated to 14; lv 1 returns the base.
    /// </summary>
    public static int get_atk(int idx, int lv)
    {
        float atk = arrays[idx].atk;
        for (int i = 1; i < lv; ++i)
        {
            atk *= i < arrays[idx].uLv ? arrays[idx].incatk : arrays[idx].inc2;
        }
        return (int)atk;
    }
    /// <summary>
    /// Same compounding as get_atk, using inchp before uLv and the shared inc2 after it, truncated
    /// to an int.
    /// </summary>
    public static int get_hp(int idx, int lv)
    {
        float hp = arrays[idx].hp;
        for (int i = 1; i < lv; ++i)
        {
            hp *= i < arrays[idx].uLv ? arrays[idx].inchp : arrays[idx].inc2;
        }
        return (int)hp;
    }
    public static int getPrice(int idx, int lv)
    {
        // Levels above 10 are priced as level 10; get_price then also caps the level at maxLv
        // minus one.
        if (lv > 10) lv = 10;
        return define.Instance.get_price(arrays[idx].initgold, arrays[idx].incgold, lv, arrays[idx].maxLv);
    }
}
