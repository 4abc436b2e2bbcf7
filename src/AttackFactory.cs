/*
 * Loads wave rows from a comma-separated text resource in Awake, and ReadyLevel then picks one
 * level's rows, builds a tracker per wave and totals the attackers to expect. Update advances a
 * one-second level clock and spawns every wave whose StartSeconds equals the clock, first loading
 * that wave's palette and stamping the running wave index on each attacker. When attackers are
 * shot, AttackerDestroyed counts them down per level and per wave, reports completions to the
 * scene, rolls for a power-up and awards a perfect clear if the wave dealt no shield damage.
 * ReadyLevel must run before Update spawns anything.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class AttackFactory : MonoBehaviour
{
    /// <summary>
    /// Every row parsed from the resource, for all levels; filled once in Awake and only read
    /// afterwards.
    /// </summary>
    public List<AttackLevelWave> LevelDefinitions;
    /// <summary>
    /// Rows whose LevelID matches the readied level, in file order, which is also the order used
    /// when several waves share one second.
    /// </summary>
    public List<AttackLevelWave> CurrentLevel;
    /// <summary>
    /// Per-wave counters indexed by the wave number stamped on each attacker, that is by the order
    /// in which waves were spawned.
    /// </summary>
    public List<AttackWaveTracking> WaveTracker;
    /// <summary>
    /// Root objects of all spawned attackers; entries are removed when shot and cleared on
    /// GameOver, and ShowInstructionsDelay reads element 0.
    /// </summary>
    public List<GameObject> AttackersList;
    //Spawn locations
    //Firing locations

    public Transform[] SpawnLocations;
    /// <summary>
    /// SpawnLocations indices 0 to 9 are used by the patterns, so it needs ten entries;
    /// FiringLocations 0 and 1 are targets for firing attackers.
    /// </summary>
    public Transform[] FiringLocations;

    //Prefabs for the objects which will be instantiated
    public GameObject prefabAttackerSingle;
    /// <summary>
    /// Type 0 in SpawnAttacker uses the single prefab, any other type the firing prefab.
    /// </summary>
    public GameObject prefabAttackerFiring;
    /// <summary>
    /// One of these is picked uniformly for each power-up.
    /// </summary>
    public GameObject[] prefabsPowerUps;

    //References to other objects
    public GameSceneManager _scene;
    /// <summary>
    /// Passed to every attacker and used for the perfect-clear bonus.
    /// </summary>
    public OverlayPointsFactory overlayFactory;
    public InstructionsAnimate instructions;
    /// <summary>
    /// Power-ups still alive; rebuilt by ReadyLevel and cleared by GameOver.
    /// </summary>
    public List<GameObject> PowerupList;

    //Gameplay time to check next spawns
    private int levelTime;

    /// <summary>
    /// Highest LevelID seen in the data; ReadyLevel clamps requests down to it.
    /// </summary>
    private int maxLevel;
    /// <summary>
    /// Together these count consecutive readies of the same level, which raises the power-up
    /// chance.
    /// </summary>
    private int lastLevel;
    private int lastLevelReplayed;
    /// <summary>
    /// Six colours rebuilt by LoadWaveColours before each wave spawns; each attacker picks one.
    /// </summary>
    private Color[] waveColours;

    /// <summary>
    /// Snapshot of the total taken in ReadyLevel, while totalAttackerCount is decremented on each
    /// kill.
    /// </summary>
    public int leveltotalAttackerCount;
    public int totalAttackerCount;
    /// <summary>
    /// Index of the next wave to spawn; it becomes the attacker's wave and the WaveTracker slot.
    /// </summary>
    private int currentWave;
    /// <summary>
    /// Absolute Time.time at which the level clock ticks next.
    /// </summary>
    private float nextSpawnTime;
    //Once this get set to true it is ready to run
    private bool readyForUse;
    /// <summary>
    /// Seconds per tick of levelTime.
    /// </summary>
    private readonly float spawnSpeed = 1;

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        // Definitions are loaded in Awake so they exist before this object's Start and first
        // Update.
        LoadLevelDefintions();
    }

    void Start()
    {
        // First tick falls one second after Start.
        nextSpawnTime = Time.time + spawnSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing spawns until ReadyLevel sets readyForUse; while paused or over, levelTime stops,
        // and nextSpawnTime is not pushed forward, so the next tick fires on the first unpaused
        // frame.
        if (readyForUse == false || _scene.gameOver == true || _scene.gamePaused == true)
        {
            return;
        }

        // At most one tick per frame, and the next time is taken from now, so a late frame delays
        // the clock rather than being caught up.
        if (Time.time > nextSpawnTime)
        {
            //Spawn next attackers if required
            foreach (AttackLevelWave w in CurrentLevel)
            {
                // Waves match on the exact integer second; e.g. rows at StartSeconds 0 and 5 spawn
                // on the ticks where levelTime is 0 and 5, and rows sharing a second all spawn on
                // the same tick.
                if (w.StartSeconds == levelTime)
                {
                    // Colours must be loaded before spawning, because each attacker picks its
                    // colour from waveColours.
                    LoadWaveColours(w.WaveColour);
                    int spawned = SpawnAttackerWave(w);
                    // The actual spawn count replaces the tracker's count; currentWave is
                    // incremented only afterwards, so all attackers of this wave carry the same
                    // index.
                    WaveTracker[currentWave].spawned = spawned;
                    currentWave++;
                }
            }

            // The clock advances even on ticks where no wave matched.
            levelTime += 1;
            nextSpawnTime = Time.time + spawnSpeed;
        }
    }

    /// <summary>
    /// Fades each renderer out over one second and destroys the object at 1.2 seconds, so the fade
    /// completes first; null entries are objects already destroyed.
    /// </summary>
    public void GameOver()
    {
        //Remvoe all attackers, to game is over
        foreach (var a in AttackersList)
        {
            if (a != null)
            {
                // The attacker's renderer sits on a child, while a power-up's is on its root.
                SpriteRenderer sr = a.GetComponentInChildren<SpriteRenderer>();
                sr.DOFade(0f, 1.0f);
                Destroy(a, 1.2f);
            }
        }
        // The list is cleared at once, so later AttackerDestroyed calls for these objects find
        // nothing to remove.
        AttackersList.Clear();

        foreach (var p in PowerupList)
        {
            if (p != null)
            {
                SpriteRenderer sr = p.GetComponent<SpriteRenderer>();
                sr.DOFade(0f, 1.0f);
                Destroy(p, 1.2f);
            }
        }
        PowerupList.Clear();
    }

    //This will only be called when shot
    public void AttackerDestroyed(GameObject a)
    {
        // Removed whatever the game state, so the list never keeps a destroyed attacker.
        AttackersList.Remove(a);
        // After game over no score or wave bookkeeping happens; the object is only destroyed.
        if (_scene.gameOver == false)
        {
            Attacker att = a.GetComponentInChildren<Attacker>();
            // Attackers with a negative wave are not counted toward level or wave totals.
            if (att.wave >= 0)
            {
                totalAttackerCount--;

                // Points were set at spawn as maxSize times ten.
                _scene.AttackerKilled(att.points);
                //Check if all done
                if (totalAttackerCount <= 0)
                {
                    //Level cleared
                    _scene.LevelCompleted();
                }

                //Check if wave cleared
                WaveTracker[att.wave].spawned--;
                // A wave is cleared when its spawned count reaches zero.
                if (WaveTracker[att.wave].spawned <= 0)
                {
                    // WaveCompleted and the power-up roll happen only while attackers remain; the
                    // last kill of the level triggers LevelCompleted instead.
                    if (totalAttackerCount > 0)
                    {
                        //Wave cleared
                        _scene.WaveCompleted();

                        //On cleared, but not complete game wave chance to spawn power up
                        int rng = UnityEngine.Random.Range(0, 9); //Gets a value between 0-8
                        // The roll is one of nine values, so a chance of n gives n in 9; e.g. 3
                        // hits on 0, 1 or 2, one in three, and 9 or more always spawns.
                        if (rng < WaveTracker[att.wave].powerupchance)
                        {
                            //Spawn next level input power up
                            SpawnPowerUp(a.transform);
                        }
                    }

                    //Wave clear with no damage is worth bonus points
                    if (WaveTracker[att.wave].damage == 0)
                    {
                        // The perfect-clear bonus is awarded on any cleared wave, the final one
                        // included.
                        overlayFactory.WaveClearedPerfect(a.transform);
                    }
                }
            }
        }
        // Destroyed half a second later, so effects on the object can still play.
        Destroy(a, 0.5f);
    }

    /// <summary>
    /// Called by a power-up when it ends, to drop it from the list before destroying it.
    /// </summary>
    public void PowerUpDestroyed(GameObject a)
    {
        PowerupList.Remove(a);
        Destroy(a, 0.5f);
    }

    /// <summary>
    /// Adds the attacker's damage to its wave's total, which decides the perfect-clear bonus when
    /// the wave is cleared.
    /// </summary>
    public void ShieldHit(GameObject a)
    {
        Attacker att = a.GetComponentInChildren<Attacker>();
        if (att.wave >= 0)
        {
            WaveTracker[att.wave].damage += att.GetDamage();
        }
    }

    /// <summary>
    /// Forwards bonus points to the scene for callers holding only this factory.
    /// </summary>
    public void AddBonusPoints(int points)
    {
        _scene.AddBonusPoints(points);
    }

    /// <summary>
    /// Only requests above maxLevel are clamped. Lists are rebuilt here, but AttackersList is kept.
    /// </summary>
    public void ReadyLevel(int l)
    {
        if (l > maxLevel)
            l = maxLevel;

        totalAttackerCount = 0;
        CurrentLevel = new List<AttackLevelWave>();
        WaveTracker = new List<AttackWaveTracking>();
        PowerupList = new List<GameObject>();
        // Spawning can start from the next Update; levelTime and currentWave are reset at the end.
        readyForUse = true;

        // Readying the same level again counts a replay; e.g. the third ready in a row of one
        // level gives lastLevelReplayed 2 and adds 4 to every wave's power-up chance.
        if (lastLevel == l)
        {
            //Same game was played - track for powerup chance increase
            lastLevelReplayed++;
        }
        else
        {
            //New game reset increase to power up difficulty
            lastLevelReplayed = 0;
        }
        lastLevel = l;
 
        foreach (AttackLevelWave w in LevelDefinitions)
        {
            if (w.LevelID == l)
            {
                CurrentLevel.Add(w);

                //Create a wave tracker
                AttackWaveTracking awt = new AttackWaveTracking();
                awt.powerupchance = w.PowerUpChance;
                if (lastLevelReplayed > 0)
                {
                    //Increase game difficulty each time same game is played to
                    //Reduce utilising continue to get easier levels
                    int powerupincrease = lastLevelReplayed * 2;
                    awt.powerupchance = awt.powerupchance + powerupincrease;
                }
                WaveTracker.Add(awt);

                // Totals come from GetAttackerWaveAmount and must match what SpawnAttackerWave
                // actually spawns, or the level never ends, or ends early.
                totalAttackerCount += GetAttackerWaveAmount(w);
            }
        }
        leveltotalAttackerCount = totalAttackerCount;

        levelTime = 0;
        currentWave = 0;
    }

    /// <summary>
    /// Per-pattern counts mirror the spawned values in SpawnAttackerWave; unknown patterns give 0
    /// and spawn nothing.
    /// </summary>
    public int GetAttackerWaveAmount(AttackLevelWave w)
    {
        int r = 0;
        switch (w.WavePattern)
        {
            case 1:
                r = 4;
                break;
            case 2:
                r = 4;
                break;
            case 3:
                r = 6;
                break;
            case 4:
                r = 6;
                break;
            case 5:
                r = 10;
                break;
            case 6:
                r = 1;
                break;
            case 7:
                r = 1;
                break;
            case 8:
                r = 2;
                break;
            case 9:
                r = 1;
                break;
            case 10:
                r = 1;
                break;
            case 11:
                r = 1;
                break;
            case 12:
                r = 1;
                break;
            default:
                break;
        }

        return r;
    }

    public int SpawnAttackerWave(AttackLevelWave w)
    {
        int spawned = 0;
        // Only waves at second 0 start with the loader.
        bool slow = w.StartSeconds == 0; //Only start off with loading attackers for the first wave

        switch (w.WavePattern)
        {
            // Each pattern spawns at fixed spawn-point indices, so the order of SpawnLocations
            // decides the formation.
            case 1: //Snake all in a line from the same area
                SpawnAttacker(0, SpawnLocations[0], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[2], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[3], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[5], w.MaxSize, slow);
                spawned = 4;
                break;
            case 2: //Snake all in a line from the same area
                SpawnAttacker(0, SpawnLocations[6], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[7], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[8], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[9], w.MaxSize, slow);
                spawned = 4;
                break;
            case 3: //Arrow wave direction spawn
                SpawnAttacker(0, SpawnLocations[1], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[4], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[6], w.MaxSize, slow);

                SpawnAttacker(0, SpawnLocations[7], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[8], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[9], w.MaxSize, slow);
                spawned = 6;
                break;
            case 4: //Inverse Arrow wave direction spawn
                SpawnAttacker(0, SpawnLocations[0], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[1], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[2], w.MaxSize, slow);

                SpawnAttacker(0, SpawnLocations[3], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[4], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[5], w.MaxSize, slow);
                spawned = 6;
                break;
            case 5: //Max spawn for all azimuth
                SpawnAttacker(0, SpawnLocations[0], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[1], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[2], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[3], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[4], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[5], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[6], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[7], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[8], w.MaxSize, slow);
                SpawnAttacker(0, SpawnLocations[9], w.MaxSize, slow);
                spawned = 10;
                break;
            case 6: //1 Enemy half way left
                // Firing attackers receive a target position; the others get Vector3.zero from the
                // shorter overloads.
                SpawnAttacker(1, SpawnLocations[0], w.MaxSize, FiringLocations[0].position, slow);
                spawned = 1;
                break;
            case 7: //1 enemy half way right
                SpawnAttacker(1, SpawnLocations[3], w.MaxSize, FiringLocations[1].position, slow);
                spawned = 1;
                break;
            case 8: //2 firing enemys 1 on each side
                SpawnAttacker(1, SpawnLocations[0], w.MaxSize, FiringLocations[0].position, slow);
                SpawnAttacker(1, SpawnLocations[3], w.MaxSize, FiringLocations[1].position, slow);
                spawned = 2;
                break;
            case 9: //1  fast move
                // Fast patterns override the attacker's speed with 10.
                SpawnAttacker(0, SpawnLocations[0], w.MaxSize, slow, 10.0f);
                spawned = 1;
                break;
            case 10: //1  fast move
                SpawnAttacker(0, SpawnLocations[2], w.MaxSize, slow, 10.0f);
                spawned = 1;
                break;
            case 11: //1  fast move
                SpawnAttacker(0, SpawnLocations[3], w.MaxSize, slow, 10.0f);
                spawned = 1;
                break;
            case 12: //1  fast move
                SpawnAttacker(0, SpawnLocations[5], w.MaxSize, slow, 10.0f);
                spawned = 1;
                break;
            default:
                break;
        }

        //First couple of start locations add instructions to first four bits
        if (w.LevelID < 2 && w.StartSeconds == 0)
        {
            // Delayed two seconds; the instructions then attach to AttackersList[0], the oldest
            // attacker still listed.
            Invoke("ShowInstructionsDelay", 2f);
        }

        return spawned;
    }

    void ShowInstructionsDelay()
    {
        instructions.ShowInstructionsOn(AttackersList[0]);
    }

    public Attacker SpawnAttacker(int type, Transform loc, int maxSize, bool startLoader)
    {
        // No target is given, so Vector3.zero is passed.
        return SpawnAttacker(type, loc, maxSize, Vector3.zero, startLoader);
    }

    public void SpawnAttacker(int type, Transform loc, int maxSize, bool startLoader, float speed)
    {
        Attacker attacker = SpawnAttacker(type, loc, maxSize, Vector3.zero, startLoader);
        // Speed is set after the full setup so it overrides whatever SetExtra or SetSize chose.
        attacker.speed = speed;
    }

    public Attacker SpawnAttacker(int type, Transform loc, int maxSize, Vector3 target, bool startLoader)
    {
        GameObject aa;
        if (type == 0)
        {
            aa = Instantiate(prefabAttackerSingle, loc.position, loc.rotation);
        }
        else
        {
            aa = Instantiate(prefabAttackerFiring, loc.position, loc.rotation);
        }
        Attacker a = aa.GetComponentInChildren<Attacker>();
        // currentWave has not yet been incremented by Update, so it is this wave's index.
        a.SetExtra(overlayFactory, currentWave, this, target);
        a.SetSize(maxSize); //Set size first
        a.points = maxSize * 10; //level as metric for points - 10, 20, 30, 40, 100
        // The float range 0 to 5.5 truncates to 0 through 5, always inside the six colours; index
        // 5 covers only half a unit, so it comes up about half as often.
        int colorindex = (int)Random.Range(0, waveColours.Length - 0.5f);
        a.SetColor(waveColours[colorindex]);

        AttackersList.Add(aa.gameObject);

        if (startLoader)
        {
            // The loader is optional, driven by the slow flag for first waves.
            a.SetLoader();
        }

        //Attacker is a firing type
        if (type == 1)
        {
            // The firing component gets a back-reference to this factory, and its bullets share
            // the body's colour.
            AttackerFiring af = aa.GetComponentInChildren<AttackerFiring>();
            af.attackFactory = this;
            af.SetBulletColor(waveColours[colorindex]);
        }

        return a;
    }

    public void SpawnAttacker(int type, Transform loc, int maxSize, Vector3 target, bool startLoader, float speed)
    {
        Attacker attacker = SpawnAttacker(type, loc, maxSize, target, startLoader);
        attacker.speed = speed;
    }

    /// <summary>
    /// All four branches give (-x, -y): the power-up appears mirrored through the origin from the
    /// kill point, e.g. a kill at (30, 20) puts it at (-30, -20).
    /// </summary>
    public void SpawnPowerUp(Transform attackedKilledTransform)
    {
        Vector3 mir;
        Vector3 p = attackedKilledTransform.position;
        if (p.y > 0) //upper half y
        {
            if (p.x > 0) //upper right
            {
                mir = new Vector3(-p.x, -p.y, p.z);
            }
            else //upper left
            {
                float absx = Mathf.Abs(p.x);
                mir = new Vector3(absx, -p.y, p.z);
            }
        }
        else //Lower half y
        {
            if (p.x > 0) //lower right
            {
                mir = new Vector3(-p.x, Mathf.Abs(p.y), p.z);
            }
            else //lower left
            {
                mir = new Vector3(Mathf.Abs(p.x), Mathf.Abs(p.y), p.z);
            }
        }

        GameObject aa;
        // The integer Range excludes its maximum, so every prefab index is reachable.
        int rng = UnityEngine.Random.Range(0, prefabsPowerUps.Length); //Gets a value between 0-(length - 1)
        aa = Instantiate(prefabsPowerUps[rng], mir, attackedKilledTransform.rotation);

        //Assign a parent and start function
        PowerUp p2 = aa.GetComponent<PowerUp>();
        // Every power-up gets Setup; explode and freeze components are set up only if present.
        p2.Setup(_scene.soundsObject, this);

        //Optional upgrades
        PowerUpExplode p3 = aa.GetComponent<PowerUpExplode>();
        if (p3 != null)
        {
            p3.SetUp(this);
        }

        PowerUpFreeze p4 = aa.GetComponent<PowerUpFreeze>();
        if (p4 != null)
        {
            p4.SetUp(this);
        }

        PowerupList.Add(aa);
    }

    /// <summary>
    /// Rows hold six integers: LevelID, StartSeconds, WavePattern, PowerUpChance, WaveColour and
    /// MaxSize, with an optional header starting with LevelID.
    /// </summary>
    private void LoadLevelDefintions()
    {
        LevelDefinitions = new List<AttackLevelWave>();

        //Load in the level data from assets file
        TextAsset textAssets = (TextAsset)Resources.Load("LevelWaveData", typeof(TextAsset));
        // An empty file leaves the list empty and maxLevel at 0.
        string txt = textAssets.text;

        if (txt.Length > 0)
        {
            // A final line break is dropped, so no row holds only the \n; then the last row is
            // terminated so the loop can cut it out.
            txt = txt.TrimEnd('\r', '\n') + "\r";

            if (txt.StartsWith("LevelID"))
            {
                //skip first row headers
                txt = txt.Substring(txt.IndexOf("\r") + 1);
            }

            //Read from file and find entities

            string rowText;
            // Rows are split on \r; with \r\n endings the \n left at a row's start is leading
            // white space, which int.Parse accepts.
            int index = txt.IndexOf("\r");
            rowText = txt.Substring(0, index);

            // Parsing stops at the first empty row.
            while (rowText.Length > 0 && index > 0)
            {
                int index2;
                // Five commas bound six fields; the last field runs to the end of the row.
                int commaIndex = rowText.IndexOf(",");
                int commaIndex2 = rowText.IndexOf(",", commaIndex + 1);
                int commaIndex3 = rowText.IndexOf(",", commaIndex2 + 1);
                int commaIndex4 = rowText.IndexOf(",", commaIndex3 + 1);
                int commaIndex5 = rowText.IndexOf(",", commaIndex4 + 1);

                AttackLevelWave awd = new AttackLevelWave();
                awd.LevelID = int.Parse(rowText.Substring(0, commaIndex));
                awd.StartSeconds = int.Parse(rowText.Substring(commaIndex + 1, commaIndex2 - commaIndex - 1));
                awd.WavePattern = int.Parse(rowText.Substring(commaIndex2 + 1, commaIndex3 - commaIndex2 - 1));
                awd.PowerUpChance = int.Parse(rowText.Substring(commaIndex3 + 1, commaIndex4 - commaIndex3 - 1));
                awd.WaveColour = int.Parse(rowText.Substring(commaIndex4 + 1, commaIndex5 - commaIndex4 - 1));
                awd.MaxSize = int.Parse(rowText.Substring(commaIndex5 + 1));

                LevelDefinitions.Add(awd);

                if (awd.LevelID > maxLevel)
                {
                    maxLevel = awd.LevelID;
                }

                // index sits on the \r ending the current row; after the increment it points at
                // the next row's first character.
                index++; //Cursor moves past new line char

                if (index >= txt.Length)
                {
                    break;
                }

                // e.g. for "1,0,1,3,1,2\r2,0,5,3,2,3\r", the first \r is at 11, the second row is
                // cut from 12 with length 11, index becomes 23, then 24 equals the length and the
                // loop breaks.
                index2 = txt.IndexOf("\r", index) + 1;
                rowText = txt.Substring(index, index2 - index - 1);
                index = index2 - 1;
            }
        }
    }

    /// <summary>
    /// Each case assigns all six locals, so every path fills them before the array is built;
    /// unknown types use the default palette.
    /// </summary>
    private void LoadWaveColours(int type)
    {
        Color colour1, colour2, colour3;
        Color colour21, colour22, colour23;

        switch (type)
        {
            case 1:
                ColorUtility.TryParseHtmlString("#9283ff", out colour1);
                ColorUtility.TryParseHtmlString("#593dc9", out colour2);
                ColorUtility.TryParseHtmlString("#451e94", out colour3);
                ColorUtility.TryParseHtmlString("#676afb", out colour21);
                ColorUtility.TryParseHtmlString("#423ab5", out colour22);
                ColorUtility.TryParseHtmlString("#312497", out colour23);
                break;
            case 2:
                ColorUtility.TryParseHtmlString("#429e00", out colour1);
                ColorUtility.TryParseHtmlString("#71bf35", out colour2);
                ColorUtility.TryParseHtmlString("#a5e577", out colour3);
                ColorUtility.TryParseHtmlString("#017900", out colour21);
                ColorUtility.TryParseHtmlString("#32a427", out colour22);
                ColorUtility.TryParseHtmlString("#7bde66", out colour23);
                break;
            case 3:
                ColorUtility.TryParseHtmlString("#a10023", out colour1);
                ColorUtility.TryParseHtmlString("#cc0d3d", out colour2);
                ColorUtility.TryParseHtmlString("#ff5384", out colour3);
                ColorUtility.TryParseHtmlString("#ab1700", out colour21);
                ColorUtility.TryParseHtmlString("#d62526", out colour22);
                ColorUtility.TryParseHtmlString("#ff6b6b", out colour23);
                break;
            case 4:
                ColorUtility.TryParseHtmlString("#ce3d00", out colour1);
                ColorUtility.TryParseHtmlString("#ed5537", out colour2);
                ColorUtility.TryParseHtmlString("#ff907d", out colour3);
                ColorUtility.TryParseHtmlString("#d15000", out colour21);
                ColorUtility.TryParseHtmlString("#f26c24", out colour22);
                ColorUtility.TryParseHtmlString("#ffa571", out colour23);
                break;
            case 5:
                ColorUtility.TryParseHtmlString("#3e81ed", out colour1);
                ColorUtility.TryParseHtmlString("#115dcf", out colour2);
                ColorUtility.TryParseHtmlString("#003996", out colour3);
                ColorUtility.TryParseHtmlString("#53a7f5", out colour21);
                ColorUtility.TryParseHtmlString("#1e7eeb", out colour22);
                ColorUtility.TryParseHtmlString("#0a51ad", out colour23);
                break;
            case 6:
                ColorUtility.TryParseHtmlString("#ffd061", out colour1);
                ColorUtility.TryParseHtmlString("#f5b11d", out colour2);
                ColorUtility.TryParseHtmlString("#ba7f00", out colour3);
                ColorUtility.TryParseHtmlString("#ffc34d", out colour21);
                ColorUtility.TryParseHtmlString("#f08f1f", out colour22);
                ColorUtility.TryParseHtmlString("#be6200", out colour23);
                break;
            default:
                ColorUtility.TryParseHtmlString("#ffd061", out colour1);
                ColorUtility.TryParseHtmlString("#593dc9", out colour2);
                ColorUtility.TryParseHtmlString("#451e94", out colour3);
                ColorUtility.TryParseHtmlString("#676afb", out colour21);
                ColorUtility.TryParseHtmlString("#423ab5", out colour22);
                ColorUtility.TryParseHtmlString("#312497", out colour23);
                break;
        }

        //Setup colours to pick from for particles and attackers, limited to 6 currently
        waveColours = new Color[] { colour1, colour2, colour3, colour21, colour22, colour23 };
    }
}
