/*
 * Base enemy with energy, hit effects and a hit flash. OnHit subtracts the hit's Power from
 * currentEnergy, spawns the hit prefab through PoolManager, and starts HitBlink. HitBlink either
 * flashes the collected flash materials for hitTime or, once energy is gone, calls DestroyMe.
 * OnInstancKill and HitDestroy zero the energy first, so they end in DestroyMe even for
 * indestructible enemies. Flash materials are gathered once in Start from this object and its
 * children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quantized.Game.Hit;
using Quantized.Game.Unit;

namespace Quantized.Game.Units.Enemys
{
    public class Enemy : UnitBase
    {
        [Tooltip("when we get hit a bullet then we place prefab hit")]
        public GameObject hit;
        public bool indestructible = false;
        [Tooltip("true - nie używamy fix flash")]
        public bool isDontUseFlash = false;
        [Tooltip("is the time of appearance of the object hit")]
        public float hitShowTime = 2.0f;
        /// <summary>
        /// Empty until Start fills it, so the flash does nothing before then.
        /// </summary>
        protected Material[] hitMaterials = new Material[] { };
        protected int currentEnergy = 0;
        public int energy = 10;

        public float hitTime = 1.0f;

        public static readonly float SHADER_SELFILUM_ON = 1.0f;
        public static readonly float SHADER_FLASHAMOUNT_ON = 0.33f;
        public static readonly Color SHADER_COLOR_ON = new Color(1.0f, 0.98f, 0.73f, 1.0f);
        public static readonly float SHADER_SELFILUM_OFF = 0.0f;
        public static readonly float SHADER_FLASHAMOUNT_OFF = 0.0f;
        public static readonly Color SHADER_COLOR_OFF = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        public static readonly string FX_BOX = "fx_box";

        /// <summary>
        /// Energy of zero or below counts as dead; for example, energy 10 hit with Power 4 goes 6,
        /// 2, -2, and the third hit destroys the enemy.
        /// </summary>
        public bool IsEnergy
        {
            get
            {
                return currentEnergy > 0;
            }
        }
        /// <summary>
        /// Write-only switch for the flash; it changes nothing when isDontUseFlash is set or no
        /// flash material was found.
        /// </summary>
        private bool HitMaterial
        {
            set 
            {
                if (!isDontUseFlash && hitMaterials.Length > 0)
                {
                    for (int i = 0; i < hitMaterials.Length; i++)
                    {
                        hitMaterials[i].SetFloat("_SelfIllum", value ? SHADER_SELFILUM_ON : SHADER_SELFILUM_OFF);
                        hitMaterials[i].SetFloat("_FlashAmount", value ? SHADER_FLASHAMOUNT_ON : SHADER_FLASHAMOUNT_OFF);
                        hitMaterials[i].SetColor("_Color", value ? SHADER_COLOR_ON : SHADER_COLOR_OFF);
                    }
                }
            }
        }

        public virtual void OnEnable()
        {
            // Restores full energy each time the object is enabled.
            currentEnergy = energy;
        }

        public override void OnHit(HitMessage hitMsg)
        {
            // A null message is allowed: it skips the damage and the hit particle but still runs
            // HitBlink.
            if (!indestructible && hitMsg != null)
            {
                currentEnergy -= hitMsg.Power;
            }

            if (hitMsg != null && hit != null)
            {
                PoolManager.Instance.StartCoroutine(ShowHitParticle(hitMsg));
            }

            // HitBlink runs as a coroutine on this object. When energy is gone it calls DestroyMe
            // before its first yield, so destruction happens inside this call.
            StartCoroutine(HitBlink());
        }

        public override void OnResurrection()
        {
            currentEnergy = energy;
            base.OnResurrection();
        }

        public override void OnInstancKill(HitMessage hitMsg)
        {
            currentEnergy = 0;
            OnHit(hitMsg);
        }

        public override void Start()
        {
            base.Start();
            TakeHitMaterials();
        }

        /// <summary>
        /// Gathers flash-shader materials from this object and its descendants into hitMaterials,
        /// and leaves the array empty when none are found.
        /// </summary>
        private void TakeHitMaterials()
        {
            LinkedList<Material> allMaterials = new LinkedList<Material>();
            TakeMaterial(this.transform, allMaterials);
            FindMaterial(this.transform, allMaterials);

            if (allMaterials.Count > 0)
            {
                hitMaterials = new Material[allMaterials.Count];
                int i = 0;
                foreach(Material m in allMaterials)
                    hitMaterials[i++] = m;

                allMaterials.Clear();
            }
        }

        private void FindMaterial(Transform currentTransform, LinkedList<Material> allMaterials)
        {

            foreach (Transform child in currentTransform)
            {
                // Skipping here also skips that child's whole subtree, because the recursion below
                // is never reached for it.
                if (child.name == FX_BOX)
                    continue;

                TakeMaterial(child, allMaterials);

                if (child.childCount > 0)
                {
                    FindMaterial(child, allMaterials);
                }
            }
        }

        private void TakeMaterial(Transform t, LinkedList<Material> allMaterials)
        {
            Material material = null;
            Renderer rend = t.GetComponent<Renderer>();

            if (rend != null && rend.material != null)
            {
                // Renderer.material gives this renderer its own material instance, so the flash
                // changes only this enemy.
                material = rend.material;
                if (material.shader.name == "Sprites/Diffuse Flash")
                {
                    allMaterials.AddLast(material);
                }
            }

        }

        protected void HitDestroy()
        {
            currentEnergy = 0;
            // With a null message, no damage or particle is applied, and the zeroed energy makes
            // HitBlink destroy the object.
            OnHit(null);
        }

        protected virtual IEnumerator HitBlink()
        {
            if (IsEnergy)
            {
                HitMaterial = true;
                yield return new WaitForSeconds(hitTime);
            }
            else
                DestroyMe();

            // Also runs right after DestroyMe on the destroy path, so the flash is reset either
            // way.
            HitMaterial = false;
        }

        protected virtual IEnumerator ShowHitParticle(HitMessage msg)
        {
            if (!hit)
                yield break;

            // A hit moving left or straight vertically (Speed.x <= 0) uses the left-facing
            // rotation.
            GameObject currentHit = PoolManager.Instance.Pull(hit, msg.Point, msg.Speed.x <= 0.0f ? HIT_DIRECTION_OYLEFT : HIT_DIRECTION_OYRIGHT);
            yield return new WaitForSeconds(hitShowTime);
            PoolManager.Instance.Push(currentHit);
        }
    }
}
