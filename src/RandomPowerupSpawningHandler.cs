/*
 * Places powerup prefabs at random local positions, either over every road segment in
 * RoadManager.OriginalList or in a band beyond the last trajectory point from
 * ProjectileCollectiblesSpawningHandler. Each spawned transform is added to SpawnedObjects, which
 * DestroyPowerups walks to remove them, and RandomlySpawn calls DestroyPowerups first.
 * SpawnedObjects is created in Start.
 */
using EasyButtons;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RandomPowerupSpawningHandler : Singleton<RandomPowerupSpawningHandler>
{

    public GameObject[] Powerups;
    /// <summary>
    /// Count per road segment in RandomlySpawn and per call in SpawnAfterTrejectory.
    /// </summary>
    public int PowerupsDensity = 15;
    public List<Transform> SpawnedObjects;
    public float XRange = 310;
    public int SpringRatio = 70;

    private void Start()
    {

        SpawnedObjects = new List<Transform>();
    }

    [Button(EasyButtons.ButtonMode.AlwaysEnabled)]
    public void RandomlySpawn()
    {
        DestroyPowerups();
        List<GameObject> roads = TeltaNex.RoadManager.Instance.OriginalList;
        float DistanceRoad = TeltaNex.RoadManager.Instance.DistanceBetweenRoad;
        for (int k = 0; k < roads.Count; k++)
        {
            for (int i = 0; i < PowerupsDensity; i++)
            {
                int roll = Random.Range(0, 100);
                GameObject powerup;
                // Powerups[1] is chosen roll < SpringRatio times out of 100, so 70 gives 70 percent;
                // the array needs at least two entries.
                if (roll < SpringRatio)
                    powerup = Instantiate(Powerups[1], Vector3.zero, Quaternion.identity);
                else
                    powerup = Instantiate(Powerups[0], Vector3.zero, Quaternion.identity);
                Vector3 localPosition = new Vector3();
                localPosition.x = Random.Range(-XRange, XRange);
                
                // Local z lies between the start and the length of one segment, so items stay
                // within the road they are parented to.
                localPosition.z = Random.Range(0, DistanceRoad);
               
                localPosition.y = 0.8f;
                // Parenting to the road makes the powerups move along when RoadManager repositions
                // that road.
                powerup.transform.SetParent(roads[k].transform);
                powerup.transform.localPosition = localPosition;
                SpawnedObjects.Add(powerup.transform);
            }

        }
    }
    public IEnumerator SpawnAfterTrejectory()
    {

        Vector3 LastPoint = Vector3.zero;
        try
        {
            // Last throws on an empty list; the catch logs it and LastPoint stays at zero, so the
            // band is placed around the origin.
            LastPoint = ProjectileCollectiblesSpawningHandler.Instance.TrejectoryPoints.Last();

        }catch(System.Exception Ex)
        {
            Debug.Log(Ex.Message);
        }

        for(int i = 0;i<PowerupsDensity;i++)
        {
            int roll = Random.Range(0, 100);
            GameObject powerup;
            if (roll < SpringRatio)
                powerup = Instantiate(Powerups[1], Vector3.zero, Quaternion.identity);
            else
                powerup = Instantiate(Powerups[0], Vector3.zero, Quaternion.identity);
            Vector3 localPosition = new Vector3();
            // Example: a last point of (0, 40, 500) gives x from -100 to 100 and z from 550 to
            // 800, with y fixed at 0.8.
            localPosition.x = Random.Range(LastPoint.x - 100, LastPoint.x + 100);
          
            localPosition.z = Random.Range((LastPoint.z + 50), (LastPoint.z + 300));
            localPosition.y = 0.8f;
            // Under the projectile handler's transform, so its ClearSpawnedObjects also destroys
            // these while they are still listed here.
            powerup.transform.SetParent(ProjectileCollectiblesSpawningHandler.Instance.transform);
            powerup.transform.localPosition = localPosition;
            SpawnedObjects.Add(powerup.transform);
            // One powerup per frame.
            yield return null;
        }
    }
    


            [Button(EasyButtons.ButtonMode.AlwaysEnabled)]
    public void DestroyPowerups()
    {
        foreach (Transform t in SpawnedObjects)
        {
            // Entries destroyed elsewhere compare equal to null in Unity and are skipped.
            if (t != null)
                Destroy(t.gameObject);
        }
        SpawnedObjects.Clear();
    }
}
