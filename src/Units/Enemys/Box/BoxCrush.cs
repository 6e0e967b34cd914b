/*
 * Drives a box with a looping States machine that FixedUpdate steps after Box has measured its
 * elevator motion. StChoose sends a body with positive gravityScale to StFall and anything else to
 * StNoGravity. The fall waits until CheckGround finds an object under the box, stops the body,
 * calls OnStepBox on a BoxCrush below, and returns to StChoose. Subclasses change behaviour
 * through StFall, StNoGravity and OnStepBox.
 */
using System.Collections.Generic;
using UnityEngine;
using Quantized.Game.State;

namespace Quantized.Game.Units.Enemys.Box
{
    public class BoxCrush : Box
    {
        protected static readonly float GROUND_SKIN = 0.05f;
        protected States state = default(States);
        private BoxCollider2D boxCollider;

        public override void Awake()
        {
            base.Awake();
            boxCollider = GetComponent<BoxCollider2D>();
        }

        public override void Start()
        {
            base.Start();
            state = new States(StChoose, true);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            // The implicit bool is false until Start builds the machine; since it loops, it stays
            // true afterwards.
            if (state)
                state.Update();
        }

        /// <summary>
        /// box spadający (ciało z grawitacją) albo poruszany bez grawitacji
        /// </summary>
        protected IEnumerator<bool> StChoose()
        {
            if (body != null && body.gravityScale > 0.0f)
                state.SetState(StFall);
            else
                state.SetState(StNoGravity);
            // The first MoveNext returns false here, so the chosen state is created in this same
            // Update and takes its first step on the next one.
            yield break;
        }

        protected virtual IEnumerator<bool> StFall()
        {
            return MethodFall();
        }

        protected virtual IEnumerator<bool> StNoGravity()
        {
            // This state never ends, so such a box never returns to StChoose, even if its
            // gravityScale changes later.
            while (true)
                yield return true;
        }

        /// <summary>
        /// spada aż coś będzie pod nim, wtedy staje i mówi boxowi pod nim, że na niego spadł
        /// </summary>
        protected IEnumerator<bool> MethodFall()
        {
            Vector2 lastPosition = tme.position;
            GameObject ground = null;
            while (ground == null)
            {
                yield return true;
                // The offset is the movement over the last step. A box that did not move gives a
                // zero offset, CheckGround returns null, and the loop keeps waiting.
                ground = CheckGround((Vector2)tme.position - lastPosition, false);
                lastPosition = tme.position;
            }

            if (body != null)
                body.velocity = Vector2.zero;

            // The ground may be any object; only a BoxCrush is told that this box landed on it.
            BoxCrush boxCrush = ground.GetComponent<BoxCrush>();
            if (boxCrush != null)
                boxCrush.OnStepBox(this);

            // The method ends right after this call, so the next Update starts StChoose again.
            state.SetState(StChoose);
        }

        /// <summary>
        /// obiekt pod boxem na drodze jego ruchu (offset - ruch w ostatnim kroku), albo null;
        /// withPlayer - także gracze
        /// </summary>
        protected GameObject CheckGround(Vector2 offset, bool withPlayer)
        {
            // A zero offset ends the check here with null.
            if (boxCollider == null || offset.magnitude <= 0.0f)
                return null;

            int mask = LayersManager.LAYER_MASK_GROUND | LayersManager.LAYER_MASK_GROUND_NO_EDGE | LayersManager.LAYER_MASK_UNITS;
            if (withPlayer)
                mask |= LayersManager.LAYER_MASK_PLAYER;

            Vector2 center = (Vector2)tme.position + boxCollider.offset;
            Vector2 half = boxCollider.size * 0.5f;
            // pas pod spodem boxa przesunięty o ruch (w górę nie sięga)
            Vector2 bottomMin = new Vector2(center.x - half.x, center.y - half.y - GROUND_SKIN);
            Vector2 bottomMax = new Vector2(center.x + half.x, center.y - half.y);
            // Upward motion is left out; sideways and downward motion stretch the strip. For a 1x1
            // collider at (0,0) moving (0,-0.2), the strip runs from (-0.5,-0.75) to (0.5,-0.5):
            // from the bottom down by GROUND_SKIN plus one more step of the same motion.
            Vector2 move = new Vector2(offset.x, offset.y < 0.0f ? offset.y : 0.0f);
            Vector2 min = Vector2.Min(bottomMin, bottomMin + move);
            Vector2 max = Vector2.Max(bottomMax, bottomMax + move);

            // The first overlapping collider not on this box's own object is returned; when
            // several overlap, OverlapAreaAll's order decides which.
            foreach (Collider2D c in Physics2D.OverlapAreaAll(min, max, mask))
            {
                if (c.gameObject != gameObject)
                    return c.gameObject;
            }
            return null;
        }

        public virtual void OnStepBox(Box box)
        {
        }
    }
}
