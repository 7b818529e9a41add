/*
 * Paces enemy spawning for a level. SetTicket, using the current day, sets the total spawn budget,
 * the delay, the per-scene cap and the odds of burst spawning. While IsPlaying is true, Update
 * goes through the spawners one at a time; after each group of spawns it pauses, and every three
 * seconds it may switch to a short burst mode. Every successful spawn uses up one ticket.
 */
using UnityEngine;

public class EnemySpawnManager : MonoBehaviour {

    public int MaxPerScene;
    public int SpawnTicket;
    public EnemySpawner[] Spawners;
    public float SpawnDelay = 1f;
    public bool SpawnBrutal;
    public bool RandomRun;
    public GameObject[] Enemys;
    float timeTmp;
    float brushSpawnTmp;
    float brushSpawnDuration = 10f;
    int brushChance = 30;
    float updateTmp;
    public bool IsPlaying;

    float breakTime = 0f;
    bool isbreak;
    float breakTimeTmp;

    int spawnNumTmp;
    int spawnNumTmpMax;
    int brushCountMax = 4;
    float timeBrush;

    public bool BrushSpawning;
    int brushCount;
    int indexSpawner;

    public GameObject MainTarget;
    float spawnDelaynmult = 1f;


    /// <summary>
    /// Worked example for start=10 on day 5: SpawnDelay is 20/5 = 4 seconds and SpawnTicket is 10 +
    /// (int)(10*5*0.3) = 25. The total budget is capped at 150.
    /// </summary>
    public int SetTicket(int start)
    {   
        SpawnDelay = Mathf.Clamp(20f / ZS.gameData.Day, 0.2f, 10f);

        SpawnTicket = start + (int)(start * ZS.gameData.Day * 0.3f);
        
        brushChance = Random.Range(0, 30);

        if(ZS.gameData.Day > 40)
        {
            Debug.Log("Random run");
            RandomRun = true;
        }
        
        // The day checks run from loose to strict, so the smallest matching threshold wins. Days
        // under 5 give a cap of 8, under 10 give 10, under 20 give 15, and under 30 give 20. From
        // day 30 on, the inspector value is kept.
        if (ZS.gameData.Day < 30)
        {
            brushChance = Random.Range(0, 20);
            MaxPerScene = 20;
        }

        if(ZS.gameData.Day < 20)
        {
            brushChance = Random.Range(0, 15);
            MaxPerScene = 15;
        }

        if (ZS.gameData.Day < 10)
        {
            brushChance = Random.Range(0, 10);
            MaxPerScene = 10;
        }

        if (ZS.gameData.Day < 5)
        {
            brushChance = Random.Range(0, 5);
            MaxPerScene = 8;
        }
        
        if(ZS.gameData.Day > 20)
        {
            spawnDelaynmult = 0.5f;
        }

        if (SpawnTicket > 150)
            SpawnTicket = 150;

        // The integer Random.Range excludes its upper bound, so a cap of 8 gives a group size from
        // 4 to 7.
        spawnNumTmpMax = Random.Range((int)(MaxPerScene / 2f), MaxPerScene);

        for (int i=0;i<Spawners.Length;i++)
        {
            if(Spawners[i] != null){
                // From day 21 on, each spawner's TimeSpawn is halved, and each further call to
                // SetTicket halves it again.
                Spawners[i].TimeSpawn *= spawnDelaynmult;
            }
        }

        Debug.Log("Set Ticket " + SpawnTicket +  " Max scene " + MaxPerScene + " Spawn delay " + SpawnDelay);
        return SpawnTicket;
    }

	// Use this for initialization
	void Start () {
        IsPlaying = false;
        timeTmp = Time.time;
        MainTarget = GameObject.Find("GameTarget");
    }
	
    
	// Update is called once per frame
	void Update () {
        
        if (!IsPlaying)
            return;

        // The live enemy count is found again every frame by tag and checked against MaxPerScene.
        Enemys = GameObject.FindGameObjectsWithTag("Enemy");

        if (!isbreak)
        {
            if (spawnNumTmp >= spawnNumTmpMax)
            {
                // The pause lasts a whole number of seconds, from 3 up to MaxPerScene minus 1. A
                // new group size is chosen at the same time.
                breakTime = Random.Range(3, MaxPerScene);
                breakTimeTmp = Time.time;
                isbreak = true;
                spawnNumTmp = 0;
                spawnNumTmpMax = Random.Range((int)(MaxPerScene / 2f), MaxPerScene);
                Debug.Log("Let's BREAK for " + breakTime);
            }

        }
        else
        {
            if (Time.time >= breakTimeTmp + breakTime)
            {
                isbreak = false;
                Debug.Log("BREAK done");
            }
            // No spawning and no burst roll takes place during a pause.
            return;
        }

        if (BrushSpawning)
        {
           BrushSpawn();

            if (Time.time >= brushSpawnTmp + brushSpawnDuration)
            {
                BrushSpawning = false;  
            }
        }else
        {
            // Keeps brushSpawnTmp at the current time until a burst starts, so the burst's length
            // is measured from its first frame.
            brushSpawnTmp = Time.time;
            NormalSpawn();
        }
        

        if(Time.time >= updateTmp + 3f)
        {
            // The roll passes on 0 through brushChance, so a chance of 10 succeeds 11 times in
            // 100. A burst lasts 1 to 4 whole seconds.
            if(Random.Range(0,100) <= brushChance)
            {
                brushSpawnDuration = Random.Range(1, 5);
                BrushSpawning = true;
            }
            
            updateTmp = Time.time;
        }
        
    }

    /// <summary>
    /// Calls one spawner per SpawnDelay and then moves to the next one in order, even if that slot
    /// is null or nothing spawned.
    /// </summary>
    void NormalSpawn()
    {
        // Brutal mode overwrites SpawnDelay itself, so the shorter delay remains in effect even
        // after the flag is turned off.
        if (SpawnBrutal)
            SpawnDelay = 0.2f;

        if (Time.time > timeTmp + SpawnDelay)
        {
            if (Spawners[indexSpawner] != null)
            {
                Spawners[indexSpawner].RandomRun = RandomRun;
                Spawners[indexSpawner].SpawnBrutal = SpawnBrutal;
                Spawners[indexSpawner].MainTarget = MainTarget;

                if (Enemys.Length < MaxPerScene && SpawnTicket > 0)
                {
                    GameObject tmpSpawn = Spawners[indexSpawner].Spawn();
                    if (tmpSpawn != null)
                    {
                        SpawnTicket -= 1;
                        spawnNumTmp += 1;
                    }
                }
            }

            indexSpawner += 1;
            if (indexSpawner >= Spawners.Length)
                indexSpawner = 0;


            timeTmp = Time.time;
        }
    }

    /// <summary>
    /// Every 0.2 seconds, the current spawner spawns up to brushCountMax enemies. Once that count
    /// is reached, the next tick resets the count and moves to the next spawner, and timeTmp makes
    /// that spawner wait a full SpawnDelay first.
    /// </summary>
    void BrushSpawn()
    {
        if (SpawnBrutal)
            SpawnDelay = 0.2f;

        if (Time.time > timeTmp + SpawnDelay && Time.time > timeBrush + 0.2f)
        {
            if (brushCount < brushCountMax)
            {
                if (Spawners[indexSpawner] != null)
                {
                    Spawners[indexSpawner].RandomRun = RandomRun;
                    Spawners[indexSpawner].SpawnBrutal = SpawnBrutal;
                    Spawners[indexSpawner].MainTarget = MainTarget;

                    if (Enemys.Length < MaxPerScene && SpawnTicket > 0)
                    {
                        GameObject tmpSpawn = Spawners[indexSpawner].Spawning();
                        if (tmpSpawn != null)
                        {
                            brushCount += 1;
                            SpawnTicket -= 1;
                            spawnNumTmp += 1;
                        }
                    }
                }
            }
            else
            {

                timeTmp = Time.time;

                brushCount = 0;
                indexSpawner += 1;
                if (indexSpawner >= Spawners.Length)
                    indexSpawner = 0;
            }

            timeBrush = Time.time;

        }
    }
}
