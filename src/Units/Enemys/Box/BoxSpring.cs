/*
 * Spring box that launches units with springSpeed after a delay, and plays its animation, sound
 * and a pooled effect when the launch becomes available. Each read of useSpring creates a
 * SpringUse whose timer runs as a coroutine on this box. Once jumpTime passes, the speed is stored
 * and the animation callback fires; the caller then collects the speed by reading springSpeed.
 */
using UnityEngine;
using System.Collections;

namespace Quantized.Game.Units.Enemys.Box
{
    public class BoxSpring : Box
    {
        /// <summary>
        /// A single launch ticket: its speed stays zero until the timer ends, and it can be taken
        /// only once.
        /// </summary>
        public class SpringUse
        {
            public System.Action evtAnim = null;
            private bool _isUsed = false;
            private Vector2 speed = Vector2.zero;

            /// <summary>
            /// The object initializer in useSpring sets evtAnim after this constructor returns. The
            /// coroutine is already waiting on WaitForSeconds before it checks evtAnim, so the
            /// handler is in place in time, even with a zero delay.
            /// </summary>
            public SpringUse(Vector2 speed, float time, BoxSpring spring)
            {
                this.speed = Vector2.zero;
                _isUsed = false;
                this.spring = spring;
                spring.StartCoroutine(WaitForUse(time, speed));
            }

            public bool isUsed
            {
                get
                {
                    return _isUsed;
                }
            }

            /// <summary>
            /// Read-once: returns the stored speed and clears it, so a second read gives zero.
            /// isUsed turns true only when a nonzero speed was handed out.
            /// </summary>
            public Vector2 springSpeed
            {
                get
                {
                    if (speed.magnitude > 0.0f)
                        _isUsed = true;
                    Vector2 s = speed;
                    speed = Vector2.zero;
                    return s;
                }
            }

            public BoxSpring spring
            {
                get;
                private set;
            }

            private IEnumerator WaitForUse(float time, Vector2 speed)
            {
                yield return new WaitForSeconds(time);
                this.speed = speed;

                if (evtAnim != null)
                    evtAnim();
            }
        }

        [Tooltip("moc i kierunek wybicia")]
        public Vector2 springSpeed = Vector2.up;
        [Tooltip("czas po ktorym wybija guya")]
        public float jumpTime = 0.0f;
        [Tooltip("objekt po wybiciu ktory ma pokazac")]
        public GameObject showUnit;
        [Tooltip("czas oczekiwania na odegranie animacji")]
        public float waitForAnim = 0.2f;
        public float showUnitTime = 2.0f;
        /// <summary>
        /// Each read starts a new timer, so callers need to keep the returned object rather than
        /// read this property repeatedly.
        /// </summary>
        public SpringUse useSpring
        {
            get
            {
                return new SpringUse(springSpeed, jumpTime, this)
                {
                    evtAnim = delegate()
                    {
                        // isAnimation blocks a new playback while one is still inside its
                        // waitForAnim window, so several launches in quick succession play the
                        // animation once.
                        if (!isAnimation)
                            StartCoroutine(EvtAnim());
                    }
                };                
            }
        }
        public bool isAnimation
        {
            get;
            protected set;
        }
        private Animation anim;
        private Sound.SoundVolume soundVoluem;

        public override void OnDrawGizmos()
        {
            base.OnDrawGizmos();
            Gizmos.color = Color.red;
            Gizmos.DrawRay(transform.position, springSpeed);
        }

        public override void Start()
        {
            base.Start();
            isAnimation = false;
            anim = GetComponent<Animation>();
            soundVoluem = GetComponent<Sound.SoundVolume>();
        }

        /// <summary>
        /// Shows the showUnit effect at the box for showUnitTime seconds, then returns it to the
        /// pool.
        /// </summary>
        private IEnumerator ShowUnit()
        {
            if (showUnit == null)
                yield break;

            GameObject unit = PoolManager.Instance.Pull(showUnit, tme.position, Quaternion.identity);
            yield return new WaitForSeconds(showUnitTime);
            if (unit != null)
            {
                PoolManager.Instance.Push(unit);
            }
        }

        /// <summary>
        /// isAnimation is cleared after waitForAnim, not when the animation clip ends.
        /// </summary>
        protected IEnumerator EvtAnim()
        {
            isAnimation = true;
            anim.Play();
            soundVoluem.PlaySound();
            StartCoroutine(ShowUnit());
            yield return new WaitForSeconds(waitForAnim);
            isAnimation = false;
        }

    }
}
