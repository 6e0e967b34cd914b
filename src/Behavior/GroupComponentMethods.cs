using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


namespace Quantized.Game.Behavior {
	/// <summary>
	/// The actions of one component type: its public instance methods with no parameters that return bool.
	/// </summary>
	public class GroupComponentMethods
	{
		public readonly Type type;
		private Dictionary<string,MethodInfo> actions = new Dictionary<string,MethodInfo>();

		public GroupComponentMethods(Type t) {
			type = t;
			foreach(MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Instance)) {
				// Property getters are not actions.
				if(m.ReturnType==typeof(bool) && m.GetParameters().Length==0 && !m.IsSpecialName) {
					actions[m.Name] = m;
				}
			}
		}

		public string[] actionsNames{
			get {
				return actions.Keys.ToArray();
			}
		}

		/// <summary>
		/// Unknown names give null.
		/// </summary>
		public MethodInfo GetAction(string actionName) {
			MethodInfo tmp;
			actions.TryGetValue(actionName,out tmp);
			return tmp;
		}
	}
}
