/*
 * Builds a row of road segments along world z, each one DistanceBetweenRoad beyond the previous.
 * First comes one instance of every prefab in order, then random picks until NumberOfRoadblock is
 * reached. loadedRoadBlocks is the working order that DoPolling rotates, moving the front segment
 * to the far end, while OriginalList keeps creation order for ResetEnvironment and for the
 * spawners that scatter items over every road. currentRoad is the next free slot, and every
 * placement advances it. During Gameplay, Update keeps each road's collision object at the ball's
 * height.
 */
using System.Collections.Generic;
using System.Linq;
using EasyButtons;
using UnityEngine;

namespace TeltaNex
{
    public class RoadManager : Singleton<RoadManager>
    {
        public int NumberOfRoadblock;
        public GameObject[] RoadBlocks;
        public List<GameObject> loadedRoadBlocks;
        public List<GameObject> OriginalList = new List<GameObject>();
        /// <summary>
        /// A slot's z is InitialDistance + DistanceBetweenRoad · currentRoad. Example:
        /// InitialDistance 10 and distance 100 put the first road at z 110 and the second at 210.
        /// </summary>
        public int currentRoad = 1;
        public int maximumEnable = 4;
        public float DistanceBetweenRoad;
        public float InitialDistance;
        private bool isPooling = false;
        public void Start()
        {
            LoadRoadBlock();
        }


        [Button(EasyButtons.ButtonMode.AlwaysEnabled)]
        public void LoadRoadBlock()
        {
            Singleton<RandomlySpawnObject>.Instance.RandomlySpawn();
            // Only loadedRoadBlocks is recreated here; OriginalList is added to, and
            // DestroyRoadBlock is what empties both.
            loadedRoadBlocks = new List<GameObject>();
            for (int i = 0; i < RoadBlocks.Length; i++)
            {
                GameObject loaded = Instantiate(RoadBlocks[i], new Vector3(0, 0, InitialDistance + (DistanceBetweenRoad * (currentRoad))), RoadBlocks[i].transform.rotation);
                loadedRoadBlocks.Add(loaded);
                OriginalList.Add(loaded);
                currentRoad++;
            }

            // When the prefab count already reaches NumberOfRoadblock, no extra roads are added.
            int roadToSpawn = Mathf.Max(0, NumberOfRoadblock - loadedRoadBlocks.Count);
            // Starting at 0 means a first random pick of 0 is also bumped. A pick equal to the
            // previous one moves to the next index and wraps to 0 after the last: with 3 prefabs,
            // 2 after 2 becomes 0. With a single prefab the index stays 0.
            int previousIndex = 0;
            for (int i = 0; i < roadToSpawn; i++)
            {
                // The upper bound is exclusive, so every prefab can be drawn.
                int index = Random.Range(0, RoadBlocks.Length);
                if (previousIndex == index)
                {
                    if (index < RoadBlocks.Length - 1)
                        index = index + 1;
                    else index = 0;
                }
                previousIndex = index;
                GameObject loaded = Instantiate(RoadBlocks[index], new Vector3(0, 0, InitialDistance + (DistanceBetweenRoad * (currentRoad))), RoadBlocks[index].transform.rotation);
                loadedRoadBlocks.Add(loaded);
                OriginalList.Add(loaded);
                currentRoad++;
            }
            for (int i = 0; i < loadedRoadBlocks.Count; i++)
            {

                // Only the first maximumEnable roads are switched on here; the rest keep the
                // active state of their prefab.
                if (maximumEnable > i)
                {
                    loadedRoadBlocks[i].SetActive(true);

                }
            }


        }

        public void Update()
        {
            if (Singleton<Data>.Instance.sessionData.CurrentState() == GameState.Gameplay)
            {
                for (int i = 0; i < OriginalList.Count; i++)
                {
                   // Only y is changed, to the ball's world y, and x and z are kept.
                   Vector3 collisionPosition= OriginalList[i].GetComponent<RoadBlockType>().CollisionObject.transform.position;
                    collisionPosition.y = Baller.Instance.Ball.transform.position.y;
                    OriginalList[i].GetComponent<RoadBlockType>().CollisionObject.transform.position = collisionPosition;
                }
            }
        }

        [Button(EasyButtons.ButtonMode.AlwaysEnabled)]
        public void DestroyRoadBlock()
        {
            // The counter is reset so the next LoadRoadBlock places roads from slot 1 again.
            currentRoad = 1;
            for (int i = 0; i < loadedRoadBlocks.Count; i++)
            {
                DestroyImmediate(loadedRoadBlocks[i]);


            }
            OriginalList.Clear();
            loadedRoadBlocks.Clear();
        }

        /// <summary>
        /// Sends the front road to the next free slot beyond the last and hides it, then the
        /// adjacent swaps carry it from index 0 to the end while the others shift forward by one:
        /// [A, B, C, D] becomes [B, C, D, A]. Each index is set after its swap: indexes up to and
        /// including maximumEnable are active and later ones are hidden, so A stays hidden unless
        /// the list is that short.
        /// </summary>
        public void DoPolling()
        {

            loadedRoadBlocks[0].transform.position = new Vector3(0, 0, ((DistanceBetweenRoad * (currentRoad)) + InitialDistance));
            loadedRoadBlocks[0].SetActive(false);
            currentRoad = currentRoad + 1;
            for (int i = 0; i < loadedRoadBlocks.Count; i++)
            {

                if (i < loadedRoadBlocks.Count - 1)
                {
                    GameObject temp = loadedRoadBlocks[i];
                    loadedRoadBlocks[i] = loadedRoadBlocks[i + 1];
                    loadedRoadBlocks[i + 1] = temp;

                }
                if (i > maximumEnable)
                {

                    loadedRoadBlocks[i].SetActive(false);

                }
                else
                {

                    loadedRoadBlocks[i].SetActive(true);
                }

            }
        }

        /// <summary>
        /// Restores creation order and places the roads again in consecutive slots from 1. Each
        /// collision object goes to local (2, 0, -1000), and only the first four roads are active,
        /// whatever maximumEnable holds.
        /// </summary>
        public void ResetEnvironment()
        {
            currentRoad = 1;
            loadedRoadBlocks.Clear();
            loadedRoadBlocks.AddRange(OriginalList);
            for (int i = 0; i < loadedRoadBlocks.Count; i++)
            {
                loadedRoadBlocks[i].GetComponent<RoadBlockType>().CollisionObject.transform.localPosition = new Vector3((2), 0, -1000);
                loadedRoadBlocks[i].transform.position = new Vector3(0, 0, ((DistanceBetweenRoad * (currentRoad)) + InitialDistance));
                currentRoad = currentRoad + 1;
                if (i < 4)
                {
                    loadedRoadBlocks[i].SetActive(true);

                }
                else
                {

                    loadedRoadBlocks[i].SetActive(false);
                }
            }
        }
    }
}
