/*
 * Keeps one checkpoint across scene loads and restores the game from it. MakeCheckpoint replaces
 * any earlier checkpoint object and copies player, camera and MapManager state into an
 * Xml.SavePoint. A coroutine then records background scroll data and may write the file. On level
 * load the checkpoint destroys itself if the level differs; otherwise it restores players,
 * collected items and the camera, in that order.
 */
using Quantized.Game.Singleton;
using Quantized.Game.SaveDatas.SavePoint.Xml;
using UnityEngine;
using Quantized.Game.Units.Player;
using System.Collections.Generic;
using Quantized.Game.SaveDatas.Map;
using System.Collections;
using System;
using System.Xml;
using Quantized.Game.Blueprint;

namespace Quantized.Game.SaveDatas.SavePoint
{
	public class SavePointData : SingleDontDestroy<SavePointData>
	{
		/// <summary>
		/// Name format for the checkpoint GameObject; {0} takes the current level name.
		/// </summary>
		public static readonly string SAVE_POINT_DATA_NAME = "[SAVE POINT DATA: {0}]";
		private Xml.SavePoint savePoint;

		public int currentCoinsCollected {
			get {
				return savePoint.coinsCollected;
			} private set {
				savePoint.coinsCollected = value;
			}
		}

		public List<string> currentWeaponsCollected {
			get {
				return savePoint.currentWeaponsCollected;
			} private set {
				savePoint.currentWeaponsCollected = value;
			}
		}

		private List<BlueprintCollect> _currentBlueprintCollected;

		/// <summary>
		/// The setter also stores a BlueCollections copy of each entry in the XML data; a null list
		/// changes only the in-memory field and leaves the previous XML list.
		/// </summary>
		public List<BlueprintCollect> currentBlueprintCollected {
			get {
				return _currentBlueprintCollected;
			} private set {
				_currentBlueprintCollected = value;
				if (_currentBlueprintCollected != null) {

					List<BlueCollections> collections = new List<BlueCollections> ();
					foreach (var item in _currentBlueprintCollected) {
						collections.Add (new BlueCollections (item));
					}
					savePoint.currentBlueprintCollected = collections;
				}
			}
		}

		public string levelName {
			get {
				return savePoint.levelName;
			}
			private set {
				savePoint.levelName = value;
			}
		}

		public Vector2 toPosition {
			get {
				return savePoint.toPosition;
			} private set {
				savePoint.toPosition = value;
			}
		}

		public Vector2 cameraToPosition {
			get {
				return savePoint.cameraToPosition;
			} private set {
				savePoint.cameraToPosition = value;
			}
		}

		public string teleportName {
			get {
				return savePoint.teleportName;
			} private set {
				savePoint.teleportName = value;
			}
		}

		public string moveLimitZone {
			get {
				return savePoint.moveLimitZone;
			} private set {
				savePoint.moveLimitZone = value;
			}
		}

		private LinkedList<Camera.BgMove.Datas> _allBgMove;

		/// <summary>
		/// Any assignment clears the XML background list; SaveBg refills it alongside the linked
		/// list.
		/// </summary>
		public LinkedList<Camera.BgMove.Datas> allBgMove {
			get {
				return _allBgMove;
			} private set {
				_allBgMove = value;
				savePoint.allBgMove = new List<Camera.BgMove.Datas> ();
			}
		}

		public List<DataGuyProperty> guyData {			
			get {
				return savePoint.guyData;
			} private set {
				savePoint.guyData = value;
			}


		}

		public int grenadeCurrentThrow {
			get {
				return savePoint.grenadeCurrentThrow;
			} private set {
				savePoint.grenadeCurrentThrow = value;
			}
		}

		public SavePointData ()
		{
			savePoint = new Xml.SavePoint ();
		}

		/// <summary>
		/// Unity calls this after a scene loads; a checkpoint from another level removes itself
		/// instead of restoring.
		/// </summary>
		public void OnLevelWasLoaded (int level)
		{				
			if (levelName != Fx.FxLoaderView.currentLevelName) {
				DestroySingleton ();
				return;
			}
		
			OnResulection ();
		}

		/// <summary>
		/// Each Player-tagged object with a Guy is matched to saved data by both name and id;
		/// players without a match are left unchanged.
		/// </summary>
		public void OnResulection ()
		{			
			GameObject[] playerGos = GameObject.FindGameObjectsWithTag ("Player");
			Guy currentGuy = null;
			DataGuyProperty guyProperty = null;
			foreach (var go in playerGos) {
				currentGuy = go.GetComponent<Guy> ();
				if (currentGuy != null) {
					guyProperty = guyData.Find (x => x.guyName == currentGuy.name && x.guyId == currentGuy.id);
					if (guyProperty != null) {
						currentGuy.OnResulection (toPosition, guyProperty, grenadeCurrentThrow);
					}
				}
			}
			RestoreCurrentCollectedMap ();
			TeleportCamera ();
		}

		/// <summary>
		/// Returns null when there are no Player-tagged objects, otherwise one data entry per
		/// player in find order.
		/// </summary>
		private static List<DataGuyProperty> findGuyDatas {
			get {
				List<DataGuyProperty> datas = null;
				GameObject[] playerGos = GameObject.FindGameObjectsWithTag ("Player");
				if (playerGos != null && playerGos.Length > 0) {
					datas = new List<DataGuyProperty> (playerGos.Length);
					for (int i = 0, l = playerGos.Length; i < l; i++) {
						datas.Add (playerGos [i].GetComponent<Guy> ().data);
					}
				}

				return datas;
			}
		}

		#region static 

		/// <summary>
		/// Destroys the existing instance first so that only the new checkpoint remains. The bgs
		/// data is read only after SaveBg's one-second delay.
		/// </summary>
		public static SavePointData MakeCheckpoint (Vector2 toPosition, Vector2 cameraToPosition, string teleportName, string zone, Camera.BgMove[] bgs, int grenadeCurrentThrow, bool saveToFile = false)
		{		

			if (instance != null) {
				instance.DestroySingleton ();
			}

			// Example: in level L1 the object is named "[SAVE POINT DATA: L1]".
			GameObject go = new GameObject (string.Format (SAVE_POINT_DATA_NAME, Fx.FxLoaderView.currentLevelName));
			SavePointData current = go.AddComponent<SavePointData> ();
			current.toPosition = toPosition;
			current.cameraToPosition = cameraToPosition;
			current.teleportName = teleportName;
			current.moveLimitZone = zone;
			current.levelName = Fx.FxLoaderView.currentLevelName;
			current.grenadeCurrentThrow = grenadeCurrentThrow;

			current.currentCoinsCollected = MapManager.instance.currentCollectedCoins;
			current.currentWeaponsCollected = MapManager.instance.currentCollectedWeapons;
			current.currentBlueprintCollected = MapManager.instance.currentCollectedBlueprints;
			current.guyData = findGuyDatas;

			current.StartCoroutine (current.SaveBg (bgs, saveToFile));
			return current;
		}

		/// <summary>
		/// Teleports the tagged main camera if present. Each saved background entry then goes to
		/// the first scene BgMove with the same name; entries without a match are ignored.
		/// </summary>
		public static void MoveToCameraPositon (Vector2 cameraToPosition, string moveLimitZone, LinkedList<Camera.BgMove.Datas> allBgMove)
		{
			GameObject mainCamera = GameObject.FindWithTag ("MainCamera");
			if (mainCamera) {
				mainCamera.GetComponent<CameraLookPlayer> ().OnTeleportPosition (cameraToPosition, moveLimitZone);
			}

			if (allBgMove == null) {
				return;
			}

			Camera.BgMove[] bgMoves = UnityEngine.Object.FindObjectsOfType<Camera.BgMove> ();
			foreach (var d in allBgMove) {
				foreach (var bg in bgMoves) {
					if (d.name == bg.name) {
						bg.TargetCameraPosition = cameraToPosition;
						bg.datas = d;
						break;
					}
				}
			}
		}


		#endregion 

		/// <summary>
		/// True only when the checkpoint belongs to the current level and holds background data for
		/// a BgMove with the same name.
		/// </summary>
		public bool IsLockGgForWrite (Camera.BgMove bg)
		{
			if (Fx.FxLoaderView.currentLevelName != levelName) {
				return false;
			}

			foreach (var item in allBgMove) {
				if (item.name == bg.name) {
					return true;
				}
			}
			return false;
		}

		public void TeleportCamera ()
		{
			MoveToCameraPositon (cameraToPosition, moveLimitZone, allBgMove);
		}

		/// <summary>
		/// Does nothing when no MapManager instance exists.
		/// </summary>
		private void RestoreCurrentCollectedMap ()
		{
			MapManager map = MapManager.instance;
			if (map != null) {				
				map.currentCollectedCoins = currentCoinsCollected;
				map.currentCollectedWeapons = currentWeaponsCollected;
				map.currentCollectedBlueprints = currentBlueprintCollected;
			}
		}

		/// <summary>
		/// allBgMove stays null for the first second. After that, each bg's datas is added in bgs
		/// order to both the linked list and the XML list.
		/// </summary>
		private IEnumerator SaveBg (Camera.BgMove[] bgs, bool saveToFile)
		{
			allBgMove = null;
			// wait for bg scrol
			yield return new WaitForSeconds (1.0f);
			allBgMove = new LinkedList<Camera.BgMove.Datas> ();

			foreach (var bg in bgs) {
				allBgMove.AddLast (bg.datas);
				savePoint.allBgMove.Add (bg.datas);
			}

			if (saveToFile) {
				// The file is written 1.5 seconds after MakeCheckpoint in total.
				yield return new WaitForSeconds (0.5f);
				savePoint.SaveToXml ();
			}
		}
	}
}
