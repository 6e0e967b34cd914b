/*
 * Snapshot of one player's guns and equipment for a checkpoint. SavePointData matches guyName and
 * guyId together to choose which player to restore.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

namespace Quantized.Game.SaveDatas.SavePoint.Xml
{
	[Serializable]
	public class DataGuyProperty
	{
		// Guys property
		// Gun
		[XmlElement]
		public string gunA;
		[XmlElement]
		public string gunB;
		[XmlElement]
		public string gunBig;
		// Eq
		[XmlElement]
		public bool isJet;
		[XmlElement]
		public bool isHelmet;
		[XmlElement]
		public bool isShoes;
		[XmlElement]
		public int jetCount;
		[XmlElement]
		public Vector2 jetBoxPos;
		// Guys name
		[XmlElement]
		public string guyName;
		[XmlElement]
		public int guyId;

		/// <summary>
		/// Copies each argument unchanged into the field of the same name.
		/// </summary>
		public DataGuyProperty (string gunA, string gunB, string gunBig, bool isJet, bool isHelmet, bool isShoes, int jetCount, Vector2 jetBoxPos, string guyName, int guyId)
		{
			
			
			this.gunA = gunA;
			this.gunB = gunB;
			this.gunBig = gunBig;
			this.isJet = isJet;
			this.isHelmet = isHelmet;
			this.isShoes = isShoes;
			this.jetCount = jetCount;
			this.jetBoxPos = jetBoxPos;
			this.guyName = guyName;
			this.guyId = guyId;
		}

		/// <summary>
		/// Parameterless constructor that XmlSerializer needs to create instances when reading
		/// saved data.
		/// </summary>
		public DataGuyProperty ()
		{
		}
	}
}
