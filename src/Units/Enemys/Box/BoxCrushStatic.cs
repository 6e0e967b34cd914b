/*
 * Kills units that get squeezed between this box and its configured crash zones. Each FixedUpdate,
 * the catchUnit query collects every UnitBase overlapping the box's colliArea. Any unit that also
 * sits inside an enabled CrashZone is killed at once, and units touching through a trigger get the
 * box's per-step displacement as additionalVelocity. backupPosition carries the position from one
 * FixedUpdate to the next; LateUpdate measures currentSpeed against it and, when
 * useSpeedDirToCursh is set, enables only the zones lying in the direction of motion. Zone areas
 * can be copied from each zone unit's BoxCollider2D, both in OnEnable and while gizmos are drawn.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Quantized.Game.Unit;
using Quantized.Game.Hit;

namespace Quantized.Game.Units.Enemys.Box
{
    public class BoxCrushStatic : Enemy
    {
        [System.Serializable]
        public struct AreaCollision
        {
            public Vector2 offset;
            public Vector2 size;
        }

        /// <summary>
        /// A second body the box can crush units against. Its area is centered on unit plus
        /// colliArea.offset, isActive gates it when direction checks are used, and timeHit
        /// throttles the effects listed in targetsHit.
        /// </summary>
        [System.Serializable]
        public class CrashZone
        {
            public static readonly float TIME = 1.0f;
            public Transform unit = null;
            public bool usedBox2DCollider = true;
            /// <summary>
            /// Added to both the width and height of the copied BoxCollider2D size; for example, a
            /// 1x2 collider with 0.25 gives a 1.25x2.25 area.
            /// </summary>
            public float offetBox2DCollider = 0.25f;
            public AreaCollision colliArea;
            public TargetHit[] targetsHit;

            public bool isActive
            {
                get;
                set;
            }

            /// <summary>
            /// Returns Vector2.zero when unit is unset, so callers check unit first, as
            /// IsUnitCrashZone does.
            /// </summary>
            public Vector2 position
            {
                get
                {
                    if (unit != null)
                        return (Vector2)unit.position + colliArea.offset;
                    return Vector2.zero;
                }
            }

            public float timeHit
            {
                get;
                set;
            }

            public CrashZone()
            {
                isActive = false;
                timeHit = 0.0f;
            }

            /// <summary>
            /// Projects a point from currentPosition along the direction of offsetPosition, at the
            /// distance of this zone's center, and marks the zone active when that point lands
            /// inside the zone rectangle. Example: box center (0,0), zone at (0,-3) sized 2x2,
            /// moving (0,-0.1) gives the point (0,-3), which is inside, so the zone is active;
            /// moving (0.1,0) gives (3,0), which is outside. With zero movement the normalized
            /// vector is zero, so only the box center itself is tested.
            /// </summary>
            public void SetActive(Vector2 offsetPosition, Vector2 currentPosition)
            {
                // Without a unit, isActive keeps its previous value.
                if (unit != null)
                {
                    Vector2 speed = offsetPosition.normalized * (position - currentPosition).magnitude;
                    Vector2 min = position - (colliArea.size * 0.5f);
                    Vector2 max = position + (colliArea.size * 0.5f);
                    isActive = Utils.IsPointInRectangle(min, max, speed + currentPosition);
                }
            }

            /// <summary>
            /// Spawns the targetsHit effects only after a gap of more than TIME seconds since the
            /// previous call. Each call inside the window just pushes timeHit further out, so
            /// contact reported on every physics step shows the effects once, at first contact.
            /// </summary>
            public void ShowAllHit()
            {
                if (timeHit > Time.time)
                {
                    timeHit = Time.time + TIME;
                    return;
                }

                timeHit = Time.time + TIME;

                foreach (TargetHit target in targetsHit)
                {
                    // The coroutines run on the PoolManager, so their wait and the return of each
                    // effect to the pool are carried by that object rather than by this box.
                    if (PoolManager.Instance != null)
                        PoolManager.Instance.StartCoroutine(ShowTargetHit(target));
                }

            }

            protected IEnumerator ShowTargetHit(TargetHit hit)
            {
                if (hit.unit == null)
                    yield break;

                // Placed at hit.position relative to the zone center as it is at spawn time.
                GameObject currentHit = PoolManager.Instance.Pull(hit.unit, position + hit.position, Quaternion.identity);
                yield return new WaitForSeconds(hit.showTime);
                if (currentHit != null)
                    PoolManager.Instance.Push(currentHit);
            }
        }

        [System.Serializable]
        public struct TargetHit
        {
            public GameObject unit;
            public Vector2 position;
            public float showTime;
        }

        /// <summary>
        /// Pairs a unit with the exact collider that overlapped, because FixedUpdate needs that
        /// collider's isTrigger flag.
        /// </summary>
        protected class CatchUnit
        {
            public UnitBase unit;
            public Collider2D collider;

            public CatchUnit(UnitBase ub, Collider2D coll)
            {
                unit = ub;
                collider = coll;
            }
        }

        [Tooltip("prefab for destroing box")]
        public GameObject destroyPrefab;
        [Tooltip("we show destroy prefab which seconds")]
        public float destroyPrefabTime = 0.0f;
        [Tooltip("is direction for destroing prefab - direciton of bullet hit")]
        public bool exploHitDirection = false;
        public bool isElevator = false;
        [Tooltip("kierunek prędkości używany jest przy zgniataniu")]
        public bool useSpeedDirToCursh = false;
        public AreaCollision colliArea;
        public CrashZone[] secondCrashTarget;
        /// <summary>
        /// Displacement of the body over the last physics step when isElevator is set, with upward
        /// motion cut to zero; zero otherwise.
        /// </summary>
        public Vector2 elevatorVelocity { get; private set; }
        protected HitMessage hitMsg = null;
        protected State.States state = default(State.States);
        /// <summary>
        /// Position recorded at the end of the previous FixedUpdate; both the carry velocity and
        /// currentSpeed are measured from it.
        /// </summary>
        protected Vector2 backupPosition = Vector2.zero;
        protected Vector2 currentSpeed = Vector2.zero;
        private LinkedList<CatchUnit> _catchUnit = new LinkedList<CatchUnit>();

        /// <summary>
        /// Each read reruns the overlap query and rebuilds the shared _catchUnit list, so a result
        /// is only valid until the next read. The read also fires ShowAllHit for any crash-zone
        /// unit touching the box area.
        /// </summary>
        protected LinkedList<CatchUnit> catchUnit
        {
            get
            {
                Vector2 center = (Vector2)tme.position + colliArea.offset;
                Vector2 offsetArea = colliArea.size * 0.5f;
                Vector2 min = center - offsetArea;
                Vector2 max = center + offsetArea;
                Collider2D[] all = Physics2D.OverlapAreaAll(min, max);
                UnitBase ub = null;
                CrashZone zone = null;
                _catchUnit.Clear();

                foreach (Collider2D c in all)
                {
                    if (IsTarget(c, out zone))
                        zone.ShowAllHit();
                    
                    ub = c.GetComponent<UnitBase>();
                    // Excludes the box itself, whose own collider lies inside its area; crash-zone
                    // units that carry a UnitBase are added like any other unit.
                    if (ub != null && ub != this)
                        _catchUnit.AddLast(new CatchUnit(ub, c));
                }

                return _catchUnit;
            }
        }

        public override void OnHit(HitMessage hitMsg)
        {
            this.hitMsg = hitMsg;
            base.OnHit(hitMsg);
        }

        /// <summary>
        /// The red square is the box's catch area, blue squares are the crash zones, and red lines
        /// link them. Drawing also overwrites each zone's colliArea from its BoxCollider2D, so the
        /// editor shows the same area that is used at runtime.
        /// </summary>
        public void OnDrawGizmos()
        {
            Vector2 center = (Vector2)transform.position + colliArea.offset;
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(center, colliArea.size);

            if (secondCrashTarget == null)
                return;

            Vector2 pos = Vector2.zero;
            BoxCollider2D b2dCollider = null;
            foreach (CrashZone c in secondCrashTarget)
            {
                if (c.unit == null)
                    continue;

                if (c.usedBox2DCollider)
                {
                    b2dCollider = c.unit.GetComponent<BoxCollider2D>();
                    if (b2dCollider != null)
                    {
                        c.colliArea.offset = b2dCollider.offset;
                        c.colliArea.size = new Vector2(b2dCollider.size.x + c.offetBox2DCollider, b2dCollider.size.y + c.offetBox2DCollider);
                    }
                }

                pos = (Vector2)c.unit.position + c.colliArea.offset;
                Gizmos.color = Color.blue;
                Gizmos.DrawWireCube(pos, c.colliArea.size);

                Gizmos.color = Color.red;
                Gizmos.DrawLine(center, pos);
            }
        }

        /// <summary>
        /// Seeds backupPosition so the first FixedUpdate measures movement from the current
        /// position rather than from a stale or zero value.
        /// </summary>
        public override void OnEnable()
        {
            base.OnEnable();

            backupPosition = tme.position;

            BoxCollider2D b2dCollider = null;
            foreach (CrashZone c in secondCrashTarget)
            {
                if (c.unit != null && c.usedBox2DCollider)
                {
                    b2dCollider = c.unit.GetComponent<BoxCollider2D>();
                    if (b2dCollider != null)
                    {
                        c.colliArea.offset = b2dCollider.offset;
                        c.colliArea.size = new Vector2(b2dCollider.size.x + c.offetBox2DCollider, b2dCollider.size.y + c.offetBox2DCollider);
                    }
                }
            }
        }

        /// <summary>
        /// Order matters: units are processed with the displacement since the previous step, and
        /// only then is backupPosition advanced at the end.
        /// </summary>
        public void FixedUpdate()
        {
            foreach (CatchUnit cu in catchUnit)
            {
                // A unit overlapping both the box area and an enabled crash zone is caught between
                // them; it is killed at once with a Crush hit and skips the carry below.
                if (IsUnitCrashZone(cu.unit))
                {
                    cu.unit.OnInstancKill(new HitMessage().SetHit(HitType.Crush).SetSpeed(cu.unit.Direction));
                    continue;
                }

                // Only units touching through a trigger collider get the box's displacement since
                // the previous step, converted by ConvertTransformToVelosity.
                if (cu.collider.isTrigger)
                    cu.unit.additionalVelocity = UnitBase.ConvertTransformToVelosity((Vector2)tme.position - backupPosition);
            }

            if (body != null)
            {
                if (isElevator)
                {
                    // Example: the body moving from (0,2) to (0.1,1.9) gives (0.1,-0.1); moving to
                    // (0.1,2.1) instead gives (0.1,0.1), which becomes (0.1,0).
                    elevatorVelocity = body.position - backupPosition;
                    if (elevatorVelocity.y > 0.0f)
                        elevatorVelocity = new Vector2(elevatorVelocity.x, 0.0f);
                }
                else
                    elevatorVelocity = Vector2.zero;

                backupPosition = body.position;
            } else
                backupPosition = tme.position;
        }

        /// <summary>
        /// Runs after FixedUpdate has stored backupPosition, so currentSpeed is the movement since
        /// the last physics step. The zones are then re-evaluated from the center of the box's
        /// catch area.
        /// </summary>
        public void LateUpdate()
        {
            currentSpeed = (Vector2)tme.position - backupPosition;
            if (useSpeedDirToCursh)
            {
                foreach (CrashZone cz in secondCrashTarget)
                    cz.SetActive(currentSpeed, (Vector2)tme.position + colliArea.offset);
            }

        }

        /// <summary>
        /// Returns true when ub is found inside the area of any zone that has a unit and, under
        /// useSpeedDirToCursh, is active. Elevator boxes and other BoxCrushStatic instances are
        /// never crushed; finding one ends the search with false even if a later zone would also
        /// contain it.
        /// </summary>
        protected bool IsUnitCrashZone(UnitBase ub)
        {
            foreach (CrashZone cz in secondCrashTarget)
            {
                if (cz.unit == null)
                    continue;
                if (useSpeedDirToCursh && !cz.isActive)
                    continue;

                Vector2 offsetArea = cz.colliArea.size * 0.5f;
                Vector2 min = cz.position - offsetArea;
                Vector2 max = cz.position + offsetArea;
                Collider2D[] all = Physics2D.OverlapAreaAll(min, max);
                UnitBase unit = null;

                foreach (Collider2D c in all)
                {
                    unit = c.GetComponent<UnitBase>();
                    if (unit == ub)
                    {
                        Box box = ub as Box;
                        if (box != null && box.isElevator)
                            return false;

                        BoxCrushStatic boxStatic = ub as BoxCrushStatic;
                        if (boxStatic != null)
                            return false;
                        
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Matches only when the collider sits on the zone unit's own transform; a collider on a
        /// child object of that unit does not count.
        /// </summary>
        protected bool IsTarget(Collider2D c, out CrashZone zone)
        {
            foreach (CrashZone cz in secondCrashTarget)
            {

                if (cz.unit != null && cz.unit == c.transform)
                {
                    zone = cz;
                    return true;
                }
            }

            zone = null;
            return false;
        }
    }
}
