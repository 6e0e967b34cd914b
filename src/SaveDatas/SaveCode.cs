/*
 * Reads and writes one XML-serialized object of type T in a file under Utils.streamAssets, stored
 * as Base64 text of Rijndael-encrypted XML. Load reads, decrypts and deserializes the file into
 * document. Save serializes document, encrypts it and overwrites the file. Both build their cipher
 * from the same passphrase, so a file written by Save can be read back by Load.
 */
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Text;
using System;
using UnityEngine;

namespace Quantized.Game.SaveDatas
{
	internal class SaveCode<T> where T : class
	{	
		/// <summary>
		/// Passphrase from which GetEncriptor derives the key and IV; changing it makes existing
		/// save files unreadable.
		/// </summary>
		private static readonly string K2 = "SAVE_DATA_KEY_PLACEHOLDER";
		/// <summary>
		/// When true, Decrypt logs the decrypted bytes.
		/// </summary>
		private bool isViewFile = false;
		private string dataForUserPref = string.Empty;

		private XmlSerializer xmlDocument;
		private string dataLocation;

		private T _document;
		public T document {			
			get {
				return _document;
			}
			set{
				_document = value;
			}
		}

		public string error { get; private set; }

		public SaveCode(string dataLoc, bool isViewFile = false)
		{
			xmlDocument = new XmlSerializer (typeof(T));
			dataForUserPref = dataLoc;
			dataLocation = Utils.streamAssets + dataLoc;
			this.isViewFile = isViewFile;
		}

		public bool Load ()
		{		
			// Reset first so that a failed read leaves document null. A missing file returns
			// false, while other errors, such as bad Base64 or bad padding, throw to the caller.
			_document = default (T);
			try {
				using (TextReader tr = new StreamReader (dataLocation)) {
					using (TextReader sr = new StreamReader(Decrypt (tr.ReadToEnd()), Encoding.UTF8)) {
						_document = xmlDocument.Deserialize (sr) as T;
					}
				}
			} catch (FileNotFoundException) {
				_document = default(T);
			}
			return _document != null;
		}

		public bool Save()
		{
			MemoryStream xmlStream = new MemoryStream ();
			using (xmlStream) {
				try {
					// Serializing into memory first means a serialization failure returns false
					// before the existing file is touched.
					xmlDocument.Serialize (xmlStream, _document);
					xmlStream.Flush ();
					xmlStream.Close ();
				} catch (Exception) {
					return false;
				} 
			}

			try {
				using (TextWriter dataFile = new StreamWriter (dataLocation)) {
					// ToArray in Encrypt still works on the already closed MemoryStream.
					dataFile.Write (Encrypt (xmlStream));
					dataFile.Close ();
				}
			} catch (Exception) {
				return false;
			}
			return true;
		}

		private MemoryStream Decrypt (string val)
		{			
			byte[] rawData = Convert.FromBase64String (val);
			byte[] result = new byte[0];
			using (MemoryStream ms = new MemoryStream ()) {
				using (CryptoStream cs = new CryptoStream (ms, GetEncriptor ().CreateDecryptor (), CryptoStreamMode.Write)) {
					cs.Write (rawData, 0, rawData.Length);
					cs.FlushFinalBlock ();
					cs.Close ();
				}
				result = ms.ToArray ();
			}
			if (isViewFile)
				PrintLog (result);
			
			return new MemoryStream (result);
		}

		private string Encrypt (MemoryStream val)
		{
			byte[] rawData = val.ToArray ();
			string result = string.Empty;

			using (MemoryStream endEncriptStream = new MemoryStream ()) {
				using (CryptoStream cs = new CryptoStream (endEncriptStream, GetEncriptor ().CreateEncryptor (), CryptoStreamMode.Write)) {
					cs.Write (rawData, 0, rawData.Length);
					cs.FlushFinalBlock ();
					cs.Close ();
				}
				endEncriptStream.Flush ();
				endEncriptStream.Close ();
				result = Convert.ToBase64String (endEncriptStream.ToArray ());
			}
			return result;
		}

		private Rijndael GetEncriptor ()
		{
			// Key and IV come from one Rfc2898DeriveBytes instance, so they are successive 32-byte
			// outputs, key first and IV next; encryption and decryption rely on that same order.
			var keyBytes = new Rfc2898DeriveBytes (K2, Encoding.Unicode.GetBytes (K2), 2);
			Rijndael rm = Rijndael.Create ();
			rm.Mode = CipherMode.CBC;
			rm.Padding = PaddingMode.ISO10126;
			// The block size is set before the IV because the IV length must equal the 32-byte
			// block.
			rm.BlockSize = 256;
			rm.KeySize = 256;
			rm.Key = keyBytes.GetBytes (32);
			rm.IV = keyBytes.GetBytes (32);
			return rm;
		}

		private void PrintLog(byte[] result){
			StringBuilder sb = new StringBuilder ();
			for (int i = 0, l = result.Length; i < l; i++) {
				sb.Append ((char)result [i]);
			}
			sb.Append ("\n\n\n ---------- END ------------ ");
			Debug.Log (sb.ToString ());
		}
	}
}
