/*
 * Scatters instances of P2 over each road segment already in RoadManager's OriginalList at the
 * moment of the call, maximumPowerup per segment. Every instance is parented to its road and
 * recorded in loadedObject, which DestroyPowerup walks to destroy them and then empties.
 */
using System.Collections.Generic;
using EasyButtons;
using UnityEngine;

namespace TeltaNex
{
    public class RandomlySpawnObject : Singleton<RandomlySpawnObject>
    {
        public GameObject PowerUpObject;
        public GameObject P2;

        public List<Transform> loadedObject;
        public int maximumPowerup = 10;
        public float xRange = 310;
        // Start is called before the first frame update
        public void Start()
        {

            loadedObject = new List<Transform>();
        }


        [Button(EasyButtons.ButtonMode.AlwaysEnabled)]
        public void RandomlySpawn()
        {
            // The list is kept, so DestroyPowerup also removes the items of earlier calls.
            loadedObject = loadedObject ?? new List<Transform>();
            GameObject powerup, roadBlock;

            List<GameObject> roads = Singleton<RoadManager>.Instance.OriginalList;
            float DistanceRoad = Singleton<RoadManager>.Instance.DistanceBetweenRoad;
            for (int i = 0; i < roads.Count; i++)
            {
                for (int j = 0; j < maximumPowerup; j++)
                {
                    roadBlock = PowerUpObject;
                    Vector3 localPosition = new Vector3();
                   
                    // Example: an xRange of 310 and a road distance of 200 give local x from -310
                    // to 310 and z from 0 to 200, at a fixed height of 2.5.
                    localPosition.x = Random.Range(-xRange, xRange);
                    localPosition.z = Random.Range(0f, DistanceRoad);
                   

                    localPosition.y = 2.5f;
                    // The instance is created from P2.
                    powerup = Instantiate(P2, Vector3.zero, Quaternion.identity);
                    // As a child of the road, the item moves along when RoadManager repositions
                    // that road.
                    powerup.transform.SetParent(roads[i].transform);
                    powerup.transform.localPosition = localPosition;
                    loadedObject.Add(powerup.transform);
                }

            }
        }
        [Button(EasyButtons.ButtonMode.AlwaysEnabled)]
        public void DestroyPowerup()
        {
            foreach (Transform t in loadedObject)
            {
                Destroy(t.gameObject);
            }
            // Emptied so the next call starts a fresh record.
            loadedObject.Clear();
        }
    }
}
