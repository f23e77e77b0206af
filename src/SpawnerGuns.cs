/*
 * Every 12 seconds, spawns one weapon prefab at this object's position and rotation and adds a
 * FlyGun component to the copy. The weapon is picked by a chain of separate one-in-five rolls,
 * with M14 as the fallback.
 */
using System;
using UnityEngine;

public class SpawnerGuns : MonoBehaviour
{
    public GameObject Ak47GO;
    public GameObject BerettaGO;
    public GameObject SniperGO;
    public GameObject ShotgunGO;
    public GameObject GrenadeGO;
    public GameObject MP5GO;
    public GameObject M14GO;
    public GameObject SpasGO;
    public GameObject HatchetGO;
    /// <summary>
    /// The first call comes 0.1 s after Start, then every 12 s. The string must match the method
    /// name, so renaming SpawnGun silently stops spawning.
    /// </summary>
    void Start() => InvokeRepeating("SpawnGun", 0.1f, 12f);
    public void SpawnGun()
    {
        // Integer Range excludes its upper bound, so this yields 0 to 4 and passes one time in
        // five: Ak47 20%.
        if(UnityEngine.Random.Range(0, 5) < 1)
        {
            GameObject spawnedGO = Instantiate(Ak47GO, this.transform.position, this.transform.rotation);
            // The component is added to the spawned copy only, not to the prefab.
            spawnedGO.AddComponent<FlyGun>();
        }
        else if (UnityEngine.Random.Range(0, 5) < 1)
        {
            // Each else-if rolls afresh, so later weapons get rarer: Hatchet 0.8 × 0.2 = 16%, Spas
            // 12.8%, Sniper 10.2%, MP5 8.2%, Beretta 6.6%, Grenade 5.2%.
            GameObject spawnedGO = Instantiate(HatchetGO, this.transform.position, this.transform.rotation);
            spawnedGO.AddComponent<FlyGun>();
        }
        else if (UnityEngine.Random.Range(0, 5) < 1)
        {
            GameObject spawnedGO = Instantiate(SpasGO, this.transform.position, this.transform.rotation);
            spawnedGO.AddComponent<FlyGun>();
        }
        else if (UnityEngine.Random.Range(0, 5) < 1)
        {
            GameObject spawnedGO = Instantiate(SniperGO, this.transform.position, this.transform.rotation);
            spawnedGO.AddComponent<FlyGun>();
        }
        else if (UnityEngine.Random.Range(0, 5) < 1)
        {
            GameObject spawnedGO = Instantiate(MP5GO, this.transform.position, this.transform.rotation);
            spawnedGO.AddComponent<FlyGun>();
        }
        else if (UnityEngine.Random.Range(0, 5) < 1)
        {
            GameObject spawnedGO = Instantiate(BerettaGO, this.transform.position, this.transform.rotation);
            spawnedGO.AddComponent<FlyGun>();
        }
        else if (UnityEngine.Random.Range(0, 5) < 1)
        {
            GameObject spawnedGO = Instantiate(GrenadeGO, this.transform.position, this.transform.rotation);
            spawnedGO.AddComponent<FlyGun>();
        }
        else
        {
            // Reached when all seven rolls fail, 0.8^7 ≈ 21%.
            GameObject spawnedGO = Instantiate(M14GO, this.transform.position, this.transform.rotation);
            spawnedGO.AddComponent<FlyGun>();
        }
    }
}
