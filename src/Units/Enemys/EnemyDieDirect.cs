/*
 * Enemy that, on death, spawns a death prefab chosen by the type of the last hit and oriented
 * either by the hit or by the enemy's own direction. OnHit stores the message before calling the
 * base, because the base can call DestroyMe and ShowHitParticle, which both read the stored
 * message.
 */
using UnityEngine;
using System.Collections;
using Quantized.Game.Hit;

namespace Quantized.Game.Units.Enemys
{
    public class EnemyDieDirect : Enemy
    {
        [Tooltip("when we die place the this prefab")]
        public GameObject diePrefabNormal;
        [Tooltip("when we die place the this prefab")]
        public GameObject diePrefabExplo;
        [Tooltip("is the time of appearance of the object die")]
        public float timeDie = 4.0f;
        public GameObject diePrefabFire;
        public GameObject diePrefabTouch;
        public GameObject diePrefabCrush;
        [Tooltip("if it is true then prefab die normal/explo have give direction")]
        public bool DieDirection = true;
        [Tooltip("change direction of the axis for DieDirection")]
        public bool changeZtoY = false;

        protected HitMessage hitMsg = null;
        protected static readonly Vector3 SCALE_LEFT = new Vector3(-1.0f, 1.0f, 1.0f);
        protected static readonly Vector3 SCALE_RIGHT = new Vector3(1.0f, 1.0f, 1.0f);

        /// <summary>
        /// With changeZtoY off, the rotation turns the object's current up axis onto the hit
        /// direction; for example, for an upright object hit with Speed (1,0) it is -90 degrees
        /// about z. With it on, only the sign of Speed.x picks between the two fixed rotations,
        /// with zero counting as left.
        /// </summary>
        protected virtual Quaternion HitDirection
        {
            get
            {
                if (!changeZtoY)
                {
                    Vector3 normalUp = transform.rotation * Vector3.up;
                    return Quaternion.FromToRotation(normalUp, hitMsg.Speed.normalized);
                }
                else
                    return hitMsg.Speed.x <= 0.0f ? HIT_DIRECTION_OYLEFT : HIT_DIRECTION_OYRIGHT;
            }
        }

        /// <summary>
        /// Same as HitDirection, but follows the unit's Direction instead of the hit.
        /// </summary>
        protected virtual Quaternion EnemyDirection
        {
            get
            {
                if (!changeZtoY)
                {
                    Vector3 normalUp = transform.rotation * Vector3.up;
                    return Quaternion.FromToRotation(normalUp, Direction);
                }
                else
                    return Direction.x <= 0.0f ? HIT_DIRECTION_OYLEFT : HIT_DIRECTION_OYRIGHT;
            }
        }

        public override void OnHit(HitMessage hitMsg)
        {
            // Stored first because base.OnHit may call DestroyMe synchronously through HitBlink
            // and starts ShowHitParticle, and both read this field.
            this.hitMsg = hitMsg;
            base.OnHit(hitMsg);
        }

        /// <summary>
        /// Normal hits always use an unrotated prefab, and Crush hits always face the enemy's
        /// Direction. Fire, Deathtouch and any other type (through the explosion prefab) are
        /// rotated by the hit when DieDirection is set. If the prefab for a type is missing,
        /// nothing is spawned and no other prefab is used instead.
        /// </summary>
        public override void DestroyMe()
        {

            if (hitMsg.Hit == HitType.Normal)
            {
                if (diePrefabNormal != null)
                    PoolManager.Instance.StartCoroutine(ShowDie(new HitDie(diePrefabNormal, transform.position, Quaternion.identity, timeDie, hitMsg)));
            }
            else if (hitMsg.Hit == HitType.Fire)
            {
                if (diePrefabFire != null)
                    PoolManager.Instance.StartCoroutine(ShowDie(new HitDie(diePrefabFire, transform.position, DieDirection ? HitDirection : Quaternion.identity, timeDie, hitMsg)));

            }
            else if (hitMsg.Hit == HitType.Deathtouch)
            {
                if (diePrefabTouch != null)
                    PoolManager.Instance.StartCoroutine(ShowDie(new HitDie(diePrefabTouch, transform.position, DieDirection ? HitDirection : Quaternion.identity, timeDie, hitMsg)));

            }
            else if (hitMsg.Hit == HitType.Crush)
            {
                if (diePrefabCrush != null)
                    PoolManager.Instance.StartCoroutine(ShowDie(new HitDie(diePrefabCrush, transform.position, EnemyDirection, timeDie, hitMsg)));

            }
            else
            {
                if (diePrefabExplo != null)
                    PoolManager.Instance.StartCoroutine(ShowDie(new HitDie(diePrefabExplo, transform.position, DieDirection ? HitDirection : Quaternion.identity, timeDie, hitMsg)));
            }

            // The base destruction runs after the death prefab is queued, whether or not one was
            // spawned.
            base.DestroyMe();
        }

        protected override IEnumerator ShowHitParticle(HitMessage msg)
        {
            if (hit == null)
                yield break;

            // The rotation comes from the stored hitMsg through HitDirection, while the position
            // comes from msg.
            GameObject currentHit = PoolManager.Instance.Pull(hit, msg.Point, DieDirection ? HitDirection : Quaternion.identity);
            yield return new WaitForSeconds(hitShowTime);
            PoolManager.Instance.Push(currentHit);
        }
    }
}
