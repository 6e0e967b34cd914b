using UnityEngine;
using System.Xml.Serialization;

namespace Quantized.Game.Camera
{
	/// <summary>
	/// Tło przesuwane za kamerą (paralaksa): o ratio tego, o ile przesunęła się kamera.
	/// </summary>
	public class BgMove : MonoBehaviour
	{
		public class Datas
		{
			[XmlAttribute]
			public string name;
			[XmlElement]
			public Vector2 position;
		}

		public float ratio = 0.5f;
		private Transform cameraTransform;
		private Vector2 lastCameraPosition;

		/// <summary>
		/// The background's name and position; setting it puts the background back there.
		/// </summary>
		public Datas datas {
			get {
				return new Datas { name = name, position = transform.position };
			}
			set {
				transform.position = new Vector3 (value.position.x, value.position.y, transform.position.z);
			}
		}

		/// <summary>
		/// The camera position the background follows from, so a teleported camera does not drag it along.
		/// </summary>
		public Vector2 TargetCameraPosition {
			set {
				lastCameraPosition = value;
			}
		}

		public void Start ()
		{
			GameObject mainCamera = GameObject.FindWithTag ("MainCamera");
			if (mainCamera) {
				cameraTransform = mainCamera.transform;
				lastCameraPosition = cameraTransform.position;
			}
		}

		public void LateUpdate ()
		{
			if (cameraTransform == null) {
				return;
			}
			Vector2 current = cameraTransform.position;
			transform.position += (Vector3)((current - lastCameraPosition) * ratio);
			lastCameraPosition = current;
		}
	}
}
