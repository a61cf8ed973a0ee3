/*
 * Per-road data: its RoadType, an initial-road flag, and the collision object that RoadManager
 * moves.
 */
using UnityEngine;
namespace TeltaNex
{
    public class RoadBlockType : MonoBehaviour
    {
        public RoadType roadBlockType;
        public bool intialRoad;
        public GameObject CollisionObject;
    }
}
