using System.Xml;
using UnityEngine;
using Quantized.Game.Behavior.Components;


namespace Quantized.Game.Behavior {
	/// <summary>
	/// The behaviour tree of one GameObject, built from its XML.
	/// </summary>
	public class Behaviors {
		public readonly GameObject gameObject;
		public readonly ComponentsManager componentsManager;
		public readonly BComponent root;
		// The node that runs at the next Update and the answer it gets; null starts at the root.
		private BComponent current;
		private ReturnResult lastResult;

		public Behaviors(TextAsset xml, GameObject go) {
			gameObject = go;
			componentsManager = new ComponentsManager(go);
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml.text);
			root = BComponent.GetComponent(null, this, doc.DocumentElement);
		}

		/// <summary>
		/// Runs nodes until an action answers or the root gives its result.
		/// </summary>
		public void Update() {
			if (current == null) {
				current = root;
				lastResult = new ReturnResult(null, null);
			}
			while (current != null) {
				ReturnResult r = current.BehaveResult(lastResult);
				if (r.componentNext != null) {
					current = r.componentNext;
					lastResult = new ReturnResult(null, null);
				} else {
					current = current.parent;
					lastResult = r;
					if (r.isAction)
						return;
				}
			}
		}

		public static implicit operator bool(Behaviors b) {
			return b != null;
		}
	}
}
