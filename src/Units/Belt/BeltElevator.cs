/*
 * A conveyor that is itself a UnitBase. Every physics step it finds all colliders on the
 * configured layers inside a rectangle placed relative to its position, and adds belt-driven speed
 * to each one's Rigidbody2D. Units that stand on it also pick up beltSpeed through UnitBase's
 * carrier handling in the velocity setter.
 */
using Quantized.Game.Unit;
using UnityEngine;

namespace Quantized.Game.Units.Belt {
        public class BeltElevator : UnitBase {

                /// <summary>
                /// Scales the push: a beltSpeed of (0.05, 0) becomes 2.51 in velocity terms, and
                /// 0.15 of that, about 0.38, is added each step.
                /// </summary>
                static readonly private float FORCE_RATIO = 0.15f;

                [System.Serializable]
                public class AreaUnitCollision {
                        public Vector2 center;
                        public Vector2 size;
                }

                public AreaUnitCollision areaUnitCollision;
                public Vector2 beltSpeed = new Vector2(0.05f, 0f);
                public string[] layers;
                /// <summary>
                /// Built in Awake from the layer names in layers and used to filter the overlap
                /// query.
                /// </summary>
                int layersMask;

                public void OnDrawGizmos() {
                        Gizmos.color = Color.red;
                        // Draws the push area in the editor with the same center offset and size
                        // that FixedUpdate uses.
                        Gizmos.DrawWireCube((Vector2) transform.position + areaUnitCollision.center, areaUnitCollision.size);
                }

                public override void Awake() {
                        base.Awake();
                        layersMask = LayersManager.GetLayerMask(layers);
                }

                public void FixedUpdate() {
                        Vector2 pos = (Vector2) tme.position + areaUnitCollision.center;
                        Vector2 offset = areaUnitCollision.size * 0.5f;
                        Collider2D[] colliders = Physics2D.OverlapAreaAll(pos - offset, pos + offset, layersMask);
                        Rigidbody2D currentBody = null;
                        // The push is added per collider, so a body with several colliders in the
                        // area is pushed once for each one, and it is added again on every physics
                        // step.
                        foreach (Collider2D nextCollider in colliders) {
                                currentBody = nextCollider.GetComponent<Rigidbody2D>();
                                if (currentBody != null) {
                                        Vector2 velocity = currentBody.velocity;
                                        velocity += UnitBase.ConvertTransformToVelosity(beltSpeed) * FORCE_RATIO;
                                        currentBody.velocity = velocity;
                                }
                        }
                }
        }
}
