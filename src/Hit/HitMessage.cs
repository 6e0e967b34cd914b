using UnityEngine;

namespace Quantized.Game.Hit
{
    /// <summary>
    /// what hits a unit: its power, where it hit, its speed (direction) and its type
    /// </summary>
    public class HitMessage
    {
        public int Power { get; set; }
        public Vector2 Point { get; set; }
        public Vector2 Speed { get; set; }
        public HitType Hit { get; set; }

        public HitMessage SetHit(HitType hit)
        {
            Hit = hit;
            return this;
        }

        public HitMessage SetSpeed(Vector2 speed)
        {
            Speed = speed;
            return this;
        }
    }
}
