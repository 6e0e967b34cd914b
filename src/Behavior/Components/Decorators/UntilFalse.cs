/*
 * Implements a decorator behavior component that holds a single child and keeps sending control
 * back to that child until the child reports false. It then ends with a true result. The component
 * is built from an XML node, either directly or through the static Build method. It can be copied
 * through its copy constructor, and it creates its editor window lazily on first access.
 */
using System.Xml;
using Quantized.Game.Entity;
using Quantized.Game.Behavior.TargetProcessors;
using Quantized.Game.Behavior.Window;
using Quantized.Game.Behavior.Components.Specials;

namespace Quantized.Game.Behavior.Components.Decorators
{
	public class UntilFalse : BComponent
	{
		public static readonly string NAME = "untilFalse";
		public override string name { get { return NAME; } }

		#region Constructors
			public UntilFalse( BComponent parent, Behaviors behaviorManager, XmlNode xmlDoc )
			{
				// The child is parsed from the same XML node, so the behaviors array holds exactly
				// one element.
				behaviors = new BComponent[]{ GetComponent( this, behaviorManager, xmlDoc ) };

				this.parent = parent;
				this.behaviorManager = behaviorManager;
			}

			public UntilFalse()
			{
				this.behaviors = null;
				this.parent = null;
				this.behaviorManager = null;
			}

			public UntilFalse( UntilFalse unit )
			{
				this.behaviors = unit.CopyChildren();
				this.parent = null;
				// The copy gets duplicated children but no parent, so whoever copies it must
				// attach it.
				this.behaviorManager = unit.behaviorManager;
			}

			/**
			Restoring a behavior component from a saveState
			*/
			public static BComponent Build( XmlNode xmlDoc, BComponent parent, Behaviors behaviorManager )
			{
				return new UntilFalse( parent, behaviorManager, xmlDoc );
			}

		#endregion


		private Window.UnitWindow _window = null;
		public override Window.UnitWindow window
		{
			get{ 
				// The window is created once and then reused.
				if( _window == null )
				{
					_window = new WinUntilFalse( this );
				}

				return _window;
			}
		}


		/// <summary>
		/// Returning the child asks for it to run again, so any result other than false repeats it,
		/// including null (no result yet); only false finishes, with true.
		/// </summary>
		public override ReturnResult BehaveResult( ReturnResult lastResult )
		{
			// The null check must come first, because reading Value on a null result would throw.
			if( lastResult.result != null && !lastResult.result.Value )
			{
				return new ReturnResult( null, true );
			}
			return new ReturnResult( behaviors[0], null );
		}



		public override void AddChild( BComponent child, int index )
		{
			// The index argument is ignored because there is only one child slot.
			AddOneChild( child );
		}

		public override void AddChildren ( int index )
		{
			AddOneChildren();
		}


		public override string ToString()
		{
			return string.Format( "[UntilFalse: {0}]", behaviors[0].ToString() );
		}

		public override BComponent Copy()
		{
			return new UntilFalse( this );
		}
	}
}
