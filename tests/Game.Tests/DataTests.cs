/*
 * Checks the static data layer with no scene running. It covers loaded tables and strings, the CSV
 * splitter, price and stat curves, weapon bonuses, the spawn bag, the drop cursor and the
 * PlayerPrefs round trip in define. Tests that append rows remove them in finally, so later tests
 * see the shipped tables.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>J21: tables, prices and stats by level, spawn bag, drop cursor, saved progress.</summary>
public class DataTests : GameTest
{
	[Fact]
	public void Tables_load_once_in_their_shapes()
	{
		define.Instance.initialize();
		// A second initialize must not append rows again, and the counts below match a single
		// load.
		define.Instance.initialize();
		SkillData.initialize();
		Assert.Equal(8, SkillData.arrays.Count);
		Assert.Equal(8, WeaponData.arrays.Count);
		Assert.Equal(12, ArmyData.arrays.Count);
		Assert.Equal(13, MobData.arrays.Count);
		Assert.Equal(0, WeaponData.arrays[0].idnr);
		Assert.Equal(5, ArmyData.arrays[6].slot);
		Assert.Equal("A young knight took up his sword. The battle begins!", define.Instance.get_string(128));
		// An id past the end of the table gives the empty string.
		Assert.Equal(string.Empty, define.Instance.get_string(100000));
	}

	[Fact]
	public void Csv_grid_is_one_larger_than_the_text_and_trims_returns()
	{
		// The text has three lines ("a,b", "c" and the empty one after the last newline) and two
		// columns, so the grid is 3 by 4, one larger each way. It is indexed [column, row].
		string[,] grid = CSVReader.SplitCsvGrid("a,b\r\nc\n");
		Assert.Equal(3, grid.GetLength(0));
		Assert.Equal(4, grid.GetLength(1));
		Assert.Equal("b", grid[1, 0]);
		Assert.Equal("c", grid[0, 1]);
		Assert.Equal(string.Empty, grid[0, 2]);
		// A cell that no line reached stays null, unlike the empty last line, which reads as an
		// empty string.
		Assert.Null(grid[1, 1]);
	}

	[Fact]
	public void Price_grows_by_a_rising_step_and_caps_the_level()
	{
		// All three cases fit base + step × (L−1)L/2. Level 4 gives 100 + 10×6 = 160, level 1
		// gives 100, and level 9 with max 3 prices as level 2, which is 110.
		Assert.Equal(160, define.Instance.get_price(100, 10, 4, 20));
		Assert.Equal(100, define.Instance.get_price(100, 10, 1, 20));
		Assert.Equal(110, define.Instance.get_price(100, 10, 9, 3));
		define.Instance.initialize();
		SkillDB hero = SkillData.arrays[0];
		define._skillLv[0] = 15;
		// Skill level 15 is expected to price as level 10, using the table's own coin, step and
		// max.
		Assert.Equal(define.Instance.get_price(hero.initcoin, hero.increcoin, 10, hero.maxlv), SkillData.getPrice(0));
	}

	[Fact]
	public void Attack_and_hp_switch_rate_at_the_second_level_mark()
	{
		define.Instance.initialize();
		// The added rows land at index 8 and 12, since the tables hold 8 and 12 rows.
		SkillData.arrays.Add(new SkillDB { atk = 10, chp = 20, incrise1 = 1.5f, uLv2 = 3, incrise2 = 2f });
		ArmyData.arrays.Add(new MobDB { atk = 10, hp = 100, incatk = 1.1f, inchp = 1.5f, inc2 = 1.2f, uLv = 3 });
		try
		{
			// Up to the mark at level 3, each level multiplies by incrise1, and after it by
			// incrise2. Attack goes 10 → 15 → 22.5 → 45, and HP goes 20 → 30 → 45 → 90.
			Assert.Equal(45, SkillData.getAtk(8, 4));
			Assert.Equal(90, SkillData.getHp(8, 4));
			Assert.Equal(10, SkillData.getAtk(8, 1));
			// Troops split the same way, with inc2 for both stats. Attack is 10 × 1.1 × 1.1 × 1.2
			// = 14.52, cut to 14; HP is 100 × 1.5 × 1.5 × 1.2 = 270.
			Assert.Equal(14, ArmyData.get_atk(12, 4));
			Assert.Equal(270, ArmyData.get_hp(12, 4));
		}
		finally
		{
			SkillData.arrays.RemoveAt(8);
			ArmyData.arrays.RemoveAt(12);
		}
		// A shipped row still gives its own value, so the removed rows left nothing behind.
		Assert.Equal(55, SkillData.getAtk(3, 3));
	}

	[Fact]
	public void Weapon_scales_the_hero_attack_and_adds_its_skill_bonus()
	{
		define.Instance.initialize();
		define._skillLv[0] = 1;
		define._skillLv[1] = 1;
		define._useweapon = 1;
		WeaponDB weapon = WeaponData.getDB();
		Assert.Equal(1, weapon.idnr);
		Assert.Equal((int)(SkillData.getAtk(0, 1) * (1f + weapon.atk / 100f)), WeaponData.get_atk(0));
		int slash = SkillData.getAtk(1, 1);
		Assert.Equal(slash + (int)(slash * weapon.incskl[1]), WeaponData.get_atk(1));
		Assert.True(weapon.incskl[1] > 0);
		Assert.Equal(define._mhp + weapon.addhp, WeaponData.get_hp());
		// An id with no row falls back to the first weapon.
		define._useweapon = 99;
		Assert.Same(WeaponData.arrays[0], WeaponData.getDB());
	}

	[Fact]
	public void Spawn_bag_draws_without_replacement_then_refills()
	{
		RegenData regen = new RegenData();
		regen.read_regen(0, 2);
		Assert.Equal(6, regen.wavecount);
		Assert.Equal(360, regen.homehp);
		List<int> bag = new List<int>(regen.arrays);
		Assert.Equal(new int[] { 0, 0, 0, 1, 1, 2 }, bag.ToArray());
		List<int> drawn = new List<int>();
		for (int i = 0; i < bag.Count; i++) drawn.Add(regen.pop());
		drawn.Sort();
		Assert.Equal(bag, drawn);
		// Drawing six times yields the same six values, and the bag is then full again.
		Assert.Equal(bag.Count, regen.arrays.Count);

		RegenData past = new RegenData();
		past.read_regen(0, 6);
		// Stage 6 has no row, so home HP is 0 and the bag is empty.
		Assert.Equal(0, past.homehp);
		Assert.Empty(past.arrays);
	}

	[Fact]
	public void Drop_cursor_advances_before_reading_and_wraps()
	{
		TableDrop.read_table();
		define._point = 0;
		// The cursor moves from 0 to 1 before reading, so this is the entry at position 1.
		Assert.Equal(2, TableDrop.get_drop());
		define._point = 19;
		Assert.Equal(1, TableDrop.get_drop());
		// From 19 the cursor wraps to 0 and reads there, so it cycles over 20 positions.
		Assert.Equal(0, define._point);
	}

	[Fact]
	public void Progress_saves_reads_and_resets_through_prefs()
	{
		SaveProgress(2, 3, 1234);
		define._skillLv[4] = 2;
		define._armyindex[5] = 7;
		define._selected_skill[1] = 4;
		// The fields are overwritten in memory after saving, so the asserts can only pass by
		// reading from prefs.
		define.Instance.save_information();
		define._coin = 0;
		define._skillLv[4] = 0;
		define._armyindex[5] = 6;
		define.Instance.read_information();
		Assert.Equal(1234, define._coin);
		Assert.Equal(2, define._worldno);
		Assert.Equal(2, define._skillLv[4]);
		Assert.Equal(7, define._armyindex[5]);
		Assert.Equal(4, define._selected_skill[1]);

		// reset_information writes new-game values back to prefs, and troop slot 5 holds 6 again.
		define.Instance.reset_information();
		Assert.Equal(0, PlayerPrefs.GetInt("worldno", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("coin", -1));
		Assert.Equal(6, PlayerPrefs.GetInt("armyindex05", -1));
		Assert.Equal(1, define._skillLv[1]);
		Assert.Equal(0, define._skillLv[4]);
	}

	[Fact]
	public void Unsaved_levels_start_at_one_and_options_off_unless_one()
	{
		// Prefs are empty here because GameTest's constructor deleted them, so these are the
		// defaults.
		define.Instance.read_information();
		Assert.Equal(new int[] { 1, 1, 0 }, new int[] { define._skillLv[0], define._skillLv[1], define._skillLv[2] });
		Assert.Equal(1, define._selected_army[0]);
		Assert.Equal(new int[] { 1, 2, 3, 4, 5, 6, 8, 10, 11 }, define._armyindex);

		define._enablesound = false;
		define._enablemusic = true;
		define.Instance.save_option();
		define._enablesound = true;
		define.Instance.read_option();
		Assert.False(define._enablesound);
		Assert.True(define._enablemusic);
		PlayerPrefs.SetInt("enablemusic", 2);
		define.Instance.read_option();
		// Only a stored 1 counts as on; a 2 reads as off.
		Assert.False(define._enablemusic);
	}
}
