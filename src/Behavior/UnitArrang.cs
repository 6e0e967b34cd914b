using System;
using System.Linq;
using System.Xml;
using UnityEngine;
using Quantized.Game.Behavior.Components;
using Quantized.Game.Behavior.Window;


namespace Quantized.Game.Behavior {
	/// <summary>
	/// The behaviour-tree editor, drawn at run time with GUI: the node windows of behaviorAI's tree,
	/// each child to the right of its parent, and the open menu.
	/// </summary>
	public class UnitArrang : MonoBehaviour {
		public static UnitArrang arrang;
		public BehaviorAI behaviorAI;
		public readonly Menus window = new Menus();

		public void Awake() {
			arrang = this;
		}

		public void Start() {
			// The editor works on its own copy of the tree.
			window.tree = behaviorAI.makeNewBehaviors;
		}

		public void OnGUI() {
			int row = 0;
			DrawNode(window.tree.root, 0, ref row);
			window.Draw();
		}

		private void DrawNode(BComponent node, int depth, ref int row) {
			node.window.rect = new Rect(depth * 110, row++ * 110, 100, 100);
			window.opener = node.window;
			node.window.Draw();
			if (node.behaviors != null) {
				foreach (BComponent child in node.behaviors) {
					if (child != null)
						DrawNode(child, depth + 1, ref row);
				}
			}
		}

		/// <summary>
		/// The menus of the node windows: a column of buttons beside the window that opened it, and "x"
		/// that closes it without a pick.
		/// </summary>
		public class Menus {
			internal Behaviors tree;
			// The window being drawn, and the one whose menu is open.
			internal UnitWindow opener;
			private WinComposit owner;
			private Action<BComponent> callback;
			private string[] choices;
			private Action<int> onPick;

			/// <summary>
			/// The node kinds the tree can build.
			/// </summary>
			public void MenuMoreComponent(Action<BComponent> cb) {
				string[] kinds = BComponent.kindsNames;
				Open(cb, kinds, i => Close(Build(kinds[i], null, null)));
			}

			/// <summary>
			/// The components, then the picked one's actions; the pick is a leaf running that action.
			/// </summary>
			public void MenuComponentAdd(Action<BComponent> cb) {
				string[] names = tree.componentsManager.componentsNames;
				Open(cb, names, i => {
					string[] actions = tree.componentsManager.GetActionsFromComponent(names[i]).actionsNames;
					choices = actions;
					onPick = j => Close(Build(Components.Specials.CallAction.NAME, names[i], actions[j]));
				});
			}

			/// <summary>
			/// The node's children; the picked one is removed and no pick is handed back.
			/// </summary>
			public void MenuComponentDelete(Action<BComponent> cb) {
				BComponent node = opener.unit;
				BComponent[] children = node.behaviors.Where(b => b != null).ToArray();
				Open(cb, children.Select(b => b.name).ToArray(), i => {
					node.behaviors = node.behaviors.Where(b => b != children[i]).ToArray();
					Close(null);
				});
			}

			private void Open(Action<BComponent> cb, string[] choices, Action<int> onPick) {
				if (owner != null)
					Close(null);
				owner = (WinComposit)opener;
				owner.isAddedUsed = true;
				callback = cb;
				this.choices = choices;
				this.onPick = onPick;
			}

			private void Close(BComponent pick) {
				owner = null;
				callback(pick);
			}

			private BComponent Build(string kind, string component, string action) {
				XmlDocument doc = new XmlDocument();
				XmlElement node = doc.CreateElement("node");
				XmlElement element = doc.CreateElement(kind);
				if (component != null) {
					element.SetAttribute("component", component);
					element.SetAttribute("action", action);
				}
				node.AppendChild(element);
				return BComponent.GetComponent(null, tree, node);
			}

			internal void Draw() {
				if (owner == null)
					return;
				Rect r = owner.rect;
				for (int i = 0; i < choices.Length; i++) {
					if (GUI.Button(new Rect(r.x + r.width + 5, r.y + i * 25, 150, 20), choices[i])) {
						onPick(i);
						return;
					}
				}
				if (GUI.Button(new Rect(r.x + r.width + 5, r.y + choices.Length * 25, 150, 20), "x"))
					Close(null);
			}
		}
	}
}
