using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;

#if !UNITY_EDITOR && UNITY_ANDROID
using Ionic.Zlib;
using Ionic.Zip;
#endif

public class ResourceManager : SingletonMonoBehaviour<ResourceManager>
{
	protected	ResourcePackList[]	m_aPackList = new ResourcePackList[(int)ResourcePackList.eType.NUM];

			static	string	RESOURCE_PATH;

	protected	Dictionary<string, AssetBundle>	m_LoadCache = new Dictionary<string, AssetBundle>();
	protected	Dictionary<string, UnityEngine.Object[]>	m_AnimationCache = new Dictionary<string, UnityEngine.Object[]>();

	protected	Dictionary<string, string>	m_FileList = new Dictionary<string, string>();
	protected	Dictionary<string, string>	m_DecodeKeyList = new Dictionary<string, string>();

	protected	Dictionary<string, string>	m_MD5List = new Dictionary<string, string>();

	protected	string[] m_astrSavePath = new string[(int)ResourcePackList.eType.NUM];

	static string FILENAME = "Asset_";
	static string FILENAME_AREA = FILENAME + "AR00";
	static string FILENAME_WORLDMAP = FILENAME + "WM";
	static string FILENAME_DANCE_HALL = FILENAME + "DH";
	static string FILENAME_EVENT_DANCE_HALL = FILENAME + "EH";
	static string FILENAME_CHARACTER = FILENAME + "MC";
	static string FILENAME_STAGE = FILENAME + "MS";
	static string FILENAME_ACCESSORY = FILENAME + "MA";
	static string FILENAME_GUERRILLA = FILENAME + "GU";
	static string FILENAME_GALMETRO_RARE = FILENAME + "VR";
	static string FILENAME_GALMETRO_EVENT = FILENAME + "VE";
	static string FILENAME_SHOP = FILENAME + "SH";
	static string FILENAME_ETC = FILENAME + "ET";
	static string FILENAME_CAMERA_BATTLE = FILENAME + "CB0";
	static string FILENAME_SPECIAL_CAMERA = FILENAME + "SC";
	static string FILENAME_SPECIAL_SKILL = FILENAME + "SP";
	static string FILENAME_MOTION_CONTROLLER = FILENAME + "CT";
	static string FILENAME_MOTION_BASE = FILENAME + "AB";
	static string FILENAME_MOTION_PHYSX = FILENAME + "AP";
	static string FILENAME_LEVELDATA = FILENAME + "PD";

	static	string FILENAME_LIST = "list.dat";

	public string GetResourcePath()
	{
		return RESOURCE_PATH;
	}

	public Dictionary<string, string> GetMD5List()
	{
		return m_MD5List;
	}
	
	override protected void Awake()
	{
		base.Awake();
#if UNITY_EDITOR
		RESOURCE_PATH = Application.persistentDataPath + "/Resources/";
#else
		RESOURCE_PATH = Application.persistentDataPath + "/Resources/";
#endif
		CreateResourceDirectory();

		for(int i=0; i<(int)ResourcePackList.eType.NUM; ++i)
		{
			m_aPackList[i] = new ResourcePackList();
		}

		byte[] data = LoadBytes(RESOURCE_PATH+FILENAME_LIST);
		if(data != null)
		{
			string json = Encoding.UTF8.GetString(data);
			JsonDic tWork = new JsonDic(json);
			ICollection keys = tWork.GetKeys();
			if(keys != null)
			{
				foreach(string key in keys)
				{
					m_MD5List.Add(key, tWork.GetString(key, true));
				}
			}
		}
	}

	private	void SetPackList(ResourcePackList.eType type, string packlist)
	{
		m_aPackList[(int)type].Attach(packlist, type);
	}
	
	/// <summary>
	/// リソースリストのダウンロード
	/// </summary>
	/// <returns>ダウンロードが必要なリソースたち.</returns>
	public IEnumerator GetDownLoadList(Action<List<string>> ret,bool      tutorial=false)
	{
		// *** サーバーからパックリストをダウンロード ***
		var listURL = NetworkManager.Instance.GetResourceURL() + "Common/common_list.fe";
		bool bListError = false;
		
		// データダウンロード
		{
			WWW www = new WWW(listURL);
			yield return www;
			
			if (www.error == null){
				var decode = ResourceFileElement.Decode( www.bytes, UserDataManager.GetManagement().m_strPackListKey, string.Empty );
				ResourceManager.Instance.SetPackList(ResourcePackList.eType.COMMON, Encoding.UTF8.GetString(decode));
			} else {
				bListError = true;
				Debug.LogError(listURL);
				Debug.LogError(www.error);
			}
			
			www.Dispose();		
		}
		
		var androidListURL = NetworkManager.Instance.GetResourceURL() + "Android/android_list.fe";	// for Android
		
		// データダウンロード
		{
			WWW www = new WWW(androidListURL);
			yield return www;
			
			if (www.error == null){
				var decode = ResourceFileElement.Decode( www.bytes, UserDataManager.GetManagement().m_strPackListKey, string.Empty );
				ResourceManager.Instance.SetPackList(ResourcePackList.eType.PLATFORM, Encoding.UTF8.GetString(decode));
			} else {
				bListError = true;
				Debug.LogError(androidListURL);
				Debug.LogError(www.error);
			}
			
			www.Dispose();		
		}
		
		List<ResourcePackList.PackInfo> infoList = new List<ResourcePackList.PackInfo>();
		
		for(int i=0; i<(int)ResourcePackList.eType.NUM; ++i)
		{
			infoList.AddRange( m_aPackList[i].GetPackList() );
		}

		if(!bListError)
		{
			string[] files = Directory.GetFiles(RESOURCE_PATH, "*.fe");
			foreach(string file in files)
			{
				string filename = Path.GetFileName(file);
				string md5 = Path.GetFileNameWithoutExtension(file);
				
				int index = infoList.FindIndex(info => info.GetFileName() == md5);
				if(index < 0)
				{
					File.Delete(file);
					m_MD5List.Remove(filename);
					continue;
				}
				
				bool bDelete = true;	
				string filelist_md5 = infoList[index].m_astrValue[1];
				
				if(m_MD5List.ContainsKey(filename))
				{
					// ローカルで保持しているmd5値がサーバリストのmd5値と異なる場合はダウンロード
					if(m_MD5List[filename] == filelist_md5)
					{
						bDelete = false;
					}
				}
				else
				{
					// ローカルで保持しているmd5値が無い場合はサーバリストのmd5値と比較
					// ローカルのp_listがpersistentDataPathに残っているとき用
					byte[] data = LoadBytes(file);
					
					if(data!=null)
					{
						using(var hasher = new System.Security.Cryptography.MD5CryptoServiceProvider())
						{
							byte[]	md5_hash = hasher.ComputeHash( data );
							 
							string local_md5 = Utility.Bin2Hex(md5_hash);		// ASCII文字列生成
							if(local_md5 == filelist_md5)
							{
								bDelete = false;
							}
						}
					}
				}

				if(bDelete)
				{
					File.Delete(file);
					m_MD5List.Remove(filename);
				}
			}
		}

		foreach(ResourcePackList.PackInfo info in infoList)
		{
			if(!m_FileList.ContainsKey(info.m_astrValue[6]))
			{
				string filename_fe = info.GetFileName()+".fe";
				m_FileList.Add(info.m_astrValue[6], filename_fe);
				m_DecodeKeyList[filename_fe] = info.m_astrValue[2];
			}
		}
		
		{
			string[] files = Directory.GetFiles(RESOURCE_PATH, "*.fe");
			foreach(string file in files)
			{
				string md5 = Path.GetFileNameWithoutExtension(file);
				infoList.RemoveAll(info => info.GetFileName() == md5);
			}
		}
		
		List<string> downloadlist = new List<string>();
		foreach(ResourcePackList.PackInfo info in infoList)
		{
			string url = string.Empty;
			switch(info.m_eType)
			{
			case ResourcePackList.eType.COMMON:		url = "Common/"+info.m_astrValue[0]+".fea";		break;
			case ResourcePackList.eType.PLATFORM:	url = "Android/"+info.m_astrValue[0]+".fea";		break;	
            }
			
			//リソースパックが重複している場合　#6214対応
			if( downloadlist.FindIndex((pack) => pack == url) < 0 ){
				downloadlist.Add(url);
			}
		}
		
		if(tutorial){
			int j = 0;
			while(true){
				bool end = true;
				for(int i=j;i<downloadlist.Count;i++,j++){
					var pack = downloadlist[j].Replace(".fea",string.Empty);	//4桁の数値がとれるようにする
					if(pack.Length<4){ continue; }
					pack = pack.Substring(pack.Length-4,4);						//問題のパック名のみ
					int num = 0;
					if(!int.TryParse(pack, out num)){	continue;	}			//数値データのみ対象
					if( num < 9000){
						downloadlist.RemoveAt(j);
						end = false;
						break;
					}
				}
				if(end){
					break;
				}
			}
		}
		ret(downloadlist);
		yield break;
	}
	
	public void DeletePackList()
	{
		for(int i=0; i<(int)ResourcePackList.eType.NUM; ++i)
		{
			m_aPackList[i].Detach();
		}
		
		string work = MiniJSON.Json.Serialize(m_MD5List);
		StreamWriter sw = new StreamWriter(RESOURCE_PATH+FILENAME_LIST);
		sw.Write(work);
		sw.Close();
	}
	
	public void DeleteFileList()
	{
		m_FileList.Clear();
	}

	public string GetMd5FileName( string filename )
	{
		string ret = string.Empty;
		
		if(!m_FileList.TryGetValue( filename, out ret ))
		{
			Debug.LogWarning(filename+" is not found.");
			return string.Empty;
		}
		
		return ret;
	}

	public IEnumerator LoadAssetBundle( string filename, Action<AssetBundle> ret ,int bufferSize = -1)
	{
		// アセットバンドルがすでに読み込まれているならアセットバンドルを返して終了
		if(m_LoadCache.ContainsKey(filename))
		{
			AssetBundle assetbundle = null;
			
			if(m_LoadCache.TryGetValue(filename, out assetbundle))
			{
				ret(assetbundle);
				yield break;
			}
		}
		
		string assetname = filename;
		
		// アセットバンドルの場合はファイルリストに拡張子なしの状態で保存されているので拡張子を足す
		if(Path.GetExtension(assetname) != ".unity3d")
		{
			assetname += ".unity3d";
		}
		
		string filename_fe = GetMd5FileName( assetname );
		
		if(filename_fe==string.Empty)
		{
			yield break;
		}
		
		byte[] fe = null;
		
		yield return StartCoroutine( LoadBytesAsync( RESOURCE_PATH+filename_fe, (data)=>{ fe=data;} ,bufferSize));
		
		if(fe==null)
		{
			Debug.LogWarning(filename_fe+" is not found. filename = "+filename);
			yield break;
		}
      
		string key = string.Empty;
		
		if(!m_DecodeKeyList.TryGetValue( filename_fe, out key ))
		{
			Debug.LogWarning(filename_fe+" is not found.");
			yield break;
		}
		
		byte[] decode = ResourceFileElement.Decode( fe, key, ".unity3d" );

		if(decode==null)
		{
			Debug.LogWarning(filename_fe+" decode error.");
			yield break;
		}

		AssetBundle asset = null;
		if(bufferSize <= 0){
			asset = AssetBundle.CreateFromMemoryImmediate( decode );
			ret(asset);
			
		}else{
			AssetBundleCreateRequest request = AssetBundle.CreateFromMemory( decode );
			yield return request;
			asset = request.assetBundle;
			ret(asset);
		}
		
		if(asset != null)
		{
			// キャッシュに保存
			if( !m_LoadCache.ContainsKey(filename) )
			{
				m_LoadCache.Add(filename, asset as AssetBundle);
			}
		}
		Debug.Log("assetbundle = "+ assetname);
	}

	protected IEnumerator LoadPrefabFromAssetBundle( string filename, string prefab, Transform parent, Action<GameObject> ret, bool active = true )
	{
		AssetBundle resource = null;
		yield return StartCoroutine( LoadAssetBundle( filename, (assetbundle) => resource = assetbundle ) );
		
		if(resource==null)
		{
			yield break;
		}
		
		GameObject asset = resource.Load(prefab, typeof(GameObject)) as GameObject;

		if(asset==null)
		{
			Debug.LogWarning(filename+" "+prefab+" is null.");
			yield break;
		}
		
		GameObject obj = Instantiate(asset) as GameObject;
		Utility.SetParent( obj, parent, false );
		obj.SetActive( active );
		
		ret(obj);
	}

	protected IEnumerator LoadMotionControllerFromAssetBundle( string filename, string controller, Action<RuntimeAnimatorController> ret )
	{
		AssetBundle resource = null;
		yield return StartCoroutine( LoadAssetBundle( filename, (assetbundle) => resource = assetbundle ) );
		
		if(resource==null)
		{
			yield break;
		}
		
		RuntimeAnimatorController asset = resource.Load(controller, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
		
		if(asset==null)
		{
			Debug.LogWarning(controller+" is null.");
		}
		
		ret(asset);
	}

	protected IEnumerator LoadMotionFromAssetBundle( string filename, string motion, Action<AnimationClip> ret )
	{
		AssetBundle resource = null;
		yield return StartCoroutine( LoadAssetBundle( filename, (assetbundle) => resource = assetbundle ) );
		
		if(resource==null)
		{
			yield break;
		}
		
		AnimationClip asset = resource.Load(motion, typeof(AnimationClip)) as AnimationClip;

		if(asset==null)
		{
			// モーションが複数ある場合は全て読み込んで検索を試みる
			UnityEngine.Object[] all = null;
			m_AnimationCache.TryGetValue(filename, out all);
			
			if(all==null)
			{
				all = resource.LoadAll(typeof(AnimationClip));

				if(!m_AnimationCache.ContainsKey(filename))
				{
					m_AnimationCache.Add(filename, all);
				}
			}
			
			foreach(UnityEngine.Object clip in all)
			{
				if(clip.name==motion)
				{
					asset = clip as AnimationClip;
					break;
				}
			}
		}

		if(asset==null)
		{
			Debug.LogWarning(motion+" is null.");
			yield break;
		}
		
		ret(asset);
	}

	public IEnumerator LoadStage( string map_id )
	{
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			yield break;
		}
		
		string filename = FILENAME_STAGE + "0" + map_id;

		AssetBundle resource = null;
		yield return StartCoroutine( LoadAssetBundle( filename, (ret) => resource = ret ) );
		
		if(resource!=null)
		{
			resource.LoadAll();
		}
	}
	
	// キャラクターのロード
	public IEnumerator LoadCharacter( string model, Transform parent, Action<GameObject> ret, bool active = true )
	{
		string filename = FILENAME_CHARACTER + model.Replace("P_Cha_", string.Empty);
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/Prefabs/"+model;
			GameObject obj = Utility.CreateGameObjectAtPath( path, parent, false );
			obj.SetActive( active );
			ret(obj);
		}else{
			yield return StartCoroutine( LoadPrefabFromAssetBundle(filename, model, parent, ret, active) );	// 外部リソースを使用
		}
	}

	// モーションコントローラ
	public IEnumerator LoadMotionController(string controller, Action<RuntimeAnimatorController> ret)
	{
		string filename = FILENAME_MOTION_CONTROLLER+"0000";
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = string.Empty;
			if(controller.Substring(0,2) == "BC"){
				path = "Assets/Resources_Additions/Additions/" + filename + "/Base/" + controller + ".controller";
			} else if(controller.Substring(0,2) == "PC") {
				path = "Assets/Resources_Additions/Additions/" + filename + "/Physx/" + controller + ".controller";
			}
			RuntimeAnimatorController animatorcontroller = Resources.LoadAssetAtPath<RuntimeAnimatorController>( path );
			ret(animatorcontroller);
		}else{
			yield return StartCoroutine( LoadMotionControllerFromAssetBundle( filename, controller, ret) );	// 外部リソースを使用
		}
	}
	
	public IEnumerator LoadBaseOriginalMotion( string motion, string motion_type, Action<AnimationClip> ret )
	{
		string path = "Models/Characters/Motions/Base/";

		switch(motion_type)
		{
		case "m":	path += "Man/";		break;
		case "w":	path += "Woman/";	break;
		case "c":	path += "Chopper/";	break;
		}

		AnimationClip clip = Resources.Load<AnimationClip>(path+motion);
		ret(clip);
		yield break;
	}
	
	public IEnumerator LoadBaseMotion( string motion, string motion_type, Action<AnimationClip> ret )
	{
		string filename = FILENAME_MOTION_BASE;

		switch(motion_type)
		{
		case "m":	filename += "0001";		break;
		case "w":	filename += "0002";		break;
		case "c":	filename += "0003";		break;
		}
		
		filename += "_"+motion;
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/"+motion+".fbx";
			AnimationClip clip = Resources.LoadAssetAtPath<AnimationClip>(path);
			ret(clip);
		}else{
			yield return StartCoroutine( LoadMotionFromAssetBundle( filename, motion, ret ) );	// 外部リソースを使用
		}
	}

	public IEnumerator LoadPreludeMotion( string motion, string motion_type, Action<AnimationClip> ret )
	{
		string filename = FILENAME_MOTION_BASE;

		switch(motion_type)
		{
		case "m":	filename += "0001";		break;
		case "w":	filename += "0002";		break;
		case "c":	filename += "0003";		break;
		}

		if(motion.Length < 2)
		{
			yield break;
		}
		
		filename += "_" + motion.Substring(0, 1) + "0" + motion.Substring(2, motion.Length-2);
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/"+motion+".fbx";
			AnimationClip clip = Resources.LoadAssetAtPath<AnimationClip>(path);
			ret(clip);
		}else{
			yield return StartCoroutine( LoadMotionFromAssetBundle( filename, motion, ret ) );	// 外部リソースを使用
		}
	}
	
	// EndingMotionはPreludeMotionフォルダと同じところにあるので母数緑ものすごく大きくならない
	public IEnumerator LoadEndingMotion( string motion, string motion_type, Action<AnimationClip> ret )
	{
		yield return StartCoroutine( LoadPreludeMotion( motion, motion_type, ret ) );
	}

	public IEnumerator LoadPhysxOriginalMotion( string motion, string motion_type, Action<AnimationClip> ret )
	{
		string path = "Models/Characters/Motions/Physx/"+motion_type+"/";

		AnimationClip clip = Resources.Load<AnimationClip>(path+motion);
		ret(clip);
		
		yield break;
	}

	public IEnumerator LoadPhysxMotion( string motion, string physx_name, Action<AnimationClip> ret )
	{
		string filename = FILENAME_MOTION_PHYSX + physx_name;
		
		if(motion.Length < 2)
		{
			yield break;
		}
		
		filename += "_" + motion.Substring(0, 1) + "0" + motion.Substring(2, motion.Length-2);
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/"+motion+".fbx";
			AnimationClip clip = Resources.LoadAssetAtPath<AnimationClip>(path);
			ret(clip);
		}else{
			yield return StartCoroutine( LoadMotionFromAssetBundle( filename, motion, ret ) );	// 外部リソースを使用
		}
	}

	// アクセサリーのロード
	public IEnumerator LoadAccessory( string model, Transform parent, Action<GameObject> ret )
	{
		string[] split = model.Split("_"[0]);
		string filename = FILENAME_ACCESSORY + split[2];

		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/Prefabs/"+model;
			GameObject obj = Utility.CreateGameObjectAtPath( path, parent, false );
			ret(obj);
		}else{
			yield return StartCoroutine( LoadPrefabFromAssetBundle(filename, model, parent, ret) );	// 外部リソースを使用
		}
	}

	// 内部リソースから読み込む限定
	public IEnumerator LoadEffect( string prefab, Transform parent, Action<GameObject> ret, bool active = true )
	{
		string path = "Prefabs/Effects/" + prefab;
		GameObject obj = Utility.CreateGameObject( path, parent, false );
		obj.SetActive( active );
		ret(obj);
		yield break;
	}

	public IEnumerator LoadShop( string prefab, Transform parent, Action<GameObject> ret, bool active = true )
	{
		string filename = FILENAME_SHOP + "0001";
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/Prefabs/"+prefab;
			GameObject obj = Utility.CreateGameObjectAtPath( path, parent, false );
			obj.SetActive( active );
			
			ret(obj);
			
		}else{
			yield return StartCoroutine( LoadPrefabFromAssetBundle(filename, prefab, parent, ret, active) );	// 外部リソースを使用
		}
	}

	public IEnumerator LoadEtc( string prefab, Transform parent, Action<GameObject> ret, bool active = true )
	{
		string filename = FILENAME_ETC + "0001";
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/Prefabs/"+prefab;
			GameObject obj = Utility.CreateGameObjectAtPath( path, parent, false );
			obj.SetActive( active );
			
			ret(obj);
			
		}else{
			yield return StartCoroutine( LoadPrefabFromAssetBundle(filename, prefab, parent, ret, active) );	// 外部リソースを使用
		}
	}

	public IEnumerator LoadCameraBattle( string prefab, Transform parent, Action<GameObject> ret, bool active = true )
	{
		var split = prefab.Split("_"[0]);
		
		if(split==null || split.Length != 2)
		{
			yield break;
		}
		
		string filename = FILENAME_CAMERA_BATTLE + split[1];
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/Prefabs/"+prefab;
			GameObject obj = Utility.CreateGameObjectAtPath( path, parent, false );
			obj.SetActive( active );
			
			ret(obj);
			
		}else{
			yield return StartCoroutine( LoadPrefabFromAssetBundle(filename, prefab, parent, ret, active) );	// 外部リソースを使用
		}
	}
	
	public IEnumerator LoadSpecialCamera( string prefab, Transform parent, Action<GameObject> ret, bool active = true )
	{
		var split = prefab.Split("_"[0]);
		
		if(split==null || split.Length != 2)
		{
			yield break;
		}
		
		string filename = FILENAME_SPECIAL_CAMERA + split[1].Remove(0,1);
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/Prefabs/"+prefab;
			GameObject obj = Utility.CreateGameObjectAtPath( path, parent, false );
			obj.SetActive( active );
			
			ret(obj);
			
		}else{
			yield return StartCoroutine( LoadPrefabFromAssetBundle(filename, prefab, parent, ret, active) );	// 外部リソースを使用
		}
	}
	
	public IEnumerator LoadSpecialSkill( string prefab, Transform parent, Action<GameObject> ret, bool active = true )
	{
		var split = prefab.Split("_"[0]);
		
		if(split==null || split.Length != 3)
		{
			yield break;
		}
		
		string filename = FILENAME_SPECIAL_SKILL + split[2];
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/Prefabs/"+prefab;
			GameObject obj = Utility.CreateGameObjectAtPath( path, parent, false );
			obj.SetActive( active );
			
			ret(obj);
			
		}else{
			yield return StartCoroutine( LoadPrefabFromAssetBundle(filename, prefab, parent, ret, active) );	// 外部リソースを使用
		}
	}

	public IEnumerator LoadGalmetroRare( int id, string prefab, Transform parent, Action<GameObject> ret)
	{
		string strID = string.Format("{0:0000}", id);
		string filename = FILENAME_GALMETRO_RARE + strID;
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/Prefabs/"+prefab + strID;
			GameObject obj = Utility.CreateGameObjectAtPath( path, parent, false );
			ret(obj);
		}else{
			yield return StartCoroutine( LoadPrefabFromAssetBundle(filename, prefab + strID, parent, ret) );	// 外部リソースを使用
		}
	}

	public IEnumerator LoadGalmetroEvent( int id, string prefab, Transform parent, Action<GameObject> ret)
	{
		string strID = string.Format("{0:0000}", id);
		string filename = FILENAME_GALMETRO_EVENT + strID;
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/Prefabs/"+prefab + strID;
			GameObject obj = Utility.CreateGameObjectAtPath( path, parent, false );
			ret(obj);
		}else{
			yield return StartCoroutine( LoadPrefabFromAssetBundle(filename, prefab + strID, parent, ret) );	// 外部リソースを使用
		}
	}

	public IEnumerator LoadDanceHall( int id, Transform parent, Action<GameObject> ret)
	{
		string strID = string.Format("{0:0000}", id);
		string filename = FILENAME_DANCE_HALL + strID;
		string prefab = "NormalDancehall_" + strID;
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/Prefabs/"+prefab;
			GameObject obj = Utility.CreateGameObjectAtPath( path, parent, false );
			ret(obj);
		}else{
			yield return StartCoroutine( LoadPrefabFromAssetBundle(filename, prefab, parent, ret) );	// 外部リソースを使用
		}
	}

	public IEnumerator LoadEventDanceHall( int id, Transform parent, Action<GameObject> ret)
	{
		string strID = string.Format("{0:0000}", id);
		string filename = FILENAME_EVENT_DANCE_HALL + strID;
		string prefab = "EventDancehall_" + strID;
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/Prefabs/"+prefab;
			GameObject obj = Utility.CreateGameObjectAtPath( path, parent, false );
			ret(obj);
		}else{
			yield return StartCoroutine( LoadPrefabFromAssetBundle(filename, prefab, parent, ret) );	// 外部リソースを使用
		}
	}

	public IEnumerator LoadWorldMap( int id, Transform parent, Action<GameObject> ret )
	{
		string strID = string.Format("{0:00}", id);
		string filename = FILENAME_WORLDMAP + "00" + strID;
		string prefab = "WorldMap" + strID + "_UICenter";
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/"+prefab;
			GameObject obj = Utility.CreateGameObjectAtPath( path, parent, false );
			ret(obj);
		}else{
			yield return StartCoroutine( LoadPrefabFromAssetBundle(filename, prefab, parent, ret) );	// 外部リソースを使用
		}
	}

	public IEnumerator LoadArea( string prefab, Transform parent, Action<GameObject> ret )
	{
		if(prefab.Length != 6)
		{
			yield break;
		}
		
		string strArea = prefab.Substring(4, 2);

		string filename = FILENAME_AREA + strArea;
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/Prefabs/"+prefab;
			GameObject obj = Utility.CreateGameObjectAtPath( path, parent, false );
			ret(obj);
		}else{
			yield return StartCoroutine( LoadPrefabFromAssetBundle(filename, prefab, parent, ret) );	// 外部リソースを使用
		}
	}
	
	public IEnumerator LoadGuerrillaEventArea( int id, Transform parent, Action<GameObject> ret )
	{
		string strID = string.Format("{0:0000}", id);
		string filename = FILENAME_GUERRILLA + strID;
		string prefab = "Guerrilla_" + strID;
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/Prefabs/"+prefab;
			GameObject obj = Utility.CreateGameObjectAtPath( path, parent, false );
			ret(obj);
		}else{
			yield return StartCoroutine( LoadPrefabFromAssetBundle(filename, prefab, parent, ret) );	// 外部リソースを使用
		}
	}
	
	public IEnumerator LoadLevelData( string levelname, Action<Level> ret )
	{
		string[] split = levelname.Split("_"[0]);
		
		if(split==null)
		{
			yield break;
		}
		
		if(split[0].Length != 6)
		{
			yield break;
		}
		
		string bgm = split[0].Substring(3,3);
		string filename = FILENAME_LEVELDATA + "0" + bgm;
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/"+filename+"/"+levelname+".asset";
			Level level = Resources.LoadAssetAtPath<Level>(path);
			ret(level);
		}else{
			AssetBundle resource = null;
			yield return StartCoroutine( LoadAssetBundle( filename, (assetbundle) => resource = assetbundle, -1) );
			
			if(resource==null)
			{
				yield break;
			}
			
			Level level = resource.Load(levelname, typeof(Level)) as Level;
			ret(level);
		}
	}

	public Texture2D LoadTexture( string path )
	{
		Texture2D texture = null;
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			texture = Resources.LoadAssetAtPath<Texture2D>(path);
			if(texture==null)
			{
				Debug.LogWarning(path+" is not found.");
				return null;
			}
		}else{
			byte[] decode = DecodeFileElement(path);
			if(decode != null)
			{
				texture = new Texture2D(4, 4, TextureFormat.RGBA32, false);
				texture.LoadImage( decode );
			}
		}

		return texture;
	}

	public string LoadCSV( string filename )
	{
		string csv = string.Empty;
		
		if(Path.GetExtension(filename) == string.Empty)
		{
			filename += ".csv";
		}
		
		if(ApplicationSettings.Resource.m_LoadResources){	// 内部リソースを使用
			string path = "Assets/Resources_Additions/Additions/Text/"+filename;
			csv = Resources.LoadAssetAtPath<TextAsset>(path).ToString();
		}else{
			byte[] decode = DecodeFileElement(filename);
			if(decode != null)
			{
				csv = Encoding.UTF8.GetString( decode );
			}
		}
		return csv;
	}

	static public byte[] LoadBytes( string path )
	{
		if(!File.Exists(path))
		{
			return null;
		}

		var bytes = File.ReadAllBytes(path);
		return bytes;
	}

	static public IEnumerator LoadBytesAsync( string path, Action<byte[]> ret, int bufferSize = -1)
	{
		if(!File.Exists(path))
		{
			yield break;
		}
		
		FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
		int fileSize = (int)fs.Length;
		byte[] buf = new byte[fileSize];
		int remain = fileSize;
		int bufPos = 0;
		if(bufferSize < 0){
			bufferSize = Mathf.Max(fileSize/8, 1024*512);// 調整値がゲーム中のバッファリングの約一秒分になるように調整している
		}
		// 読み込んだデータを改めて返すことができないため、第二引数のretを使って一度別の領域にbufを退避しておく
		while(remain > 0)
		{
			int readSize = fs.Read(buf, bufPos, Mathf.Min(bufferSize, remain));
			bufPos += readSize;
			remain -= readSize;
			yield return null;
		}
		fs.Close();

		ret(buf);
	}
	
	public string LoadText( string path )
	{
		if(!File.Exists(path))
		{
			return string.Empty;
		}

		StreamReader sr = new StreamReader(path, Encoding.UTF8);
		string csv = sr.ReadToEnd();
		sr.Close();

		return csv;
	}

	protected byte[] DecodeFileElement( string filename )
	{
		string md5 = string.Empty;
		
		if(!m_FileList.TryGetValue( filename, out md5 ))
		{
			Debug.LogWarning(filename+" is not found.");
			return null;
		}

		byte[] fe = LoadBytes( RESOURCE_PATH + md5 );
		
		if(fe==null)
		{
			Debug.LogWarning(md5+" is not found. filename = "+filename);
			return null;
		}

		string key = string.Empty;
		
		if(!m_DecodeKeyList.TryGetValue( md5, out key ))
		{
			Debug.LogWarning(md5+" is not found.");
			return null;
		}
		
		fe = ResourceFileElement.Decode( fe, key, Path.GetExtension(filename) );
		return fe;
	}

	public static string CreateAccessoryIconPath(string filename)
	{
		filename += ".jpg";
		return ApplicationSettings.Resource.m_LoadResources ? "Assets/Resources_Additions/Additions/Units/Accessory/" + filename : filename;
	}
	
	public static string CreateCutinIconPath(string filename)
	{
		filename += ".png";
		return ApplicationSettings.Resource.m_LoadResources ? "Assets/Resources_Additions/Additions/Units/Cutin/" + filename : filename;
	}
	
	public static string CreateIconPath(string filename)
	{
		filename += ".png";
		return ApplicationSettings.Resource.m_LoadResources ? "Assets/Resources_Additions/Additions/Units/Icon/" + filename : filename;
	}
	
	public static string CreateItemIconPath(string filename)
	{
		filename += ".jpg";
		return ApplicationSettings.Resource.m_LoadResources ? "Assets/Resources_Additions/Additions/Units/Item/" + filename : filename;
	}

	public static string CreateGalmetroCardTexturePath(string filename)
	{
		filename += ".jpg";
		return ApplicationSettings.Resource.m_LoadResources ? "Assets/Resources_Additions/Additions/Events/GalmetroCards/Textures/" + filename : filename;
	}

	public void Clear()
	{
		bool bEnd = false;
		
		while(!bEnd)
		{
			bEnd = true;
			
			foreach(var cache in m_LoadCache)
			{
				if(cache.Key.IndexOf("Asset_AB")>=0)
				{
					continue;
				}

				if(cache.Key.IndexOf("Asset_AP")>=0)
				{
					continue;
				}

				if(cache.Key.IndexOf("Asset_CT")>=0)
				{
					continue;
				}

				cache.Value.Unload(true);
				m_LoadCache.Remove(cache.Key);
				bEnd = false;
				break;
			}
		}

		m_AnimationCache.Clear();
	}

	public void AllClear()
	{
		Dictionary<string, AssetBundle>.ValueCollection values = m_LoadCache.Values;
		foreach(AssetBundle bundle in values)
		{
			bundle.Unload(true);
		}

		m_LoadCache.Clear();
		m_AnimationCache.Clear();
	}

	public void CreateResourceDirectory()
	{
		if(!Directory.Exists(RESOURCE_PATH))
		{
			Directory.CreateDirectory(RESOURCE_PATH);
		}
	}
	
	public void DeleteResourcePath()
	{
		if(Directory.Exists(RESOURCE_PATH))
		{
			Directory.Delete(RESOURCE_PATH, true);
		}

		CreateResourceDirectory();
	}
}
