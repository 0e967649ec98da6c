/*
 * Sets up a platform each time it is enabled. Setup waits until GameStateControl is initialized,
 * then rolls whether the platform is broken. A platform that is not broken may spawn one prefab
 * matched by name against the terrain's prefab rules for the current maxLevel. When the player
 * touches a broken platform, its sprite shakes and particles are emitted every 0.5 s. After 3 s
 * the platform becomes a falling, spinning trigger, and on touching a Floor it fades out with a
 * final burst of particles.
 */
using System.Collections.Generic;
using UnityEngine;

public class Platform : MonoBehaviour {
    public Color regularColor;
    public Color brokenColor;

    public GameObject spriteContainer;
    public List<ParticleSystem> particleList;
    public List<platformPrefabInfo> prefabInfos;

    private bool isBroken = false;
    private bool startBreaking = false;
    private bool objectSpawned = false;
    private bool isFalling = false;
    private bool fadeOut = false;



    private SpriteRenderer sr;
    private TerrainDisplayer terrain;
    private GameStateControl gsc;


    public float brokenChance = 15f;
    public float shakeStrength = 0.25f;
    public float particleXSpread = 5f;
    public float particleYSpread = 1f;
    public int minLevel = 0;

    private float currentAlpha = 1f;

    // Use this for initialization
    void Start () {
        // If several objects match, the last found is kept, here and for the terrain lookup below.
        GameObject[] gsGameObjects = GameObject.FindGameObjectsWithTag("SceneScripts");
        foreach (GameObject gsGameObject in gsGameObjects)
        {
            gsc = gsGameObject.GetComponent<GameStateControl>();
        }

        GameObject[] terrainGameObjects = GameObject.FindGameObjectsWithTag("TerrainDisplayer");
        foreach (GameObject terrainGameObject in terrainGameObjects)
        {
            terrain = terrainGameObject.GetComponent<TerrainDisplayer>();
        }
    }

    /// <summary>
    /// On first activation OnEnable runs before Start, so `gsc` is still null and Init takes its
    /// retry branch.
    /// </summary>
    void OnEnable()
    {
        Init();
    }

    void Init()
    {
        if(gsc != null && gsc.isInitialized)
        {
            currentAlpha = 1f;

            objectSpawned = false;
            isBroken = false;
            startBreaking = false;
            isFalling = false;
            fadeOut = false;

            sr = spriteContainer.GetComponent<SpriteRenderer>();

            GetComponent<PolygonCollider2D>().enabled = true;
            GetComponent<PolygonCollider2D>().isTrigger = false;

            // The float range runs from 1 to 101, so brokenChance 15 passes for values 1 to 15,
            // about 14% of rolls, and only when maxLevel has reached minLevel.
            if (Random.Range(1f, 101f) < brokenChance && gsc.maxLevel >= minLevel)
            {
                sr.material.SetColor("_Color", brokenColor);
                isBroken = true;
            }
            else
            {
                sr.material.SetColor("_Color", regularColor);
                isBroken = false;
            }

            sr.enabled = true;

            if (!isBroken)
            {
                // objectSpawned ends the search after the first success, so at most one object
                // spawns per Init, and prefabInfos order sets priority.
                foreach (platformPrefabInfo prefabInfo in prefabInfos)
                {
                    if (!objectSpawned)
                    {
                        foreach (Endless2DTerrain.PrefabRule pr in terrain.PrefabRules)
                        {
                            if (!objectSpawned)
                            {
                                if (prefabInfo.name == pr.PrefabToClone.name)
                                {
                                    // A rule applies if maxLevel is listed in ActiveLevels or lies
                                    // within MinLevel..MaxLevel inclusive.
                                    if (pr.ActiveLevels.Contains(gsc.maxLevel) ||
                                       (pr.MinLevel <= gsc.maxLevel && gsc.maxLevel <= pr.MaxLevel))
                                    {
                                        // Uses the same percentage roll as brokenChance.
                                        if (Random.Range(1f, 101f) < prefabInfo.spawnChance)
                                        {
                                            GameObject g = (GameObject)Instantiate(pr.PrefabToClone,
                                                        new Vector3(transform.position.x + Random.Range(-particleXSpread, particleXSpread),
                                                                    transform.position.y + prefabInfo.yOffset), new Quaternion());

                                            // The spawned object becomes a sibling, not a child,
                                            // so it does not follow the platform when it falls.
                                            g.transform.parent = transform.parent;
                                            objectSpawned = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        } else
        {
            // Polls every 0.01 s until Start has found `gsc` and it reports initialized.
            Invoke("Init", 0.01F);
        }
        
    }

    void FixedUpdate () {
	if(startBreaking)
        {
            // Only the sprite container shakes; the collider on this object stays where it is.
            spriteContainer.transform.position = new Vector3(transform.position.x + Random.Range(-shakeStrength, shakeStrength), transform.position.y + Random.Range(-shakeStrength, shakeStrength), spriteContainer.transform.position.z);
        }

        if(fadeOut && currentAlpha > 0)
        {
            // Fading at 0.02 per physics step takes 50 steps to go from full alpha to zero.
            currentAlpha = Mathf.Max(0f, currentAlpha - 0.02f);
            // Keeps the material's RGB and replaces only the alpha.
            sr.material.SetColor("_Color", new Color(sr.material.color.r, sr.material.color.g, sr.material.color.b, currentAlpha));
        }
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Player")
        {
            // Only the first player contact with a broken platform starts breaking; contact with a
            // platform that is not broken does nothing.
            if (isBroken && !startBreaking)
            {
                startBreaking = true;
                EmitParticles();
                Invoke("Break", 3f);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(isFalling && other.tag == "Floor")
        {
            fadeOut = true;
            GetComponent<PolygonCollider2D>().enabled = false;
            EmitFinal();
        }
    }

    void EmitFinal()
    {
        // The loop runs 11 times, so each particle system emits 11 particles at scattered
        // positions.
        for(int i = 0; i<= 10; i++)
        {
            foreach (ParticleSystem p in particleList)
            {
                p.transform.position = new Vector3(transform.position.x + Random.Range(-particleXSpread, particleXSpread), transform.position.y + Random.Range(-particleYSpread, particleYSpread), spriteContainer.transform.position.z);
                p.Emit(1);
            }
        }
    }

    void EmitParticles()
    {
        foreach(ParticleSystem p in particleList)
        {
            p.transform.position = new Vector3(transform.position.x + Random.Range(-particleXSpread, particleXSpread), transform.position.y + Random.Range(-particleYSpread, particleYSpread), spriteContainer.transform.position.z);
            p.Emit(1);
        }

        // Repeats every 0.5 s; startBreaking is only reset by Init, so this keeps going after the
        // fall.
        if(startBreaking)
        {
            Invoke("EmitParticles", 0.5f);
        }
    }

    void Break()
    {
        // The body becomes dynamic and its collider a trigger, so it falls through other objects
        // and can meet the Floor trigger.
        GetComponent<Rigidbody2D>().gravityScale = 3f;
        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<Rigidbody2D>().AddTorque(Random.Range(-20f, 20f));
        GetComponent<PolygonCollider2D>().isTrigger = true;
        isFalling = true;
    }
}
