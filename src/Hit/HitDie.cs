using UnityEngine;

namespace Quantized.Game.Hit
{
    /// <summary>
    /// the die prefab to show, where and how long, for the hit that killed
    /// </summary>
    public class HitDie
    {
        public GameObject exploObject;
        public Vector3 position;
        public Quaternion rotation;
        public float time;
        public HitMessage msg;

        public HitDie(GameObject exploObject, Vector3 position, Quaternion rotation, float time, HitMessage msg)
        {
            this.exploObject = exploObject;
            this.position = position;
            this.rotation = rotation;
            this.time = time;
            this.msg = msg;
        }
    }
}
