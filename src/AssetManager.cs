/*
 * Brings the local asset bundle files up to date before the game starts. Start launches
 * CheckVersion, which builds a name-to-md5 table from the saved asset list (unpacking every listed
 * file from StreamingAssets on first run), then fetches the server list, downloads new, changed or
 * missing entries and deletes entries the server no longer lists. Files load one at a time through
 * LoadAssetFromAssetList and LoadAsset, which share the www, loadedFiles, totalFiles and
 * loadFailed fields that Update reads to log progress.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class AssetManager : MonoBehaviour
{
	#region 字段
	[SerializeField]
	public static string assetList = "assetlist.txt";//需要从包中解包的文本文档

	public static bool DebugMode = false;//是否在开发

	public string assetServer;   //资源时服务器

	public Dictionary<string, AssetBundle> bundleCache;//缓存从StreamingAssets和服务器下载的assetbundle 

	public enum updateAssetStatus { unPacking=0,updating=1,finished =2}

	private WWW www;

	public static updateAssetStatus curStatus;

	/// <summary>
	/// In DebugMode this fires inside Start, so it must be assigned before Start runs.
	/// </summary>
	public Action onUpdateFinshed;

	int totalFiles;

	int loadedFiles;

	/// <summary>
	/// Set when any file in the current batch returns an error; it decides whether the asset list
	/// on disk is overwritten.
	/// </summary>
	bool loadFailed;

	#endregion

	#region 方法

	void Start() {
		assetServer = UriConsts.ASSETSERVER;

		if (DebugMode) {
			SetUpdateStatus (updateAssetStatus.finished);
			if (onUpdateFinshed != null)
				onUpdateFinshed ();
		}
		else {
			Debug.Log ("Updating....");
			StartCoroutine(CheckVersion());
		}
	}

	void Update() {
		if (curStatus != updateAssetStatus.finished) {
			float progress = GetUpdateProgess ();

			Debug.Log (string.Format(curStatus.ToString() + ": {0}/{1}..........{2:0.00%}", loadedFiles, totalFiles, progress));
		} else {
			// Disabling the component right after stops later Update calls, so GameRes.Init runs
			// once.
			GameRes.Init ();
			Debug.Log ("Update: " + curStatus.ToString ());
			enabled = false;
		}
	}

	public float GetUpdateProgess () {
		// Finished files plus the fraction of the request in flight: 2 of 4 done with the third at
		// 0.5 gives 2.5 / 4 = 0.625; an empty batch reports 1.
		float progress = totalFiles == 0 ? 1 : (loadedFiles + (www == null ? 0 : www.progress)) / totalFiles;
		progress = progress > 1 ? 1 : progress;
		return progress;
	}

	IEnumerator CheckVersion() {
		//获取本地资源表
		Dictionary<string, string> localMd5s = new Dictionary<string, string> ();				
		//如果本地资源列表不存在，则从包中解包
		if (!File.Exists (Util.DataPath + "/" + assetList)) {
			SetUpdateStatus (updateAssetStatus.unPacking);

			string filePath = Util.StreamingAssetPath + "/" + assetList;			 
			string fileList = string.Empty;
			byte[] fileList_buffer = null;
			yield return StartCoroutine (LoadAsset (filePath, (www) => {
				fileList = www.text;
				fileList_buffer = www.bytes;
			}));

			List<string> needUnpacking = new List<string> ();
			if (!string.IsNullOrEmpty (fileList)) {
				// Each line must read name|md5; a line without '|' makes keyvalue[1] throw and a
				// repeated name makes Dictionary.Add throw, which ends the coroutine.
				string[] assets = fileList.Split (new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0, imax = assets.Length; i < imax; i++) {
					string[] keyvalue = assets [i].Split ('|');
					string localName = keyvalue [0];
					string md5 = keyvalue [1];
					localMd5s.Add (localName, md5);

					string unPackPath = Util.DataPath + localName;
					Debug.Log ("解包：" + unPackPath);
					needUnpacking.Add (localName);
				}
			}

			//强制将已经解包的文件刷新到磁盘		
			yield return StartCoroutine(LoadAssetFromAssetList(Util.StreamingAssetPath,needUnpacking,()=>{
				if (!loadFailed)
					FileManager.SaveStream (Util.DataPath + "/" + assetList, fileList_buffer);
				Debug.Log("解包完成!");
			}));		
		} else {
			string fileList = FileManager.ReadFile (Util.DataPath + "/" + assetList);
			if (!string.IsNullOrEmpty (fileList)) {
				string[] assets = fileList.Split (new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0, imax = assets.Length; i < imax; i++) {
					string[] keyvalue = assets [i].Split ('|');
					string localName = keyvalue [0];
					string md5 = keyvalue [1];
					localMd5s.Add (localName, md5);
				}
			}
		}

		//资源服务器AssetBundle的名字到md5映射表(localName -> md5)
		Dictionary<string, string> assetMd5s = new Dictionary<string, string> ();

		SetUpdateStatus (updateAssetStatus.updating);
		if (!string.IsNullOrEmpty (assetServer)) {
			string fileList = string.Empty;
			byte[] fileList_buffer = null;
			//获取服务器资源表
			yield return StartCoroutine (LoadAsset (assetServer+"/"+assetList, (www) => {
				fileList = www.text;
				fileList_buffer = www.bytes;
			}));

			List<string> needUpdates = new List<string> ();
			if (!string.IsNullOrEmpty(fileList)) {				
				string[] assets = fileList.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0,imax = assets.Length; i < imax; i++) {
					string[] keyvalue = assets[i].Split('|');
					string localName = keyvalue[0];
					string md5 = keyvalue[1];
					assetMd5s.Add(localName, md5);

					string needUpdatePath = Util.DataPath + localName;
					// A file is skipped only when its md5 matches and it exists on disk; a
					// matching md5 whose file was deleted is still downloaded.
					if ((localMd5s.ContainsKey(localName) && md5.Equals(localMd5s[localName]) && File.Exists (needUpdatePath))) {
						Debug.Log ("md5相同,无需下载：" + needUpdatePath);
					} else {
						Debug.Log ("下载：" + needUpdatePath);
						needUpdates.Add (localName);
					}
				}
			}

			// With an unreachable server assetMd5s is empty, and without this check every local
			// entry would be deleted.
			if (!string.IsNullOrEmpty(fileList)) {
				foreach (var kvp in localMd5s) {
					if (!assetMd5s.ContainsKey(kvp.Key)) {
						string deletePath = Util.DataPath + "/" + kvp.Key;
						if (IsInDataPath(deletePath)) {
							FileManager.Delete(deletePath);
						} else {
							Debug.LogError("invalid asset path:" + kvp.Key);
						}
					}
				}
			}
			// Keeping the old list after any failed download makes those entries differ again next
			// run, so they are retried; the status becomes finished either way.
			yield return StartCoroutine (LoadAssetFromAssetList (assetServer,needUpdates,()=>{
				//更新完成则直接刷新assetList，有文件下载失败则不刷新		
				if (!loadFailed)
					FileManager.SaveStream (Util.DataPath + "/" + AssetManager.assetList, fileList_buffer);
				SetUpdateStatus (updateAssetStatus.finished);
				// 更新完成回调
				if (onUpdateFinshed != null) {
					Debug.Log("更新完成");
					onUpdateFinshed ();					
				}
			}));			
		} else {
			SetUpdateStatus (updateAssetStatus.finished);
			// 更新完成回调
			if (onUpdateFinshed != null)
				onUpdateFinshed ();
		}
	}

	IEnumerator LoadAssetFromAssetList(string sourcePath, List<string> updateList, Action onFinished = null) {
		// Reset per batch, so a failed unpack does not mark the following update batch as failed.
		loadedFiles = 0;
		loadFailed = false;
		totalFiles = updateList.Count;
		for (int i = 0, imax = updateList.Count; i < imax; i++) {
			string relativePath = updateList [i];
			string readPath = sourcePath + relativePath;
			string savePath = Util.DataPath + relativePath;
			if (!IsInDataPath(savePath)) {
				Debug.LogError("invalid asset path:" + relativePath);
				// Rejected paths count as loaded so progress can still reach 100%.
				loadedFiles++;
				continue;
			}
			//解包或更新到persistance
			yield return StartCoroutine (LoadAsset (readPath, (www) => {
				if (!string.IsNullOrEmpty(www.error))
					loadFailed = true;
				else
					FileManager.SaveStream (savePath, www.bytes);
				loadedFiles++;
			}));
		}
		//更新完成回调
		if (onFinished != null) {
			onFinished ();
		}
	}

	IEnumerator LoadAsset(string path, Action<WWW> onLoadFinished) {
		www = new WWW(path);
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.LogError("path:" + path + " " + www.error);
		}
		if (www.isDone) {		
			if (onLoadFinished != null)
				onLoadFinished (www);
			www.Dispose();
		}
	}

	/** 设置当前更新状态 */
	void SetUpdateStatus(updateAssetStatus status) {
		curStatus = status;
	}

	/** 判断路径是否位于DataPath目录内 */
	private static bool IsInDataPath(string path) {
		try {
			// The trailing separator stops a sibling like /data/app2 matching root /data/app/; an
			// empty DataPath falls back to the working directory, and any path exception yields
			// false.
			string root = Path.GetFullPath(string.IsNullOrEmpty(Util.DataPath) ? "." : Util.DataPath)
				.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string full = Path.GetFullPath(path);
			return full.StartsWith(root, StringComparison.Ordinal);
		} catch (Exception) {
			return false;
		}
	}

	#endregion
}
