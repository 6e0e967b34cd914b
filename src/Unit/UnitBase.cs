/*
 * Shared base for physics-driven units. It keeps the unit's Rigidbody2D, facing side and active
 * flag, and turns a requested velocity into the body's velocity after adding motion from whatever
 * moving ground the unit stands on. Ground detection casts a ray down from each foot and records
 * the first usable box or edge collider. The lift setter then classifies the hit as a lift,
 * crushing lift, belt or spring, and the unit is snapped onto the surface. The velocity setter
 * uses the recorded surface and last hit point to bend motion along slopes. Static helpers convert
 * between velocity and per-step offsets with the factor 50.2.
 */
using Quantized.Game.Complement;
using Quantized.Game.Hit;
using Quantized.Game.Units.Belt;
using Quantized.Game.Units.Enemys.Box;
using Quantized.Game.Units.Special.Effectors;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Quantized.Game.Unit {
        public abstract class UnitBase :
                MonoBehaviour,
                IUnitRoot {

                /// <summary>
                /// Caps only falling speed: the velocity setter clamps y at -18 and leaves upward
                /// and horizontal speed alone.
                /// </summary>
                public static readonly float MAX_SPEED = 18f;
                /// <summary>
                /// Ratio between velocity units and transform offsets; BODY_SPEED_PROPORTION is its
                /// reciprocal, so an offset of 0.05 converts to 2.51 in velocity and back.
                /// </summary>
                public static readonly float FORCE_PROPORTIAL = 50.2f;
                protected static readonly float BODY_SPEED_PROPORTION = 1f / FORCE_PROPORTIAL;
                protected static readonly Quaternion HIT_DIRECTION_OYLEFT = Quaternion.AngleAxis(180, Vector3.up);
                protected static readonly Quaternion HIT_DIRECTION_OYRIGHT = Quaternion.identity;

                /// <summary>
                /// Raised first in DestroyMe, before the unit's colliders and GameObject are
                /// switched off.
                /// </summary>
                public event Action<UnitBase> evtDestroyUnit;

                public enum SideDirect {
                    left = -1,
                    right = +1
                }

                protected Transform tme;
                private BoxCollider2D groundBox; //podłoże
                private EdgeCollider2D groundEdge;
                private Box lifts;//platformy
                private BoxCrushStatic liftCS;
                private BeltElevator belt; //sruby/taśmociąg
                protected BoxSpring.SpringUse spring;
                public SideDirect direction = SideDirect.left;
                /// <summary>
                /// Foot contact point from the last accepted snap, or zero after a snap was refused
                /// because of upward motion; used to find the edge segment under the unit.
                /// </summary>
                private Vector2 lastHitPoint = Vector2.zero;

                /// <summary>
                /// Only the sign of x matters: zero or positive faces right and negative faces
                /// left; writes are ignored while Time.timeScale is 0.01 or less, so a paused game
                /// keeps its facing.
                /// </summary>
                public virtual Vector3 Direction {
                        get {
                                return Vector3.right * (int) direction;
                        }
                        set {
                                if (Time.timeScale > 0.01f) {
                                        direction = (value.x < 0f) ? SideDirect.left : SideDirect.right;
                                }
                        }
                }

                public Rigidbody2D body { get; protected set; }

                private Vector2 _additionalVelocity = Vector2.zero;
                /// <summary>
                /// Write-only extra velocity, accepted only while grounded; the next velocity
                /// assignment adds it and then clears it, so it lasts for one assignment.
                /// </summary>
                public Vector2 additionalVelocity {
                        set {
                                if (IsGrounded) {
                                        _additionalVelocity = value;
                                }
                        }
                }

                protected virtual Vector2 velocity {
                        get { return body.velocity; }
                        set {
                                if (value.y < -MAX_SPEED) {
                                        value.y = -MAX_SPEED;
                                }
                                // Only one carrier contributes, checked in the order lift,
                                // crushing lift, belt, spring; each supplies a per-step offset
                                // converted to velocity, so a belt speed of (0.05, 0) adds (2.51,
                                // 0).
                                if (IsGrounded) {
                                        if (lifts != null) {
                                                value += ConvertTransformToVelosity(lifts.elevatorVelocity);
                                        } else if (liftCS != null) {
                                                value += ConvertTransformToVelosity(liftCS.elevatorVelocity);
                                        } else if (belt != null) {
                                                value += ConvertTransformToVelosity(belt.beltSpeed);
                                        } else if (spring != null) {
                                                value += ConvertTransformToVelosity(spring.springSpeed);
                                        }
                                }

                                // Slope handling applies only when y is 0.1 or less and a ground
                                // collider is recorded: a downward-pointing direction rescales the
                                // velocity to follow the surface, while an upward-pointing one
                                // shifts the transform by a small speed-based offset and leaves
                                // the velocity alone.
                                Vector2 direction = GroundAdjustToRotateSurface(lastHitPoint, value);
                                if (value.y <= 0.1f) {

                                        if (groundBox != null || groundEdge != null) {
                                                if (direction.y < 0) { //przciąganie do zumi
                                                        value.x *= direction.x;
                                                        value.y = value.magnitude * direction.y;
                                                } else if (direction.y > 0) {
                                                        tme.Translate(new Vector2(ConvertVelocityToTransformOffset(value.magnitude * direction.x * -0.1f), ConvertVelocityToTransformOffset(value.magnitude * direction.y * 1.2f)));
                                                }
                                        }
                                }

                                // The one-shot extra velocity is added last, after the clamp and
                                // the slope handling, so it is neither clamped nor bent.
                                body.velocity = value + _additionalVelocity;
                                _additionalVelocity = Vector2.zero;

                        }
                }

                /// <summary>
                /// Switches every Collider2D on this GameObject itself; colliders on children are
                /// not included.
                /// </summary>
                protected bool enabledAllCollisions {
                        set {
                                Collider2D[] tmpCollList = GetComponents<Collider2D>();
                                for (int i = 0; i < tmpCollList.Length; ++i) { tmpCollList[i].enabled = value; }
                        }
                }

                /// <summary>
                /// Reclassifies the ground under the unit. It clears the lift, crushing lift and
                /// belt, then keeps only the first match on the hit collider, in the order elevator
                /// Box, elevator BoxCrushStatic, BeltElevator, BoxSpring. A spring whose isUsed is
                /// set is dropped on every call. Any match other than a spring detaches the held
                /// spring's evtAnim and drops it. A null value only clears.
                /// </summary>
                private Collider2D lift {
                        set {
                                if (lifts != null) { lifts = null; }
                                if (liftCS != null) { liftCS = null; }
                                if (belt != null) { belt = null; }
                                if (spring != null && spring.isUsed) {
                                        spring.evtAnim = null;
                                        spring = null;
                                }

                                if (value != null) {
                                        Box tmpBox = value.GetComponent<Box>();
                                        if (tmpBox != null && tmpBox.isElevator) {
                                                lifts = tmpBox;
                                                if (spring != null) { spring.evtAnim = null; } spring = null;
                                                return;
                                        }
                                        BoxCrushStatic tmpBoxCs = value.GetComponent<BoxCrushStatic>();
                                        if (tmpBoxCs != null && tmpBoxCs.isElevator) {
                                                liftCS = tmpBoxCs;
                                                if (spring != null) { spring.evtAnim = null; } spring = null;
                                                return;
                                        }
                                        BeltElevator tmpE = value.GetComponent<BeltElevator>();
                                        if (tmpE != null) {
                                                belt = tmpE;
                                                if (spring != null) { spring.evtAnim = null; } spring = null;
                                                return;
                                        }
                                        BoxSpring tmpS = value.GetComponent<BoxSpring>();
                                        if (tmpS != null) {
                                                // A new SpringUse is taken only when none is held or
                                                // the held one belongs to a different spring.
                                                if (spring == null || spring.spring != tmpS) {
                                                        spring = tmpS.useSpring;
                                                }
                                                return;
                                        }
                                        if (spring != null) { spring.evtAnim = null; } spring = null;
                                }
                        }
                }

                /// <summary>
                /// ruch
                /// </summary>
                public virtual bool IsMoved { get { return false; } }

                public virtual bool IsGrounded { get; protected set; }

                public bool IsActive { get; protected set; }

                /// <summary>
                /// poszedł skok
                /// </summary>
                public virtual bool isJumped { get { return false; } }

                public virtual bool isShoots { get { return false; } }

                public virtual GameObject gObject { get { return gameObject; } }

                public virtual void OnHit(HitMessage hitMsg) { }

                /// <summary>
                /// forsednie zabić
                /// </summary>
                public virtual void OnInstancKill(HitMessage hitMsg) { }

                /// <summary>
                /// wskrzesić 
                /// </summary>
                public virtual void OnResurrection() {
                        // Undoes DestroyMe: reactivates the object, turns its colliders back on
                        // and marks the unit active.
                        gameObject.SetActive(true);
                        enabledAllCollisions = true;
                        IsActive = true;
                }

                public virtual void OnTeleported() { }

                public virtual void Awake() {
                        tme = transform;
                        body = GetComponent<Rigidbody2D>();
                }

                public virtual void Start() {
                        IsActive = true;
                }

                /// <summary>
                /// uśmierć siebie samego
                /// </summary>
                public virtual void DestroyMe() {
                        // Listeners are told before the colliders and the object are switched off.
                        if (evtDestroyUnit != null) { evtDestroyUnit(this); }

                        IsActive = false;
                        enabledAllCollisions = false;

                        //it is not required, but in some cases it needs to be here
                        gameObject.SetActive(false);
                }

                /// <summary>
                /// Chooses which of an effect's optional _leftside and _rightside children is shown
                /// from the hit's horizontal speed: negative shows left, zero or positive shows
                /// right. Missing children are skipped, and nothing changes when the hit has no
                /// message.
                /// </summary>
                private void CheckThrowSite(Transform t, HitDie hit) {
                    if (hit.msg == null) {
                        return;
                    }
                    Transform child = t.FindChild("_leftside");
                    Transform child2 = t.FindChild("_rightside");
                    if (hit.msg.Speed.x < 0f) {
                        if (child) {
                            child.gameObject.SetActive(true);
                        }
                        if (child2) {
                            child2.gameObject.SetActive(false);
                        }
                    } else {
                        if (child) {
                            child.gameObject.SetActive(false);
                        }
                        if (child2) {
                            child2.gameObject.SetActive(true);
                        }
                    }
                }

                /// <summary>
                /// sprawdza czy jest pod nogami ziemia
                /// </summary>
                protected virtual bool CheckGround(Vector2 position, Vector2 footLeftPosition, Vector2 footRightPosition, float rayDistance) {
                    // Clears the recorded ground, casts from both feet and snaps to one contact.
                    // The ray length is 1.25 times the given distance plus this step's vertical
                    // offset, so a fast fall still reaches the ground: distance 0.2 with velocity
                    // y -10 gives 0.25 + 10/50.2, about 0.45.
                    Vector2 tmpVelocity = body != null ? ConvertVelocityToTransformOffset(body.velocity) : Vector2.zero;
                    //wyliczanie dystancej dla promienia tak by na pewny został otrzymany sygnał ziemi
                    float yFootPositionLeftCalcDistance = footLeftPosition.y + position.y - rayDistance;
                    float yFootPositionRightCalcDistance = footRightPosition.y + position.y - rayDistance;
                    rayDistance = rayDistance * 1.25f + Mathf.Abs(tmpVelocity.y);

                    groundBox = null;
                    groundEdge = null;

                    Vector3 tmpOffsetHitPositionL = Vector3.zero;
                    Vector3 tmpOffsetHitPositionR = Vector3.zero;
                    RaycastHit2D hitLeftFoot, hitRightFoot;

                    bool isTouchLeft = IsGround(
                            footLeftPosition + position,
                            Vector2.down,
                            rayDistance,
                            yFootPositionLeftCalcDistance,
                            out hitLeftFoot,
                            ref tmpOffsetHitPositionL);
                    bool isTouchRight = IsGround(
                            footRightPosition + position,
                            Vector2.down,
                            rayDistance,
                            yFootPositionRightCalcDistance,
                            out hitRightFoot,
                            ref tmpOffsetHitPositionR);

                    if (isTouchLeft || isTouchRight) {
                        //Porównuie czy w locie lewo czy prawo jest waniec
                        if (Mathf.Abs(tmpOffsetHitPositionL.y) > Mathf.Abs(tmpOffsetHitPositionR.y)) {
                            if (isTouchLeft) {
                                if (!GroundAdjustToSurface(tmpOffsetHitPositionL, hitLeftFoot.point)) {
                                    isTouchLeft = false;
                                    isTouchRight = false;
                                }
                            }
                        } else {
                            if (isTouchRight) {
                                if (!GroundAdjustToSurface(tmpOffsetHitPositionR, hitRightFoot.point)) {
                                    isTouchLeft = false;
                                    isTouchRight = false;
                                }
                            }
                        }
                    }
                    return isTouchLeft || isTouchRight;
                }

                /// <summary>
                /// sprawdza wyłącznie ziemie (bez ruchu)
                /// </summary>
                protected virtual bool CheckOnlyGround(Vector2 position, Vector2 footLeftPosition, Vector2 footRightPosition, float rayDistance) {
                    // Casts the same rays as CheckGround but never snaps, so the unit is not
                    // moved; the ground collider, carrier and any BoxStep notification are still
                    // updated through IsGround.
                    Vector2 tmpVelocity = body != null ? ConvertVelocityToTransformOffset(body.velocity) : Vector2.zero;

                    //wyliczanie dystancej dla promienia tak by na pewny został otrzymany sygnał ziemi
                    float yFootPositionLeftCalcDistance = footLeftPosition.y + position.y - rayDistance;
                    float yFootPositionRightCalcDistance = footRightPosition.y + position.y - rayDistance;
                    rayDistance = rayDistance * 1.25f + Mathf.Abs(tmpVelocity.y);

                    groundBox = null;
                    groundEdge = null;

                    Vector3 tmpOffsetHitPositionL = Vector3.zero;
                    Vector3 tmpOffsetHitPositionR = Vector3.zero;
                    RaycastHit2D hitLeftFoot, hitRightFoot;


                    bool isTouchLeft = IsGround(
                            footLeftPosition + position,
                            Vector2.down,
                            rayDistance,
                            yFootPositionLeftCalcDistance,
                            out hitLeftFoot,
                            ref tmpOffsetHitPositionL);
                    bool isTouchRight = IsGround(
                            footRightPosition + position,
                            Vector2.down,
                            rayDistance,
                            yFootPositionRightCalcDistance,
                            out hitRightFoot,
                            ref tmpOffsetHitPositionR);

                    return isTouchLeft || isTouchRight;
                }

                /// <summary>
                /// Snaps only while vertical speed is 0.1 or less, so a rising unit is not pulled
                /// down; the offset has only a y part, because the callers set nothing else.
                /// </summary>
                private bool GroundAdjustToSurface(Vector2 offsetTranslate, Vector2 hitPoint) {
                    if (body.velocity.y <= 0.1f) {
                        lastHitPoint = hitPoint;
                        tme.Translate(offsetTranslate);//podpasawanie jest do różnych powierzchni bez wspinania
                        return true;
                    } else {
                        lastHitPoint = Vector2.zero;
                    }
                    return false;
                }

                /// <summary>
                /// sprawdzanie i dostowanie postaci do powierzchni    
                /// </summary>
                private Vector2 GroundAdjustToRotateSurface(Vector2 currentHitPoint, Vector2 currentVelocity) {
                    // Returns a unit direction with non-negative x that the velocity setter uses
                    // to bend motion. On a box, the velocity is rotated by the box's rotation. On
                    // an edge, the segment within 0.05 of the last hit point gives the direction,
                    // flipped by the sign of horizontal motion. With no matching segment the
                    // result is (1,1) normalized, about (0.71, 0.71).
                    Vector2 direction = Vector2.one;

                    if (groundBox != null) {
                        direction = groundBox.transform.rotation * currentVelocity;
                    } else if (groundEdge != null) {
                        Vector2[] points = groundEdge.points;
                        Vector2 position;
                        position = groundEdge.transform.position;
                        for (int i = 0, e = points.Length - 1; i < e; i++) {
                            if (Utils.IsPointOnLine(currentHitPoint, position + points[i], position + points[i + 1], 0.05f)) {
                                direction = (points[i] - points[i + 1]).normalized;
                                if (direction.x < 0)//na krawędzi
                                    direction *= currentVelocity.x < 0f ? 1f : -1f;
                                else//na podłodze
                                    direction *= currentVelocity.x < 0f ? -1f : 1f;
                                direction.Normalize();
                                break;
                            }
                        }
                    }

                    direction.Normalize();
                    direction.x = Mathf.Abs(direction.x);

                    return direction;
                }

                /// <summary>
                /// Casts through the ground, unit and no-edge ground layers and takes the first hit
                /// whose collider does not also contain a point 0.5 above the foot, which skips
                /// colliders the foot is already inside. That hit records a box or edge as ground,
                /// notifies any BoxStep on a box, stores the y correction and reclassifies the
                /// carrier. With no usable hit it returns false, leaves hit empty and leaves the
                /// offset and carrier unchanged.
                /// </summary>
                private bool IsGround(Vector2 position, Vector2 direction, float distance, float oyFoot, out RaycastHit2D hit, ref Vector3 offsetHitPosition) {
                    bool isResult = false;
                    int tmpMask = (LayersManager.LAYER_MASK_GROUND | LayersManager.LAYER_MASK_UNITS | LayersManager.LAYER_MASK_GROUND_NO_EDGE);

                    Collider2D[] inside = Physics2D.OverlapPointAll(position + Vector2.up * 0.5f, tmpMask);
                    RaycastHit2D[] hits = Physics2D.RaycastAll(position, direction, distance, tmpMask);

                    hit = new RaycastHit2D();

                    foreach (RaycastHit2D curHit in hits) {
                        hit = curHit;
                        foreach (Collider2D insideCollider in inside) {
                            if (curHit.collider == insideCollider) {
                                hit = new RaycastHit2D();
                            }
                        }
                        if (hit.collider != null) {
                            BoxCollider2D currentBox = hit.collider as BoxCollider2D;
                            if (currentBox == null) {
                                EdgeCollider2D currentEdge = hit.collider as EdgeCollider2D;
                                if (currentEdge != null) {
                                    groundEdge = currentEdge;
                                }
                            } else {
                                groundBox = currentBox;

                                BoxStep boxStep = currentBox.GetComponent<BoxStep>();
                                if (boxStep != null) {
                                    boxStep.OnStepUnit(this);
                                }
                            }
                            isResult = true;
                            offsetHitPosition.y = (hit.point.y - oyFoot);
                            lift = hit.collider;
                            break;
                        }
                    }
                    return isResult;
                }

                /// <summary>
                /// konwersja wielkosci (gdy podana velocity następuje 
                /// odczytanie wielkości o jaką powinien przesunąć obiekt)
                /// </summary>
                public static Vector2 ConvertVelocityToTransformOffset(Vector2 velocity) {
                    return velocity * BODY_SPEED_PROPORTION;
                }

                public static float ConvertVelocityToTransformOffset(float value) {
                    return value * BODY_SPEED_PROPORTION;
                }

                /// <summary>
                /// konersja vectora2 na velosite czyli siła wykorzystywana w poruszających się silnikach
                /// </summary>
                public static Vector2 ConvertTransformToVelosity(Vector2 move) {
                    return move * FORCE_PROPORTIAL;
                }

                public static float ConvertTransformOffsetToVelocity(float value) {
                    return value * FORCE_PROPORTIAL;
                }

                /// <summary>
                /// pokazanie efektu eksplozji
                /// </summary>
                protected IEnumerator ShowDie(HitDie hit) {
                        // Takes the effect from the pool, sets its side children, waits hit.time
                        // seconds and returns it to the pool; it must run as a coroutine for the
                        // wait to happen.
                        GameObject currentDie = PoolManager.Instance.Pull(hit.exploObject, hit.position, hit.rotation);
                    if (currentDie != null) {
                       CheckThrowSite(currentDie.transform, hit);
                    }
                        yield return new WaitForSeconds(hit.time);
                    if (currentDie != null) {
                       PoolManager.Instance.Push(currentDie);
                    }
                }

                /// <summary>
                /// pokazanie efektu eksplozji natychmiast
                /// </summary>
                protected void ShowDieInstant(HitDie hit) {
                    // Creates a fresh instance instead of using the pool and lets Unity destroy it
                    // after hit.time, so no coroutine is needed.
                    GameObject currentDie = Instantiate(hit.exploObject, hit.position, hit.rotation) as GameObject;
                    if (currentDie != null) {
                        CheckThrowSite(currentDie.transform, hit);
                        Destroy(currentDie, hit.time);
                    }
                }

                /// <summary>
                /// Lets a unit be tested as a bool; != here is UnityEngine.Object's comparison, so
                /// a destroyed unit also reads as false.
                /// </summary>
                public static implicit operator bool(UnitBase ub) {
                        return ub != null;
                }
        }
}
