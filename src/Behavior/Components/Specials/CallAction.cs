using System;
using System.Reflection;
using System.Xml;
using UnityEngine;
using Quantized.Game.Behavior.Window;

namespace Quantized.Game.Behavior.Components.Specials
{
	/// <summary>
	/// A leaf that runs an action of one of the GameObject's components:
	/// &lt;action component="Name" action="Method"/&gt;.
	/// </summary>
	public class CallAction : BComponent
	{
		public static readonly string NAME = "action";
		public override string name { get { return NAME; } }

		private string componentName;
		private string actionName;

		public CallAction( BComponent parent, Behaviors behaviorManager, XmlNode xmlDoc )
		{
			// A missing attribute reads as "", which no component or action has.
			componentName = ( (XmlElement)xmlDoc ).GetAttribute( "component" );
			actionName = ( (XmlElement)xmlDoc ).GetAttribute( "action" );
			this.parent = parent;
			this.behaviorManager = behaviorManager;
		}

		public CallAction( CallAction unit )
		{
			componentName = unit.componentName;
			actionName = unit.actionName;
			this.behaviorManager = unit.behaviorManager;
		}

		public static BComponent Build( XmlNode xmlDoc, BComponent parent, Behaviors behaviorManager )
		{
			return new CallAction( parent, behaviorManager, xmlDoc );
		}

		private UnitWindow _window = null;
		public override UnitWindow window
		{
			get{
				if( _window == null )
				{
					_window = new UnitWindow( this );
				}
				return _window;
			}
		}

		/// <summary>
		/// The action's answer; false when the component or the action is unknown.
		/// </summary>
		public override ReturnResult BehaveResult( ReturnResult lastResult )
		{
			GroupComponentMethods group = behaviorManager.componentsManager.GetActionsFromComponent( componentName );
			MethodInfo action = group == null ? null : group.GetAction( actionName );
			if( action == null )
			{
				return new ReturnResult( null, false, true );
			}
			MonoBehaviour component = Array.Find( behaviorManager.gameObject.GetComponents<MonoBehaviour>(), c => c.GetType() == group.type );
			return new ReturnResult( null, (bool)action.Invoke( component, null ), true );
		}

		public override string ToString()
		{
			return string.Format( "[CallAction: {0}.{1}]", componentName, actionName );
		}

		public override BComponent Copy()
		{
			return new CallAction( this );
		}
	}
}
