/*
 * An enemy that attacks in volleys of fire drops. Each volley spawns several drops just above its
 * target; each drop waits a random delay, then flies to a jittered point near the target and
 * damages what it hits. Every live drop is tracked in AllrainList. Drops remove themselves when
 * they land, and the rest are destroyed when the enemy dies or is destroyed. Bosses fire bigger,
 * more frequent volleys of smaller drops with shorter delays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;

public class VolcanicRainEnemy : Enemy, IEnemy
{
    [SerializeField] private Transform RainPf;
    /// <summary>
    /// Holds only the current volley's new drops, so initRain runs once per drop; it is cleared
    /// after each volley.
    /// </summary>
    private List<SingleRain> rainList = new List<SingleRain>();
    private List<SingleRain> AllrainList = new List<SingleRain>();
    private int howMuch;
    private int upperHowMuch;
    private int lowerHowMuch;


    public override void SetTarget(Transform target)
    {
        SetEnemySeen();
        this.target = target;
    }

    void Start()
    {
        aSource = GetComponent<AudioSource>();  
        // Integer Random.Range excludes the upper bound, so a normal enemy fires 6 to 11 drops per
        // volley.
        upperHowMuch = 12;
        lowerHowMuch = 6;
        attackSpeed = UnityEngine.Random.Range(3f, 5f);
        howMuch = UnityEngine.Random.Range(lowerHowMuch, upperHowMuch);
        // Starting one interval back lets the first volley fire as soon as Update runs.
        lastAttack = -attackSpeed;

        if (isBoss)
        {
            ChangeToBoss();            
        }

    }
    public override void ChangeToBoss()
    {
        transform.localScale = Vector3.one;

    

        // Boss volleys hold 11 to 20 drops, fired every 1.2 to 3.2 seconds.
        upperHowMuch = 21;
        lowerHowMuch = 11;
        attackSpeed = UnityEngine.Random.Range(1.2f, 3.2f);
        howMuch = UnityEngine.Random.Range(lowerHowMuch, upperHowMuch);
        base.ChangeToBoss();
    }

    void OnDestroy()
    {
        foreach (SingleRain singleRain in AllrainList)
        {
            if (singleRain != null)
            {
                Destroy(singleRain.gameObject);
            }
        }

    }

    public override void Die(bool killedByPlayer)
    {
        foreach (SingleRain singleRain in AllrainList)
        {
            if (singleRain != null)
            {
                Destroy(singleRain.gameObject);
            }
        }

        base.Die(killedByPlayer);
    }

    // Update is called once per frame
    void Update()
    {
        if (checkUpdateStop())
        {
            return;
        }
  


        if (Time.time - lastAttack > attackSpeed)
        {
            InitRain();
            // The count and the interval are rerolled after every volley, within the boss or
            // normal ranges.
            howMuch = UnityEngine.Random.Range(lowerHowMuch, upperHowMuch);

 
            if (isBoss)
            {
                attackSpeed = UnityEngine.Random.Range(1.2f,3.2f);
            }
            else
            {
                attackSpeed = UnityEngine.Random.Range(3f, 5f);
            }
            lastAttack = Time.time;

        }
    }

    void InitRain()
    {
        for (int i = 0; i < howMuch; i++)
        {
            Transform rain = Instantiate(RainPf, transform);

            if (isBoss)
            {
                rain.localScale *= 0.5f;
            }

            rain.position = target.position + (Vector3.up * 0.5f);
            // After scaling by 0.1, x is offset by up to ±1 and y by -0.1 to 0.3, around a point
            // 0.5 above the target.
            rain.position += new Vector3(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-1f, 3f)) * 0.1f;
            rainList.Add(rain.AddComponent<SingleRain>());
            AllrainList.Add(rain.GetComponent<SingleRain>());

        }
        foreach (SingleRain rain in rainList)
        {
            // Child 0 is passed so a drop never damages the IDamageable on this enemy's first
            // child.
            rain.initRain(dmg, transform.GetChild(0), target, this, isBoss);
        }
        rainList.Clear();
    }

    /// <summary>
    /// A landing drop calls this to remove itself from the list that Die and OnDestroy clean up.
    /// </summary>
    public void DestroySpecificRain(SingleRain rain)
    {
        AllrainList.Remove(rain);
    }


    /// <summary>
    /// A single fire drop. It stays inert until initRain; after a delay it enables its collider and
    /// moves to a fixed point near the target at 1.5 units per second.
    /// </summary>
    public class SingleRain : MonoBehaviour
    {
        VolcanicRainEnemy holdingEnemy;
        public bool active { get; set; }
        public bool isRaining;
        Transform holdingOb;
        Transform target;
        Vector3 targetingPos;
        private bool isPause;
        private Collider2D col;
        private SpriteRenderer sprite;
        private int dmg;

        void Awake()
        {
            // These are static events, unsubscribed in OnDestroy so destroyed drops are no longer
            // called.
            InOptionsModeManager.paused += OnPause;
            InOptionsModeManager.continued += OnContinue;

            col = GetComponent<Collider2D>();
            sprite = GetComponent<SpriteRenderer>();

            transform.localEulerAngles = new Vector3(0, 0, 180);
            // The collider stays off until the launch delay ends, so a waiting drop deals no
            // damage.
            col.enabled = false;
            isRaining = false;
            active = false;
 
        }

        public void OnPause()
        {
            isPause = true;
        }
        public void OnContinue()
        {
            isPause = false;
        }

        public void initRain(int dmg, Transform gameobject, Transform target, VolcanicRainEnemy holdingMe,bool isBoss)
        {
            this.holdingEnemy = holdingMe;
            active = true;
            holdingMe.aSource.PlayOneShot(AudioManager.Instance.EnemyRainSound);
            this.dmg = dmg;

            holdingOb = gameobject;
            this.target = target;

            if (isBoss)
            {
                // Boss drops launch after 1 to 1.5 seconds, normal ones after 1 to 4.
                StartCoroutine(Delay(UnityEngine.Random.Range(1f,1.5f)));
            }
            else
            {
                StartCoroutine(Delay(UnityEngine.Random.Range(1f, 4f)));
            }

        }

        IEnumerator Delay(float timer)
        {
            yield return new WaitForSeconds(timer);

            // If the game is paused when the wait ends, the drop waits again instead of launching.
            if (isPause)
            {
                StartCoroutine(Delay(timer - 3));
                yield break;
            }

            col.enabled = true;
            // The aim point is fixed at launch, ±0.2 in x and ±0.34 in y around the target, so
            // later target movement is not followed.
            targetingPos = new Vector3(target.position.x + UnityEngine.Random.Range(-0.2f,0.2f), target.position.y + UnityEngine.Random.Range(-0.34f, 0.34f));
            transform.right = targetingPos - transform.position;
            // After pointing the right axis at the aim point, subtracting 90 degrees turns the
            // local up axis toward it.
            transform.eulerAngles = new Vector3(0, 0, transform.eulerAngles.z - 90);


            isRaining = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (isPause)
            {
                return;
            }
            if (!isRaining)
            {
                return;
            }
            if (holdingEnemy == null)
            {
                Destroy(gameObject);
            }
            // MoveTowards ends exactly on the aim point, so this check catches arrival.
            if (Vector2.Distance(transform.position, targetingPos) <= 0.01f)
            {
                StartCoroutine(destroy());
            }
            transform.position = Vector2.MoveTowards(transform.position, targetingPos, 1.5f * Time.deltaTime);
        }

        IEnumerator destroy()
        {
            // On landing the drop stops colliding and shows the decay sprite for one second before
            // it is destroyed.
            col.enabled = false;
            sprite.sprite = EntitiesAssets.instance.vulcanicFireProjectileDecay;
            holdingEnemy.DestroySpecificRain(this);
            yield return new WaitForSeconds(1);
            Destroy(gameObject);
        }

        public void OnCollisionEnter2D(Collision2D col)
        {
            if (!active)
            {
                return;
            }

            if (col.gameObject.tag == "CollisionPet")
            {
                Destroy(gameObject);
            }

            // Damages any IDamageable except the enemy's own, passing the enemy's health bar, then
            // removes the drop.
            if (col.transform.GetComponent<IDamageable>() != null && col.transform.GetComponent<IDamageable>() != holdingOb.GetComponent<IDamageable>()) {
                col.transform.GetComponent<IDamageable>().takeDamage(dmg, -1, holdingEnemy.thisHealthBar);
                Destroy(gameObject);
            }


        }

        void OnDestroy()
        {
            InOptionsModeManager.paused -= OnPause;
            InOptionsModeManager.continued -= OnContinue;
        }
    }
}
