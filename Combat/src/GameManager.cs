/*
 * Holds the game's one persistent manager, which loads shared lookup data at startup and answers
 * lookups for the rest of the game. Awake builds the instance, applies saved options, picks the
 * server address, starts clock syncing and fires one HttpManager request per data table. Each
 * callback fills a static dictionary whenever its response arrives, so these getters see null
 * tables until their request has completed. Start then downloads the music table and sets
 * Initialized. Map loading, PlayerPrefs JSON options and BinaryFormatter file saves share the same
 * class.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization.Formatters.Binary;
using View;
using Combat;
using DG.Tweening;
using MapEditor;
using System.IO;


/// <summary>
/// Scene-persistent singleton; most data lives in static fields, so every instance method reads the
/// same tables.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake to run; any later GameManager destroys itself and leaves this
    /// unchanged.
    /// </summary>
    public static GameManager Instance = null;

    public Transform[] initPrefabs;
    public Texture initTex;
    public int PointId = 1;
    public CombatMode CombatMode = CombatMode.Normal;
    public int CombatBackPos;

    /// <summary>
    /// Each of these tables is filled by ToDictionary keyed on the row id, so a duplicate id in a
    /// response makes that callback throw and leaves the table null.
    /// </summary>
    private static Dictionary<int, VEquipment> equips = null;
    /// <summary>
    /// Key：依赖装备ID，Vaue：所依赖它的装备ID
    /// </summary>
    public static Dictionary<int, List<int>> EquipRelations = new Dictionary<int, List<int>>();
    private static Dictionary<int, VItem> items = null;
    private static Dictionary<int, VTerm> terms = null;
    private static Dictionary<int, VMonster> monsters = null;
    private static Dictionary<int, VHero> heroes = null;
    private static Dictionary<int, VBoss> bosses = null;
    private static Dictionary<int, VBuff> idBuffs = null;
    private static Dictionary<string, VBuff> nameBuffs = null;
    private static Dictionary<int, NPC> npcs = null;
    private static Dictionary<int, City> cities = null;
    /// <summary>
    /// Parent city id mapped to its child cities; replaced wholesale when the city data arrives.
    /// </summary>
    private static Dictionary<int, List<City>> childCities = new Dictionary<int, List<City>>();
    private static Dictionary<int, Checkpoint> checkpoints = null;
    /// <summary>
    /// Checkpoint rows are appended here, so each run of the checkpoint callback adds its tutorial
    /// rows again.
    /// </summary>
    private static List<Checkpoint> tutorialPoints = new List<Checkpoint>();
    private static Dictionary<int, List<Checkpoint>> areaPoints;
    private static Dictionary<int, VChartlet> chartlets = null;
    /// <summary>
    /// Music id per city id and per checkpoint id, built from the music table in Start; the first
    /// mapping read for an id wins.
    /// </summary>
    private static Dictionary<int, int> cityMusic = new Dictionary<int, int>();
    private static Dictionary<int, int> pointMusic = new Dictionary<int, int>();
    /// <summary>
    /// The last map loaded by any load method; LoadMap with force set to false reuses it.
    /// </summary>
    public static MapEditor.Map CombatMap;
    private static Dictionary<int, MonsterPassiveSkill> passiveSkills = null;

    public OptionsData Options { get; set; }
    private bool m_bInitialized;

    /// <summary>
    /// Runs once from Awake on the surviving instance, before any network setup, so Options is set
    /// before anything reads it.
    /// </summary>
    private void Init()
    {
        foreach (var prefab in initPrefabs)
        {
            // Instantiates every prefab except the one named Reporter and keeps each copy alive
            // across scene loads.
            if ("Reporter".Equals((prefab.name))) continue;
            Transform instance = Instantiate(prefab);
            DontDestroyOnLoad(instance);
        }
        //初始化UI选项
        Options = ReadData<OptionsData>("Options");
        // Localization is set up from the stored language before SetOptions applies screen and
        // audio settings.
        Localizer.Init(Options.language);
        SetOptions();
    }

    public void SetOptions()
    {
        SetResolution(Options.resolution, Options.isFullScreen);
        AudioManager.Instance.SetMucicVolumn(Options.music);
        AudioManager.Instance.SoundVolumn = Options.sound;
    }

    /// <summary>
    /// Reads width and height from the enum's name, which must have the form prefix_width_height;
    /// for example A_1280_720 splits into three parts and gives 1280 by 720. Any other number of
    /// parts logs an error and leaves the screen unchanged.
    /// </summary>
    public void SetResolution(Resolution r, bool fullscreen)
    {
        var parts = r.ToString().Split('_');
        if (parts.Length != 3)
        {
            Debug.LogError("分辨率命名格式不对");
            return;
        }
        // TrimEnd and TrimStart remove stray spaces around the numbers; a part that is still not
        // an integer makes int.Parse throw.
        int width = int.Parse(parts[1].TrimEnd());
        int height = int.Parse(parts[2].TrimStart());
        Screen.SetResolution(width, height, fullscreen);
    }

    /// <summary>
    /// Writes obj with BinaryFormatter to the data folder under persistentDataPath and creates the
    /// folder if it is missing.
    /// </summary>
    public static void Save(string fileName, object obj)
    {
        string dir = Dir();
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        BinaryFormatter bf = new BinaryFormatter();
        // File.Create replaces any existing file of this name; Dir ends with a slash, so fileName
        // is added straight after it.
        FileStream file = File.Create(dir + fileName);
        bf.Serialize(file, obj);
        file.Close();
    }

    private static string Dir()
    {
        return Application.persistentDataPath + "/data/";
    }

    /// <summary>
    /// Returns a fresh default T when the key is missing or empty or the JSON gives null, so
    /// callers always get an object.
    /// </summary>
    public T ReadData<T>(string key) where T : new()
    {
        string json = PlayerPrefs.GetString(key);
        if (string.IsNullOrEmpty(json))
        {
            return new T();
        }
        var obj = JsonUtility.FromJson<T>(json);
        if (obj == null) return new T();
        return obj;
    }

    /// <summary>
    /// Returns false and writes nothing for null data, an empty key or empty JSON; on success the
    /// JSON replaces the key's old value.
    /// </summary>
    public bool SaveData<T>(string key, T data)
    {
        if (data == null || string.IsNullOrEmpty(key))
            return false;
        string json = JsonUtility.ToJson(data);
        if (string.IsNullOrEmpty(json))
            return false;
        PlayerPrefs.SetString(key, json);
        return true;
    }

    public VUser User { get; set; }
    public int CityId { get; set; }

    public static List<VHero> Heroes
    {
        get
        {
            return new List<VHero>(heroes.Values);
        }
    }

    /// <summary>
    /// True only after Start has parsed the music table; the HTTP data tables are filled on their
    /// own schedule.
    /// </summary>
    public static bool Initialized { get { return Instance.m_bInitialized; } }

    /// <summary>
    /// The singleton check runs first so a duplicate is destroyed before it instantiates prefabs or
    /// sends requests.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        // Init must run before the server address is chosen, and StartTime before the data
        // requests are sent.
        Init();//初始化游戏单例
        string serverUrl = string.Empty;
        switch (GameConfig.Env)
        {
            case Environment.Local:
                serverUrl = "http://192.168.2.101:3000"; break;
            case Environment.Test:
                serverUrl = "http://192.168.2.18:3000"; break;
            case Environment.Prod:
                serverUrl = "http://203.0.113.67:3739"; break;
        }

        // A value in the GAME_SERVER_URL environment variable replaces the address chosen for
        // GameConfig.Env; an Env value with no case leaves the address empty unless that variable
        // is set.
        serverUrl = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? serverUrl; // the host points the game at its server here
        GameConfig.ServerUrl = serverUrl;
        //下载静态资源;
        HttpManager.BaseUrl = serverUrl;
        BundleManager.SetSourceAssetBundleURL(serverUrl + "/AssetBundles/");

        CityId = 10;//设置城镇ID为帕琪尼登山营
        StartTime();
        // These requests run independently, and their callbacks may arrive in any order.
        HttpManager.Get<List<VItem>>(GameConfig.ItemGet, results =>
        {
            items = results.ToDictionary(x => x.id);
        });

        HttpManager.Get<List<VEquipment>>(GameConfig.EquipGet, results =>
        {
            equips = results.ToDictionary(x => x.id);
        });
        /** 接受回来的数组
        "{"id":12078,"parentEquipId":5327,"equipId":5336},{"id":12079,"parentEquipId":5327,"equipId":5335}"
        **/
        HttpManager.Get<List<VEquipRelation>>(GameConfig.EquipRelationQuery, (ers) =>
        {
            // Groups relation rows by parent id; for example rows with parentEquipId 5327 and
            // equipIds 5336 and 5335 give EquipRelations[5327] = [5336, 5335].
            foreach (var x in ers)
            {
                List<int> relations;
                if (!EquipRelations.TryGetValue(x.parentEquipId, out relations))
                {
                    relations = new List<int>();
                    EquipRelations.Add(x.parentEquipId, relations);
                }
                relations.Add(x.equipId);
            }
        });

        HttpManager.Get<List<VMonster>>(GameConfig.MonsterQuery, rs =>
        {
            monsters = rs.ToDictionary(x => x.id);
        });

        HttpManager.Get<List<VTerm>>(GameConfig.TermQuery, results =>
        {
            terms = results.ToDictionary(x => x.id);
        });

        HttpManager.Get<List<VHero>>(GameConfig.HeroGet, results =>
        {
            heroes = results.ToDictionary(x => x.id);
        });

        HttpManager.Get<List<VBoss>>(GameConfig.BossQuery, results =>
        {
            bosses = results.ToDictionary(x => x.id);
        });

        HttpManager.Get<List<VBuff>>(GameConfig.BuffQuery, rs =>
        {
            idBuffs = rs.ToDictionary(x => x.id);
            // Buffs are indexed twice, by id and by scriptName, so GetBuff<T> can look a buff up
            // by class name; duplicate script names make this line throw.
            nameBuffs = rs.ToDictionary(x => x.scriptName);
        });

        HttpManager.Get<List<City>>(GameConfig.CityQuery, results =>
        {
            cities = results.ToDictionary(x => x.id);
            // Groups cities by their cityId field, so each parent id lists its children for
            // GetChildCities.
            childCities = results.GroupBy(r => r.cityId)
                .ToDictionary(x => x.Key, x => x.ToList());
        });

        HttpManager.Get<List<Checkpoint>>(GameConfig.CheckpointGet, results =>
        {
            // Tutorial checkpoints are those whose type equals the integer value of
            // CombatMode.Tutorial.
            checkpoints = results.ToDictionary(x => x.id);

            //类型是2的是剧情引导关卡
            tutorialPoints.AddRange(results.Where(p => p.type == (int)CombatMode.Tutorial));
        });

        HttpManager.Get<List<NPC>>(GameConfig.NpcQuery, results =>
        {
            npcs = results.ToDictionary(x => x.id);
        });


        HttpManager.Get<List<VChartlet>>(GameConfig.ChartletQuery, results =>
        {
            chartlets = results.ToDictionary(x => x.id);
        });

        HttpManager.Get<List<MonsterPassiveSkill>>(GameConfig.MonsterPassiveSkillQuery, results =>
        {
            passiveSkills = results.ToDictionary(x => x.id);
        });
    }

    /// <summary>
    /// Reads GameConfig.ServerUrl, which Awake sets, so the music download always uses the chosen
    /// server.
    /// </summary>
    IEnumerator Start()
    {
        //请求音乐配置
        var www = UnityWebRequest.Get(GameConfig.ServerUrl + "/GameData/music.txt");
        yield return www.SendWebRequest();
        // On a network or HTTP error no music is mapped and Initialized stays false.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.LogError("Download GameData failed:" + www.responseCode);
            www.Dispose();
            yield break;
        }
        using (TextReader tr = new StringReader(www.downloadHandler.text))
        {
            // The response text is already held by the reader, so the request can be disposed
            // here.
            www.Dispose();
            string line = null;
            while ((line = tr.ReadLine()) != null)
            {
                // Each line is tab separated: music id, then an optional JSON int array of city
                // ids, then an optional array of checkpoint ids. For example "3\t[10,11]\t[101]"
                // maps cities 10 and 11 and checkpoint 101 to music 3.
                var paras = line.Split('\t');
                var id = int.Parse(paras[0]);
                if (paras.Length > 1 && !string.IsNullOrEmpty(paras[1]))
                {
                    var citys = JsonConvert.DeserializeObject<int[]>(paras[1]);
                    foreach (var cityId in citys)
                    {
                        // A city already mapped keeps its first music id; the later one is only
                        // logged.
                        if (cityMusic.ContainsKey(cityId))
                        {
                            Debug.LogWarningFormat("重复城镇音乐:{0} -> {1}", cityId, id);
                            continue;
                        }
                        cityMusic.Add(cityId, id);
                    }
                }

                if (paras.Length > 2 && !string.IsNullOrEmpty(paras[2]))
                {
                    var points = JsonConvert.DeserializeObject<int[]>(paras[2]);
                    foreach (var pointId in points)
                    {
                        if (pointMusic.ContainsKey(pointId))
                        {
                            Debug.LogWarningFormat("重复关卡音乐:{0} -> {1}", pointId, id);
                            continue;
                        }
                        pointMusic.Add(pointId, id);
                    }
                }
            }
        }

        // Set last, after every line has been read.
        m_bInitialized = true;
    }

    public void PlayButtonSound()
    {
        PlaySound("common-button");
    }

    public void PlaySound(string name)
    {
        Singleton<BundleManager>.Instance.Load<AudioClip>(BundleConfig.AUDIO_SOUND, name, sound =>
        {
            AudioManager.Instance.PlaySound(sound, 1f);
        });
    }

    /// <summary>
    /// Deserializes the map file into the shared CombatMap and returns it; a null result is logged
    /// and still returned.
    /// </summary>
    private Map _LoadMap(string absolutePath)
    {
        CombatMap = Serializer.ToObject<Map>(File.ReadAllBytes(absolutePath));
        if (CombatMap == null)
        {
            Debug.LogError("加载地图失败");
        }
        return CombatMap;
    }

    /// <summary>
    /// Records pointId in PointId, which GetPointMusic reads, then loads Checkpoint/&lt;id&gt;.eld
    /// from streaming assets.
    /// </summary>
    public Map LoadCheckpoint(int pointId)
    {
        PointId = pointId;
        string path = System.IO.Path.Combine(Application.streamingAssetsPath, "Checkpoint/" + pointId + ".eld");
        return _LoadMap(path);
    }

    /// <summary>
    /// With the default force of true the file is always reread; with false a map that is already
    /// loaded is returned as it is.
    /// </summary>
    public Map LoadMap(string relativePath, bool force = true)
    {
        if (force || CombatMap == null)
        {
            string path = System.IO.Path.Combine(Application.streamingAssetsPath, relativePath);
            return _LoadMap(path);
        }
        return CombatMap;
    }

    /// <summary>
    /// Picks one .eld file in the folder at random; an empty folder makes files[index] throw.
    /// </summary>
    public Map RandomMap(string relativePath)
    {
        string dir = System.IO.Path.Combine(Application.streamingAssetsPath, relativePath);
        var files = System.IO.Directory.GetFiles(dir, "*.eld");
        // The int overload of Random.Range excludes its upper bound, so index runs from 0 to
        // files.Length - 1.
        int index = UnityEngine.Random.Range(0, files.Length);
        Debug.Log("地图路径:" + files[index]);
        return _LoadMap(files[index]);
    }

    /// <summary>
    /// Stores the user and copies its token into HttpManager.TOKEN.
    /// </summary>
    public void LoginSuccess(VUser user)
    {
        User = user;
        HttpManager.TOKEN = user.token;
    }

    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Falls back to music 1 when the current city has no mapping.
    /// </summary>
    public int GetCityMusic()
    {
        int musicId;
        if (!cityMusic.TryGetValue(CityId, out musicId))
        {
            musicId = 1;
        }
        return musicId;
    }

    public int GetPointMusic()
    {
        int musicId;
        // An unmapped checkpoint gets 12 or 13, because Random.Range(0, 2) returns 0 or 1.
        if (!pointMusic.TryGetValue(PointId, out musicId))
        {
            //战斗BGM随机12~13
            return 12 + UnityEngine.Random.Range(0, 2);
        }
        return musicId;
    }

    public MonsterPassiveSkill GetPassiveSkill(int id)
    {
        MonsterPassiveSkill psk;
        if (passiveSkills.TryGetValue(id, out psk))
        {
            return psk;
        }
        Debug.LogError("找不到怪物被动:" + id);
        return null;
    }

    public VChartlet GetChartlet(int id)
    {
        VChartlet c;
        if (chartlets.TryGetValue(id, out c))
        {
            return c;
        }
        Debug.LogError("找不到贴图:" + id);
        return null;
    }

    /// <summary>
    /// Copies the keys to a list so one can be picked by index; an empty table still goes on to
    /// index an empty list.
    /// </summary>
    public int RandomChartlet()
    {
        if (chartlets.Count == 0)
        {
            Debug.LogError("贴图数据为空");
        }
        List<int> keys = new List<int>(chartlets.Keys);
        return keys[UnityEngine.Random.Range(0, keys.Count)];
    }

    public VTerm GetTerm(int id)
    {
        VTerm t;
        if (terms.TryGetValue(id, out t))
        {
            return t;
        }
        Debug.LogError("找不到术语" + id);
        return null;
    }

    public int HeroCount
    {
        get
        {
            if (heroes == null)
            {
                Debug.LogError("英雄数据未初始化");
                return 0;
            }
            return heroes.Count;
        }
    }

    public VHero GetHero(int id)
    {
        VHero hero;
        if (heroes.TryGetValue(id, out hero))
        {
            return hero;
        }
        Debug.LogError("找不到英雄" + id);
        return null;
    }

    public VItem GetItem(int id)
    {
        VItem item;
        if (items.TryGetValue(id, out item))
        {
            return item;
        }
        Debug.LogError("找不到物品" + id);
        return null;
    }

    /// <summary>
    /// Returns a new list of every checkpoint whose areaId equals id; none gives an empty list.
    /// </summary>
    public List<Checkpoint> GetCheckpoints(int id)
    {
        return new List<Checkpoint>(
            checkpoints.Values.Where(x => x.areaId == id));
    }
    public List<NPC> GetNPCs()
    {
        return new List<NPC>(npcs.Values.Where(x => x.cityId == CityId));
    }
    /// <summary>
    /// NPC, checkpoint and city lookups throw when the id is unknown, while the other getters log
    /// an error and return null.
    /// </summary>
    public NPC GetNPC(int id)
    {
        NPC npc;
        if (npcs.TryGetValue(id, out npc))
        {
            return npc;
        }
        throw new Exception("找不到NPC:" + id);
    }

    public Checkpoint GetCheckpoint(int id)
    {
        Checkpoint chpt;
        if (checkpoints.TryGetValue(id, out chpt))
        {
            return chpt;
        }
        throw new Exception("找不到关卡:" + id);
    }

    public City GetCity(int id)
    {
        City city;
        if (cities.TryGetValue(id, out city))
        {
            return city;
        }
        throw new Exception("找不到城市:" + id);
    }

    /// <summary>
    /// An id of 0 means the current CityId. Returns null, not an empty list, when the city has no
    /// children.
    /// </summary>
    public List<City> GetChildCities(int id = 0)
    {
        id = id == 0 ? CityId : id;
        List<City> suburbs;
        if (childCities.TryGetValue(id, out suburbs))
        {
            return suburbs;
        }
        return null;
    }

    /// <summary>
    /// Matches the simple name of T against each buff's scriptName.
    /// </summary>
    public VBuff GetBuff<T>() where T : BaseBuff
    {
        VBuff buff;
        if (nameBuffs.TryGetValue(typeof(T).Name, out buff))
        {
            return buff;
        }
        Debug.LogError("找不到Buff:" + typeof(T));
        return null;
    }
    public VBuff GetBuff(int id)
    {
        VBuff buff;
        if (idBuffs.TryGetValue(id, out buff))
        {
            return buff;
        }
        Debug.LogError("找不到Buff,ID:" + id);
        return null;
    }

    public VMonster GetMonster(int id)
    {
        VMonster monster;
        if (monsters.TryGetValue(id, out monster))
        {
            return monster;
        }
        Debug.LogError("找不到怪物" + id);
        return null;
    }

    public VEquipment GetEquipment(int id)
    {
        VEquipment eq;
        if (equips.TryGetValue(id, out eq))
        {
            return eq;
        }
        Debug.LogError("找不到装备" + id);
        return null;
    }

    public List<VEquipment> GetAllEquipments()
    {
        if (equips == null)
        {
            Debug.LogError("数据未初始化");
            return null;
        }
        return new List<VEquipment>(equips.Values);
    }

    public VBoss GetBoss(int id)
    {
        VBoss boss;
        if (bosses.TryGetValue(id, out boss))
        {
            return boss;
        }
        Debug.LogError("找不到Boss:" + id);
        return null;
    }

    public DateTime ServerTime { get; private set; }
    public bool IsTime { get; private set; }

    /// <summary>
    /// Requests the time once, then starts the ticking coroutine, which waits for that first
    /// answer.
    /// </summary>
    public void StartTime()
    {
        //获取时间
        GetServerTime();
        StartCoroutine(CountSeconds());
    }

    public void GetServerTime()
    {
        HttpManager.GetBackground<DateTime>(GameConfig.GetTime, (time) =>
        {
            // Stores the server time shifted forward by eight hours and sets IsTime, which
            // releases CountSeconds.
            ServerTime = time.AddHours(8);
            IsTime = true;
        });
    }


    /// <summary>
    /// 从非零秒开始计时
    /// </summary>
    /// <returns></returns>
    public IEnumerator CountSeconds()
    {
        // Nothing ticks until the first server time has arrived.
        yield return new WaitUntil(() => IsTime);
        while (true)
        {
            // On each whole minute this queues a ServerTimeEvent and asks for the time again; the
            // reply later overwrites ServerTime.
            if (ServerTime.Second == 0)
            {
                Singleton<EventManager>.Instance.QueueEvent(new ServerTimeEvent());
                //重新同步时间
                GetServerTime();
            }

            yield return new WaitForSeconds(1);
            // Advances the clock by one second per WaitForSeconds(1), so counting starts from the
            // second the server returned.
            ServerTime = ServerTime.AddSeconds(1);

        }
    }


}
