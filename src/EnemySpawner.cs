/*
 * Spawns pooled enemies at ground points inside this object's x/z scale footprint. Spawn throttles
 * this to one spawn per TimeSpawn seconds, while Spawning runs at once. Each spawned enemy is
 * pointed at MainTarget, and its Alert is set from SpawnBrutal and RandomRun.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

	public GameObject MainTarget;
	public GameObject[] Objectman;
	public GameObject[] Specialman;
	public float SpecialSpawnChance = 50;
	public bool SpawnBrutal;
	public float TimeSpawn = 3;
	public bool RandomRun = false;
	float timetemp;
	public int Level;
	// Use this for initialization
	void Start () {
	
		timetemp = Time.time;
		
	}

	public GameObject Spawn()
	{
		if(Time.time > timetemp + TimeSpawn)
		{
			timetemp = Time.time;

			return Spawning();
		}
		return null;
	}

	public GameObject Spawning()
	{
		// The bounds are truncated to int and the maximum is exclusive, so a scale of 5 gives
		// offsets from -2 to 1.
		Vector3 randPos = DetectGround(transform.position + new Vector3(UnityEngine.Random.Range(-(int)(transform.localScale.x/2.0f),(int)(transform.localScale.x/2.0f)),0,
		                                         UnityEngine.Random.Range((int)(-transform.localScale.z/2.0f),(int)(transform.localScale.z/2.0f))));
		
		GameObject man = null;
		
		int orandom = 0;
		// Range(0,99) yields 0 to 98, so a SpecialSpawnChance of 50 passes 51 of 99 times. Special
		// enemies appear only after day 10.
		if(Specialman.Length > 0 && UnityEngine.Random.Range(0,99) <= SpecialSpawnChance && ZS.gameData.Day > 10)
		{
			orandom = UnityEngine.Random.Range(0, Specialman.Length);
			man = ZS.pool.Instantiate(Specialman[orandom],randPos,Quaternion.identity);
		}else
		{
		orandom = UnityEngine.Random.Range(0, Objectman.Length);
		man = ZS.pool.Instantiate(Objectman[orandom],randPos,Quaternion.identity);
		}

		EnemyMecanim enmec = man.GetComponent<EnemyMecanim>();
		enmec.SetTarget(MainTarget);
		// About 19 in 100 spawns are alerted here. The rest keep whatever Alert the pooled object
		// already had.
		if(RandomRun && !SpawnBrutal)
		{
			if(UnityEngine.Random.Range(0,100) > 80)
				enmec.Alert = true;
		}else
			enmec.Alert = SpawnBrutal;

		return man;
	}

	void OnDrawGizmos () {
	
	}

	Vector3 DetectGround(Vector3 position)
	{
		RaycastHit hit;
		// Looks up to 1000 units down. On a miss the point is used unchanged.
		if(Physics.Raycast(position,-Vector3.up,out hit, 1000))
		{
			return hit.point;
		}

		return position;
	}
}
