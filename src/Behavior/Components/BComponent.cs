using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Quantized.Game.Behavior.Components.Decorators;
using Quantized.Game.Behavior.Components.Specials;

namespace Quantized.Game.Behavior.Components
{
	/// <summary>
	/// One node of the behaviour tree.
	/// </summary>
	public abstract class BComponent
	{
		/// <summary>
		/// The node kinds by their XML element name.
		/// </summary>
		private static readonly Dictionary<string, Func<XmlNode, BComponent, Behaviors, BComponent>> builds =
			new Dictionary<string, Func<XmlNode, BComponent, Behaviors, BComponent>>
		{
			{ UntilFalse.NAME, UntilFalse.Build },
			{ CallAction.NAME, CallAction.Build },
		};

		public abstract string name { get; }
		public BComponent[] behaviors;
		public BComponent parent;
		public Behaviors behaviorManager;

		public abstract Window.UnitWindow window { get; }

		/// <summary>
		/// The element names GetComponent knows.
		/// </summary>
		public static string[] kindsNames
		{
			get { return builds.Keys.ToArray(); }
		}

		/// <summary>
		/// Builds the node for the first element child of node; null when it has none.
		/// </summary>
		public static BComponent GetComponent( BComponent parent, Behaviors behaviorManager, XmlNode node )
		{
			foreach( XmlNode child in node.ChildNodes )
			{
				if( child is XmlElement )
				{
					return builds[child.Name]( child, parent, behaviorManager );
				}
			}
			return null;
		}

		public BComponent[] CopyChildren()
		{
			if( behaviors == null )
			{
				return null;
			}
			return Array.ConvertAll( behaviors, b => b == null ? null : b.Copy() );
		}

		public abstract ReturnResult BehaveResult( ReturnResult lastResult );

		/// <summary>
		/// A leaf takes no children.
		/// </summary>
		public virtual void AddChild( BComponent child, int index ) { }

		public virtual void AddChildren( int index ) { }

		/// <summary>
		/// For nodes with a single child.
		/// </summary>
		public void AddOneChild( BComponent child )
		{
			AddOneChildren();
			behaviors[0] = child;
			child.parent = this;
		}

		public void AddOneChildren()
		{
			if( behaviors == null || behaviors.Length == 0 )
			{
				behaviors = new BComponent[1];
			}
		}

		public abstract BComponent Copy();
	}
}
