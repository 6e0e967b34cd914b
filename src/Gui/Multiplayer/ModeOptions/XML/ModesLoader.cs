/*
 * Maps an XML document of match mode settings to objects using XmlSerializer, and reads or writes
 * it at a fixed path under Utils.streamAssets. GetMode picks the entry for one match type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UToolkit;
using Quantized.Game.Tasks;


namespace Quantized.Game.Gui.Multiplayer.ModeOptions.XML
{
	public class Mode {
		public static readonly string PROP_NAME_KNIFE = "knife";
		[XmlAttribute("knife")]
		public bool knife;
		
		public static readonly string PROP_NAME_BEST_OFF = "bestOff";
		[XmlAttribute("bestOff")]
		public int bestOff;
		
		[XmlElement("type")]
		public MatchTypes? type;
		
		public static readonly string PROP_NAME_GRENADE = "grenade";
		[XmlAttribute("grenade")]
		public bool grenade;
		
	}
	[XmlRoot("modesdoc")]
	public class Modesdoc {
		private static readonly string DATA_MODE = "/Data/modes.xml";
		[XmlElement("mode")] public List<Mode> modes;

		public static void Save(Modesdoc modes) {
			XmlSerializer serializer = new XmlSerializer(typeof(Modesdoc));
			// Passing false as the append flag overwrites the whole file.
			TextWriter stream = new StreamWriter(Utils.streamAssets + DATA_MODE, false);
			serializer.Serialize(stream, modes);
			stream.Close();
		}

		public static Modesdoc Load() {
			XmlSerializer serializer = new XmlSerializer(typeof(Modesdoc));
			try {
				// Any failure to open or parse the file, including a missing file, is swallowed
				// and Load returns null, so callers must check the result.
				using (TextReader stream = new StreamReader(Utils.streamAssets + DATA_MODE, false)) {
					return serializer.Deserialize(stream) as Modesdoc;
				}
			} catch(Exception) {
			}
			return null;
		}

		public Mode GetMode(MatchTypes type) {
			// Returns the first mode whose type equals the argument; a mode without a type element
			// never matches.
			foreach (Mode mode in modes) {
				if (mode.type == type) {
					return mode;
				}
			}
			return null;
		}
	}
}
