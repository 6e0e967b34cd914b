/*
 * Measures how far a box moved in each physics step and publishes it as elevatorVelocity, but only
 * when isElevator is set; a plain box reports zero. Upward motion is dropped, and OnEnable resets
 * the reference position, so the first step after enabling compares against the enabled position.
 */
using UnityEngine;

namespace Quantized.Game.Units.Enemys.Box
{
    public class Box : Enemy
    {
        [Tooltip("platforma - jednostki stojące na niej jadą razem z nią")]
        public bool isElevator = false;
        public Vector2 elevatorVelocity { get; private set; }
        protected Vector2 elevatorBackupPosition = Vector2.zero;

        public virtual void OnDrawGizmos()
        {
            BoxCollider2D b2dCollider = GetComponent<BoxCollider2D>();
            if (b2dCollider == null)
                return;

            Gizmos.color = isElevator ? Color.blue : Color.red;
            Gizmos.DrawWireCube((Vector2)transform.position + b2dCollider.offset, b2dCollider.size);
        }

        public override void OnEnable()
        {
            base.OnEnable();
            elevatorBackupPosition = tme.position;
        }

        /// <summary>
        /// ruch platformy w ostatnim kroku (jak w BoxCrushStatic: w górę nie dodaje)
        /// </summary>
        public virtual void FixedUpdate()
        {
            Vector2 position = tme.position;
            if (isElevator)
            {
                // This is a per-step displacement, not a per-second speed: going from (2,5) to
                // (2.1,4.9) gives (0.1,-0.1), while going to (2.1,5.2) gives (0.1,0.2) and then
                // (0.1,0).
                elevatorVelocity = position - elevatorBackupPosition;
                if (elevatorVelocity.y > 0.0f)
                    elevatorVelocity = new Vector2(elevatorVelocity.x, 0.0f);
            }
            else
                elevatorVelocity = Vector2.zero;

            elevatorBackupPosition = position;
        }
    }
}
