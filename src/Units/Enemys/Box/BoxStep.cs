/*
 * A box that reacts to being stepped on. Step reports from OnStepUnit or OnStepBox set a flag, and
 * a check every TIME_CHECK seconds spawns the configured InOutUnit objects. When
 * destroyTimeWhenStep is above zero, the same check also starts a countdown to HitDestroy. The
 * flag is cleared after every check, while unitsShowCount and isUnitInside stop a new trigger from
 * starting while spawned objects are still shown. While in its no-gravity state, the box kills any
 * non-player unit it finds below it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Quantized.Game.Hit;
using Quantized.Game.Unit;
using UnityEngine;

namespace Quantized.Game.Units.Enemys.Box
{
    public class BoxStep : BoxCrush
    {
        [Serializable]
        public class InOutUnit
        {
            public GameObject unit;

            [Tooltip("  pozycja względem obiektu")]
            public Vector2 unitPosition;

            [Tooltip("  po jakim czasie po stanieciu na objekt ma pojawic sie prefab")]
            public float timeToShow;

            [Tooltip("  kiedy zero to trwa w nieskonczoność")]
            public float timeStay;
        }

        [Tooltip("  BOXSTEP - sprawdzamy Enemys czy weszly na boxa ")]
        public bool additionallEnemyUnits;

        [Tooltip("  BOXSTEP - sprawdzamy czy Box-Units spadly na boxa ")]
        public bool additionallEnemyBox;

        [Tooltip("  BOXSTEP - jesli 0 glowny objekt nie jest niszczony ")]
        [Range(0.0f, 60.0f)]
        public float destroyTimeWhenStep;

        [Tooltip("  BOXSTEP - co ma sie pojawiac po stanieciu na objekt ")]
        public InOutUnit[] units;

        protected float timeCheck;
        protected bool isUnitStep;
        protected bool isUnitInside;
        protected int unitsShowCount;
        protected bool isDestroyTickTime;
        protected static readonly float TIME_CHECK = 0.25f;

        /// <summary>
        /// Enemies count only when additionallEnemyUnits is set; any other unit always counts.
        /// </summary>
        public void OnStepUnit(UnitBase ub)
        {
            var enemy = ub as Enemy;
            if (enemy != null && !additionallEnemyUnits)
            {
                return;
            }

            isUnitStep = true;
        }

        public override void OnStepBox(Box box)
        {
            if (!additionallEnemyBox)
            {
                return;
            }

            isUnitStep = true;
        }

        public void LateUpdate()
        {
            // Throttles the check to once per TIME_CHECK, 0.25 seconds.
            if (Time.time > timeCheck)
            {
                timeCheck = Time.time + TIME_CHECK;
                CheckUnitInside();
            }
        }

        protected void CheckUnitInside()
        {
            // Triggers only when nothing from an earlier trigger is still shown and no destroy
            // countdown is running; once the countdown starts, this test never passes again.
            if (!isUnitInside && isUnitStep && !isDestroyTickTime && unitsShowCount < 1)
            {
                ActiveUnitsList();

                if (destroyTimeWhenStep > 0)
                    StartCoroutine(TimeToDestroyMe());
            }

            // Cleared on every check, so a step counts only if it was reported within the last
            // check interval.
            isUnitStep = false;
        }

        protected void ActiveUnitsList()
        {
            foreach (InOutUnit us in units)
            {
                if (us.unit == null)
                    continue;

                StartCoroutine(UnitShowTime(us));
            }
        }

        /// <summary>
        /// isDestroyTickTime is set before waiting, so later checks cannot start a second
        /// countdown.
        /// </summary>
        protected IEnumerator TimeToDestroyMe()
        {
            isDestroyTickTime = true;
            yield return new WaitForSeconds(destroyTimeWhenStep);
            HitDestroy();
        }

        protected IEnumerator UnitShowTime(InOutUnit ioUnit)
        {
            // Counted before the first wait, so the count already covers this object by the time
            // CheckUnitInside finishes.
            unitsShowCount++;
            isUnitInside = true;
            yield return new WaitForSeconds(Mathf.Abs(ioUnit.timeToShow));
            var result = PoolManager.Instance.Pull(ioUnit.unit, (Vector2) tme.position + ioUnit.unitPosition,
                tme.localRotation);

            // A timeStay of zero or less leaves the object in place and never decrements
            // unitsShowCount, so the box never triggers again.
            if (ioUnit.timeStay <= 0)
                yield break;

            yield return new WaitForSeconds(ioUnit.timeStay);
            PoolManager.Instance.Push(result);
            // isUnitInside stays true until the last shown object is returned; for example, with
            // two objects the count goes 2, 1, 0, and only the last return reopens the trigger.
            isUnitInside = (--unitsShowCount) > 0;
        }

        protected override IEnumerator<bool> StFall()
        {
            return MethodFall();
        }

        /// <summary>
        /// Each step passes the movement since the previous step to CheckGround. A found object
        /// that is not on a ground layer and has a UnitBase is killed with an Explosion hit, unless
        /// it is on the player layer.
        /// </summary>
        protected override IEnumerator<bool> StNoGravity()
        {
            var lastPosition = tme.position;
            while (true)
            {
                GameObject below = CheckGround(tme.position - lastPosition, true);
                if (below != null
                    && below.layer != LayersManager.LAYER_INDEX_GROUND
                    && below.layer != LayersManager.LAYER_INDEX_GROUND_NO_EDGE)
                {
                    UnitBase ub = below.GetComponent<UnitBase>();
                    if (ub != null && below.layer != LayersManager.LAYER_INDEX_PLAYER)
                    {
                        ub.OnInstancKill(new HitMessage().SetHit(HitType.Explosion).SetSpeed(ub.Direction));
                    }
                }

                lastPosition = tme.position;
                yield return true;
            }
        }
    }
}
