/*
 * Allied shooter. On frames without a target it picks the nearest active enemy within Distance.
 * With a target it faces it and, every AttackRate seconds, sends ApplyDamageTest with Damage,
 * triggers the Shoot animation, plays a random hit sound and the gun effect. The target is dropped
 * once it becomes inactive, and the search runs again on the next frame.
 */
using UnityEngine;

public class SoldierSentry : MonoBehaviour {
    public AudioClip[] SoundHit;
    public AudioSource audiosource;
    public Animator animations;
    public GamePlay gamePlay;
    GameObject closerTarget;
    public float Distance = 15f;
    public int Damage=10;
    public float AttackRate = 1f;
    float tmeTmp;

    public ParticleSystem GunEffect;
    // Use this for initialization
    void Start () {
        audiosource = GetComponent<AudioSource>();
        gamePlay = (GamePlay)FindObjectOfType(typeof(GamePlay));
        animations = GetComponent<Animator>();
        // Damage is scaled once at start; 10 with SqurdExpert 0.5 gives 15, and the int cast
        // truncates any fraction.
        Damage = (int)(Damage * (1f + ZS.gameData.SqurdExpert));
    }
	
	// Update is called once per frame
	void Update () {

        if (animations == null || gamePlay == null || gamePlay.EnemySpawnManager == null || gamePlay.EnemySpawnManager.Enemys==null)
            return;

      
        if (closerTarget==null)
        {
            float mindis = float.MaxValue;
            for (int j = 0; j<gamePlay.EnemySpawnManager.Enemys.Length;j++)
            { 
                if (gamePlay.EnemySpawnManager.Enemys[j] != null && gamePlay.EnemySpawnManager.Enemys[j].activeSelf)
                {
                    float d = Vector3.Distance(transform.position, gamePlay.EnemySpawnManager.Enemys[j].transform.position);
                    // Range is checked only when choosing a target. A chosen target is kept even
                    // if it moves past Distance, until it becomes inactive.
                    if (d < Distance && d <mindis)
                    {
                        mindis = d;
                        closerTarget = gamePlay.EnemySpawnManager.Enemys[j];
                    }
                }
            }

           
        }else
        {
            transform.LookAt(closerTarget.transform.position);

            // tmeTmp starts at 0, so the first shot comes once Time.time passes AttackRate.
            if (Time.time > tmeTmp + AttackRate)
            {
                closerTarget.SendMessage("ApplyDamageTest", Damage, SendMessageOptions.DontRequireReceiver);
                animations.SetTrigger("Shoot");

                if (SoundHit.Length > 0)
                {
                    audiosource.PlayOneShot(SoundHit[Random.Range(0, SoundHit.Length)]);                    
                }
                if (GunEffect)
                {
                    GunEffect.Play();
                }
                tmeTmp = Time.time;
            }

            // Checked after firing, so a target deactivated by this shot's ApplyDamageTest is
            // released in the same frame.
            if (!closerTarget.activeSelf)
                closerTarget = null;

        }

    }
}
