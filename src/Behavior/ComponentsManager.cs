/*
 * Collects every MonoBehaviour on a GameObject except BehaviorAI and wraps each type in a
 * GroupComponentMethods keyed by its type name. It then exposes the sorted names and a lookup by
 * name.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Linq;
using Microsoft.CSharp;
using UnityEngine;



namespace Quantized.Game.Behavior {
	public class ComponentsManager
	{
		private Dictionary<string,GroupComponentMethods> groups = new Dictionary<string,GroupComponentMethods>();
		private string[] _componentsNames;

		public ComponentsManager(GameObject go) {

			MonoBehaviour[] components = go.GetComponents<MonoBehaviour>();

			Type t = null;
			foreach(var c in components) {
				if(c.GetType()==typeof(BehaviorAI)) {
					continue;
				}
				t = c.GetType();
				// Dictionary.Add throws ArgumentException if two components share a type name,
				// such as two copies of one script on the same object.
				groups.Add(t.Name,new GroupComponentMethods(t));
			}

			var tmpNames = groups.Keys.ToList();
			tmpNames.Sort();
			_componentsNames = tmpNames.ToArray();
		}
		public string[] componentsNames{
			get {
				return _componentsNames;
			}
		}


		public GroupComponentMethods GetActionsFromComponent(string componentName) {
			GroupComponentMethods tmp;
			if(groups.TryGetValue(componentName,out tmp)) {
				return tmp;
			}
			// Unknown names yield null rather than throwing.
			return null;
		}


	}


}
