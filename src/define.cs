/*
 * define is a lazily created singleton that holds screen metrics, the player's saved progress and
 * options as static fields, localized strings, and assorted UI, audio, math and pricing helpers.
 * initialize records the screen size and seeds minimum levels. On its first run it also loads the
 * language file and the skill, weapon, troop and enemy tables, and get_string calls it whenever
 * the strings are not yet loaded. read_information, save_information and reset_information move
 * progress to and from PlayerPrefs and must agree on keys and defaults. read_option and
 * save_option do the same for the options, and other classes read the static fields directly.
 */
using UnityEngine;

public class define
{
    static define m_instance;
	define()
	{
	}

	public static define Instance
	{
		get
		{
			// The instance is created on first access; the private constructor leaves no other way
			// to make one.
			if (m_instance == null) m_instance = new define();
			return m_instance;
		}
	}
	public void initialize()
	{
        _appstarted = true;
        screenwidth = Screen.width;
		screenheight = Screen.height;
		// iOS screens 2048 or more wide are halved, so 2048x1536 becomes 1024x768, giving ratiox
		// about 1.067 and ratioy 1.2 against the 960x640 layout.
		if (Application.platform == RuntimePlatform.IPhonePlayer && Screen.width >= 2048)
		{
			screenwidth /= 2;
			screenheight /= 2;
		}
        screenhalfx = screenwidth / 2;
        screenhalfy = screenheight / 2;
        ratiox = screenwidth / 960.0f;
        ratioy = screenheight / 640.0f;

        // Seeds level 1 for the first two skills, the first troop and the first weapon, and
        // selects the first troop and skill.
        _skillLv[0] = _skillLv[1] = 1;
        _armyLv[0] = 1;
        _weaponLv[0] = 1;
        _selected_army[0] = 1;
        _selected_skill[0] = 1;

        // A non-null m_texts means the strings and tables are already loaded, so later calls only
        // refresh screen values and seeds; languages other than those listed fall back to English.
        if (m_texts == null)
        {
            string lang = "data/lang_en";
            SystemLanguage langs = Application.systemLanguage;
            if (langs == SystemLanguage.Korean) lang = "data/lang_ko";
            else if (langs == SystemLanguage.Japanese) lang = "data/lang_ja";
            else if (langs == SystemLanguage.Chinese) lang = "data/lang_zh-Hans";
            TextAsset binFile = Resources.Load(lang) as TextAsset;
            Load_Language(binFile.text);
            SkillData.initialize();
            WeaponData.initialize();
            ArmyData.initialize();
            MobData.initialize();
        }
    }
    private string[] m_texts = null;
    private void Load_Language(string texts)
    {
        string[] texts2 = texts.Split(new char[] { "\n"[0] });
        m_texts = null;
        m_texts = new string[texts2.Length];
        for (int i = 0; i < texts2.Length; ++i)
        {
            int idx = texts2[i].IndexOf(',');
            m_texts[i] = texts2[i].Remove(0, idx + 1);
            int idx2 = m_texts[i].IndexOf("$");
            if (idx2 > -1)
            {
                m_texts[i] = m_texts[i].Replace("$", "\n");
            }
        }
    }
    public string get_string(int index)
    {
        if (m_texts == null) initialize();
        // Indexes past the end give an empty string.
        if (index >= m_texts.Length) return string.Empty;
        return m_texts[index];
    }
    public void set_string(int index , string str)
    {        
        // Indexes past the end are ignored.
        if (index < m_texts.Length)
        {
            m_texts[index] = str;
        }
    }
    /// <summary>
    /// MakePixelPerfect resizes sprites to their pixel size, so the background's scale is captured
    /// first and applied to both sprites afterwards to keep the slider's size.
    /// </summary>
    public void set_image_NGUISlider(UISlider slider, 
                                    string background,                                    
                                    string foreground)
    {
        UISprite target0 = slider.GetComponentInChildren<UISprite>();
        float scale_x = target0.transform.localScale.x;
        float scale_y = target0.transform.localScale.y;
        target0.spriteName = background;
        target0.MakePixelPerfect();        
        UIFilledSprite target1 = slider.GetComponentInChildren<UIFilledSprite>();
        target1.spriteName = foreground;
        target1.MakePixelPerfect();
        target0.transform.localScale = new Vector3(scale_x, scale_y, 1);
        target1.transform.localScale = new Vector3(scale_x, scale_y, 1);
    }
    /// <summary>
    /// Scale and position are saved before MakePixelPerfect and restored after it; the hover state
    /// reuses the normal sprite.
    /// </summary>
    public void set_image_NGUIImageButton(UIImageButton button, 
                                    string normal,
                                    string pressed)
    {
        float scale_x = 0;
        float scale_y = 0;
        float pos_x = 0;
        float pos_y = 0;
        UISprite target = button.target;
        if(target != null)
        {
            scale_x = target.transform.localScale.x;
            scale_y = target.transform.localScale.y;
            pos_x = target.transform.localPosition.x;
            pos_y = target.transform.localPosition.y;
        }
        button.normalSprite = normal;
        button.hoverSprite = normal;
        button.pressedSprite = pressed;
        button.target.spriteName = normal;
        button.target.MakePixelPerfect();
        target = button.target;
        if(target != null)
        {
            target.transform.localScale = new Vector3(scale_x, scale_y, 1);
            Vector3 vec = target.transform.localPosition;
            vec.x = pos_x;
            vec.y = pos_y;
            target.transform.localPosition = vec;
        }
    }
	public void set_collider(GameObject obj, bool enable)
	{
		Collider[] targets = obj.GetComponentsInChildren<Collider>();
		foreach(Collider col in targets)
        {
            col.enabled = enable;
        }
	}
    /// <summary>
    /// Toggles the object and every collider below it together.
    /// </summary>
    public void set_active_collider(GameObject obj, bool enable)
    {
        obj.SetActive(enable);
        set_collider(obj, enable);
    }
    /// <summary>
    /// Adds the step and then clamps it: 0.9 plus 0.3 within 0 to 1 gives 1.
    /// </summary>
    public float increase_clamp(float fvalue, float min, float max, float increasevalue)
    {
        fvalue += increasevalue;
        if(fvalue < min) fvalue = min;
        if (fvalue > max) fvalue = max;
        return fvalue;
    }
    public void save_option()
    {
        PlayerPrefs.SetInt("viarate", _viarate);
        PlayerPrefs.SetInt("enablesound", _enablesound ? 1 : 0);
        PlayerPrefs.SetInt("enablemusic", _enablemusic ? 1 : 0);
    }
    /// <summary>
    /// Keys and array counts (8 skills, 10 troops, 30 weapons, 5 selected troops, 9 troop indices)
    /// must match read_information and the array sizes below.
    /// </summary>
    public void save_information()
    {
        PlayerPrefs.SetInt("review", _isreview);
        PlayerPrefs.SetInt("prologue", _prologue);
        PlayerPrefs.SetInt("hard", _hard);
        PlayerPrefs.SetInt("mhp", _mhp);
        PlayerPrefs.SetInt("atk", _atk);
        PlayerPrefs.SetInt("point", _point);
        PlayerPrefs.SetFloat("recoveryhp", _recoveryhp);
        PlayerPrefs.SetInt("coin", _coin);
        PlayerPrefs.SetInt("useweapon", _useweapon);
        PlayerPrefs.SetInt("stageno", _stageno);
        PlayerPrefs.SetInt("worldno", _worldno);
        PlayerPrefs.SetInt("ispurchase", _ispurchase);
        PlayerPrefs.SetInt("selected_skill0", _selected_skill[0]);
        PlayerPrefs.SetInt("selected_skill1", _selected_skill[1]);
        for (int i = 0; i < 8; ++i)
        {
            PlayerPrefs.SetInt(string.Format("alice_skillLv{0:00}", i), _skillLv[i]);
        }
        for (int i = 0; i < 10; ++i)
        {
            PlayerPrefs.SetInt(string.Format("armyLv{0:00}", i), _armyLv[i]);
        }
        for (int i = 0; i < 30; ++i)
        {
            PlayerPrefs.SetInt(string.Format("weaponLv{0:00}", i), _weaponLv[i]);
        }
        for (int i = 0; i < 5; ++i)
        {
            PlayerPrefs.SetInt(string.Format("selected_army{0:00}", i), _selected_army[i]);
        }
        for (int i = 0; i < 9; ++i)
        {
            PlayerPrefs.SetInt(string.Format("armyindex{0:00}", i), _armyindex[i]);
        }
    }

    public void read_option()
    {
        _viarate = PlayerPrefs.GetInt("viarate", 1);
        int snd = PlayerPrefs.GetInt("enablesound", 1);
        // Any stored value other than 1 turns the option off.
        _enablesound = snd == 1 ? true : false;
        int mu = PlayerPrefs.GetInt("enablemusic", 1);
        _enablemusic = mu == 1 ? true : false;
    }
    public void read_information()
    {
        _isreview = PlayerPrefs.GetInt("review", 0);
        _prologue = PlayerPrefs.GetInt("prologue", 0);
        _hard = PlayerPrefs.GetInt("hard", 0);
        _mhp = PlayerPrefs.GetInt("mhp", 100);
        _atk = PlayerPrefs.GetInt("atk", 3);
        _point = PlayerPrefs.GetInt("point", 50);
        _recoveryhp = PlayerPrefs.GetFloat("recoveryhp", 2.5f);
        _coin = PlayerPrefs.GetInt("coin", 0);
        _useweapon = PlayerPrefs.GetInt("useweapon", 0);
        _stageno = PlayerPrefs.GetInt("stageno", 0);
        _worldno = PlayerPrefs.GetInt("worldno", 0);
        _ispurchase = PlayerPrefs.GetInt("ispurchase", 0);
        _selected_skill[0] = PlayerPrefs.GetInt("selected_skill0", 1);
        _selected_skill[1] = PlayerPrefs.GetInt("selected_skill1", 0);
        for (int i = 0; i < 8; ++i)
        {
            _skillLv[i] = PlayerPrefs.GetInt(string.Format("alice_skillLv{0:00}", i), 0);
        }
		for (int i = 0; i < 10; ++i)
		{
            _armyLv[i] = PlayerPrefs.GetInt(string.Format("armyLv{0:00}", i), 0);
		}
        for (int i = 0; i < 30; ++i)
        {
            _weaponLv[i] = PlayerPrefs.GetInt(string.Format("weaponLv{0:00}", i), 0);
        }
        // A stored level of 0 means never saved, so the first two skills, the first troop and the
        // first weapon are raised to level 1, as in initialize.
        if(_skillLv[0] == 0) _skillLv[0] = 1;
        if (_skillLv[1] == 0) _skillLv[1] = 1;
        if (_armyLv[0] == 0) _armyLv[0] = 1;
        if (_weaponLv[0] == 0) _weaponLv[0] = 1;
        for (int i = 0; i < 5; ++i)
        {
            _selected_army[i] = PlayerPrefs.GetInt(string.Format("selected_army{0:00}", i), 0);
        }
        // Default troop order 1 to 6, 8, 10, 11, the same as reset_information.
        _armyindex[0] = PlayerPrefs.GetInt("armyindex00", 1);
        _armyindex[1] = PlayerPrefs.GetInt("armyindex01", 2);
        _armyindex[2] = PlayerPrefs.GetInt("armyindex02", 3);
        _armyindex[3] = PlayerPrefs.GetInt("armyindex03", 4);
        _armyindex[4] = PlayerPrefs.GetInt("armyindex04", 5);
        _armyindex[5] = PlayerPrefs.GetInt("armyindex05", 6);
        _armyindex[6] = PlayerPrefs.GetInt("armyindex06", 8);
        _armyindex[7] = PlayerPrefs.GetInt("armyindex07", 10);
        _armyindex[8] = PlayerPrefs.GetInt("armyindex08", 11);
        if (_selected_army[0] == 0) _selected_army[0] = 1;
        if (_selected_skill[0] == 0) _selected_skill[0] = 1;
	}
    /// <summary>
    /// Restores new-game defaults, clears GameRuns' world and stage, and writes the result at once;
    /// _point and the options keep their values.
    /// </summary>
    public void reset_information()
    {
        _isreview = 0;
		_prologue = 0;
		_hard = 0;
		_mhp = 100;
		_atk = 3;
		_recoveryhp = 2.5f;
		_coin = 0;
        _stageno = 0;
        _worldno = 0;
        _ispurchase = 0;
        _useweapon = 0;
        _selected_skill[0] = 1;
        _selected_skill[1] = 0;
        GameRuns.m_worldno = 0;
        GameRuns.m_stageno = 0;
        for (int i = 0; i < 8; ++i)
		{
			_skillLv[i] = 0;
		}
		for (int i = 0; i < 10; ++i)
		{
			_armyLv[i] = 0;
		}
        for (int i = 0; i < 30; ++i)
        {
            _weaponLv[i] = 0;
        }

		_skillLv[0] = _skillLv[1] = 1;
		_armyLv[0] = 1;
        _weaponLv[0] = 1;

		for (int i = 0; i < 5; ++i)
		{
			_selected_army[i] = 0;
		}
		if (_selected_army[0] == 0) _selected_army[0] = 1;
        if (_selected_skill[0] == 0) _selected_skill[0] = 1;

        _armyindex[0] = 1;
        _armyindex[1] = 2;
        _armyindex[2] = 3;
        _armyindex[3] = 4;
        _armyindex[4] = 5;
        _armyindex[5] = 6;
        _armyindex[6] = 8;
        _armyindex[7] = 10;
        _armyindex[8] = 11;
        save_information();
    }
	public float get_angle(float ax, float ay, float bx, float by)
	{
		// Signed angle in radians from vector a to vector b, found with atan2 of cross and dot;
		// a=(1,0), b=(0,1) gives minus pi/2.
		return Mathf.Atan2(bx * ay - by * ax, bx * ax + by * ay);
	}

    Rect m_rect0 = new Rect();
    Rect m_coods = new Rect();
    public void DrawTextureWithTexCoords(Texture tex, 
                                         float x, float y, float w, float h, 
                                         float u, float v, float uw, float vw)
    {
        float image_w = tex.width;
        float image_h = tex.height;
        m_rect0.Set(x, y, w, h);
        // v is measured from the top in pixels while texture coordinates start at the bottom, so
        // it is flipped: for a texture 256 high, v 0 and vw 64 give 0.75. The two Rect fields are
        // reused between calls.
        m_coods.Set(u / image_w, (tex.height - (v + vw)) / image_h, uw / image_w, vw / image_h);
        GUI.DrawTextureWithTexCoords(m_rect0, tex, m_coods, true);
    }
    //
    public void PlayWave(AudioSource source, AudioClip clip)
    {
        source.volume = 1.0f;
        // Volume is reset to full before the sound check, so a muted call still changes the
        // source's volume.
        if(_enablesound) source.PlayOneShot(clip);
    }
    public void PlayBGM(AudioSource source)
    {
        // Pause instead of Stop keeps the music's position for when it is turned back on.
        if (_enablemusic) source.Play();
        else source.Pause();
    }
    public void ConnectReviewPage_IOS(int app_idnr)
    {
    }
    public void ConnectReviewPage_TStore(string productid)
    {
        // Opens a store page only when the tstore flag is set.
        if (tstore)
        {
            string url = "http://tsto.re/" + productid;
            Application.OpenURL(url);
        }
    }
    public void ConnectReviewPage_Android(string bundle)
    {
        // Opens the Play Store listing for the given bundle id.
        string url = "https://play.google.com/store/apps/details?id=" + bundle + "&reviewId=0";
        Application.OpenURL(url);
    }
    public void ConnectIOSAppLink(int app_idnr)
    {
    }
    public int GetIndexFromString(string str, string token)
    {
        // TrimStart strips any leading characters found in token, not the token as a prefix:
        // "btn12" with "btn" gives 12, and so does "nb12". Int32.Parse throws if the rest is not a
        // number.
        string result = str.TrimStart(token.ToCharArray());
        int id = System.Int32.Parse(result);
        return id;
    }
    public static bool GetFlag(uint flag, uint c)
	{
		// True when flag and c share any bit.
		return (flag & c) != 0x0;
	}
    public static uint setFlag(uint flag, uint c)
	{
		// The result equals flag OR c whether or not the bits were already set.
		if((flag & c) != c) flag |= c;
		return flag;
	}

    public void GetBezierCurv3D(ref Vector3 outv, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float inv_t, inv_t_sq;
        inv_t = 1.0f - t;
        inv_t_sq = inv_t * inv_t;

        outv.x = p1.x * inv_t_sq + 2.0f * p2.x * inv_t * t + p3.x * t * t;
        outv.y = p1.y * inv_t_sq + 2.0f * p2.y * inv_t * t + p3.y * t * t;
        outv.z = p1.z * inv_t_sq + 2.0f * p2.z * inv_t * t + p3.z * t * t;
    }

    Vector2 outv2d = new Vector2(0, 0);
    /// <summary>
    /// Quadratic Bezier through p1, p2, p3; t 0.5 gives 0.25*p1 + 0.5*p2 + 0.25*p3. The result is
    /// built in a reused field and returned as a copy.
    /// </summary>
    public Vector2 GetBezierCurv2D(Vector2 p1, Vector2 p2, Vector2 p3, float t)
    {
        float inv_t, inv_t_sq;
        inv_t = 1.0f - t;
        inv_t_sq = inv_t * inv_t;

        outv2d.x = p1.x * inv_t_sq + 2.0f * p2.x * inv_t * t + p3.x * t * t;
        outv2d.y = p1.y * inv_t_sq + 2.0f * p2.y * inv_t * t + p3.y * t * t;
        return outv2d;
    }
	public int get_price(int baseprice, int increase, int Lv, int maxLv)
	{
        // The level is capped at maxLv minus one. Each step adds an increment that grows by the
        // base increment, so the price is base + increase*(1+2+...+(Lv-1)). Example: base 100,
        // increase 10, Lv 4 gives 100+10+20+30 = 160, and Lv 1 or below gives the base.
        if (Lv >= maxLv) Lv = maxLv - 1;
        int incprice = increase;
        int result = baseprice;
		for(int i=0; i < Lv - 1; ++i)
		{                        
            result += increase;
            increase += incprice;
		}
        return result;
	}
    public void init_purchase()
    {
        // In tstore builds this only logs the app id; otherwise Google Play billing is initialized
        // with the license key.
        if (tstore)
        {
            Debug.Log("TStore APPID: " + TStoreInAppManager.Instance.APP_ID);
            return;
        }
        /*
        Google*/
        string key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
        GoogleIAB.init(key);
    }
    /// <summary>
    /// Defaults for a 960x640 layout until initialize overwrites them with the real screen.
    /// </summary>
    public static int screenwidth = 960;
	public static int screenheight = 640;
	public static int screenhalfx = screenwidth / 2;
	public static int screenhalfy = screenheight / 2;
	public static float ratiox = screenwidth / 960.0f;
	public static float ratioy = screenheight / 640.0f;

	public static int _isreview;
	public static int _prologue = 0;
	public static int _hard = 0;
	public static int _point = 0;
	public static int _mhp = 100;
	public static int _atk = 3;
	public static float _recoveryhp = 2.5f;
	public static int _coin = 0;
    public static int _useweapon = 0;
    public static int _worldno = 0;
    public static int _stageno = 0;
	/// <summary>
	/// These array sizes bound the loops in save_information, read_information and
	/// reset_information.
	/// </summary>
	public static int[] _skillLv = new int[8];
	public static int[] _armyLv = new int[10];
    public static int[] _weaponLv = new int[30];
	public static int[] _selected_army = new int[5];
	public static int[] _selected_skill = new int[2];
    public static int[] _armyindex = new int[9];
	public static bool _enablesound = true;
	public static bool _enablemusic = true;
	public static string _debugtext1 = "none";
	public static string _debugtext2 = "none";
    public static bool _appstarted = false;
    public static bool _androiddebug = false;
    public static int _ispurchase = 0;
    public static int _viarate = 1;
    public static float rbd = 0.5f;
	public static bool debug = false;
    public static bool tstore = false;
    public static int app_idnr = 0;
    public static bool _isEnableBanner = false;

    public static int get_skillLv(int index) { return _skillLv[index]; }
    public static void add_skillLv(int index, int add) { _skillLv[index] += add; }
    public static int get_armyLv(int index) { return _armyLv[index]; }
    public static void set_armyLv(int index, int lv) { _armyLv[index] = lv; }
    public static void add_armyLv(int index, int add) { _armyLv[index] += add; }
    public static void set_weaponLv(int index, int lv) { _weaponLv[index] = lv; }
    public void AddClickEventListener(GameObject go, UIEventListener.VoidDelegate onClick)
    {
        UIEventListener.Get(go).onClick = onClick;
    }
    public void SendGoogleAnalytics(GAEvent gaEvent)
    {
        gaEvent.Send();
    }
}
