/*
 * Sets up the Guy unit. Awake tags it "Player" and moves it to the player layer. Each FixedUpdate
 * sets IsGrounded from CheckGround with the two foot points and rayDistance, then sets velocity
 * from walkSpeed and the body's vertical speed. OnResulection places it at a given position,
 * restores the equipment from a DataGuyProperty and then calls OnResurrection. The data property
 * packs that same equipment, with name and id, into a new DataGuyProperty.
 */
using UnityEngine;
using Quantized.Game.Unit;
using Quantized.Game.SaveDatas.SavePoint.Xml;

namespace Quantized.Game.Units.Player
{
    /// <summary>
    /// gracz
    /// </summary>
    public class Guy : UnitBase
    {
        public static readonly string TAG = "Player";

        public int id = 0;
        // broń
        public string gunA;
        public string gunB;
        public string gunBig;
        // wyposażenie
        public bool isJet;
        public bool isHelmet;
        public bool isShoes;
        public int jetCount;
        public Vector2 jetBoxPos;
        public int grenadeCurrentThrow;

        [Tooltip("początki promieni stóp względem pozycji; spód postaci jest rayDistance niżej")]
        public Vector2 footLeftPosition = new Vector2(-0.25f, 0.3f);
        public Vector2 footRightPosition = new Vector2(0.25f, 0.3f);
        public float rayDistance = 0.3f;
        [Tooltip("prędkość chodzenia")]
        public float walkSpeed = 0.0f;

        public DataGuyProperty data
        {
            get
            {
                // A new value on each read; grenadeCurrentThrow is not part of it, which is why
                // OnResulection takes it as a separate argument.
                return new DataGuyProperty(gunA, gunB, gunBig, isJet, isHelmet, isShoes, jetCount, jetBoxPos, name, id);
            }
        }

        public override void Awake()
        {
            base.Awake();
            gameObject.tag = TAG;
            gameObject.layer = LayersManager.LAYER_INDEX_PLAYER;
        }

        public void FixedUpdate()
        {
            IsGrounded = CheckGround(tme.position, footLeftPosition, footRightPosition, rayDistance);
            float y = body.velocity.y;
            // ziemia trzyma stojącego
            if (IsGrounded && y < 0.0f)
                y = 0.0f;
            velocity = new Vector2(walkSpeed, y);
        }

        /// <summary>
        /// wskrzeszenie w punkcie kontrolnym z zapisanym wyposażeniem
        /// </summary>
        public void OnResulection(Vector2 position, DataGuyProperty data, int grenadeCurrentThrow)
        {
            transform.position = position;
            gunA = data.gunA;
            gunB = data.gunB;
            gunBig = data.gunBig;
            isJet = data.isJet;
            isHelmet = data.isHelmet;
            isShoes = data.isShoes;
            jetCount = data.jetCount;
            jetBoxPos = data.jetBoxPos;
            this.grenadeCurrentThrow = grenadeCurrentThrow;
            OnResurrection();
        }
    }
}
