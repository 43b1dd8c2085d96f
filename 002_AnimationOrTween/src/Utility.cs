using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using Ionic.Zip;
using UnityEngine;

/*==============================================
 * Name     : Utility
 * Summary  : あると便利かもしれない静的メソッドの集まりのつもり
 *==============================================*/
public class Utility
{
	// DateTimeから見た1970/1/1のDateTime表現
	private static DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, 0);

	/*----------------------------------------------
	 * Name：ClearLocalTransform
	 * Desc：transform周り(位置,角度,スケール)を初期化する
	 *----------------------------------------------*/
	public static void ClearLocalTransform(Transform t)
	{
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}

	/*----------------------------------------------
	 * Name：CreateObject
	 * Desc：オブジェクトを作成し指定した親の下にぶら下げます
	 * args：
	 *       name       : 生成するオブジェクトの名前
	 *       parent     : 生成するオブジェクトをぶら下げる親
	 *       bClearForm : 親の下にぶら下げた時、位置や角度をリセットするかどうか 
	 * return：生成したオブジェクト
	*----------------------------------------------*/
	public static GameObject CreateObject(string name, Transform parent, bool bClearForm=true)
	{
		GameObject obj = new GameObject(name);
		SetParent(obj, parent, bClearForm);
		return obj;
	}

	/*----------------------------------------------
	 * Name：CreateGameObject
	 * Desc：プレハブを元にオブジェクト化を行い、
			親が指定してあればその下にぶら下げます
	 * args：
	 *       path       : プレハブが格納されているパス
	 *       parent     : 生成したオブジェクトをぶら下げる親オブジェクト
	 *       bClearLocalTransform : 親の下にぶら下げた時、seyParent内より 
	　　　　　　　　　　　　　　位置や角度をリセットするかどうか 
	 * return：生成に成功したらそのオブジェクトを返す
	*----------------------------------------------*/
	public static GameObject CreateGameObject(string path, Transform parent, bool bClearLocalTransform=false)
	{
		GameObject loadPrefab = LoadGameObject(path);
		if (loadPrefab == null)
			return null;

		GameObject createObj = UnityEngine.Object.Instantiate(loadPrefab) as GameObject;

		if (parent != null)
		{
			SetParent(createObj, parent, bClearLocalTransform);
		}

		return createObj;
	}

	public static GameObject CreateGameObjectAtPath(string path, Transform parent, bool bClearLocalTransform=false)
	{
		GameObject loadPrefab = LoadGameObjectAtPath(path);
		if (loadPrefab == null)
			return null;

		GameObject createObj = UnityEngine.Object.Instantiate(loadPrefab) as GameObject;

		if (parent != null)
		{
			SetParent(createObj, parent, bClearLocalTransform);
		}

		return createObj;
	}

	/*----------------------------------------------
	 * Name：AttachComponent
	 * Desc：指定したオブジェクトのComponentをAttachする
	 * args：
	 *       type : attachするComponentのType
	 *       target : attachするオブジェクト
	 * return：インスタンス化したComponent
	*----------------------------------------------*/
	public static Component AttachComponent(Type type, GameObject target)
	{
		if (target == null)
			return (Component)null;
		
		Component com = target.GetComponent(type);
		
		if (com == null)
		{
			com = target.AddComponent(type);
		}
		
		return com;
	}


	/*----------------------------------------------
	 * Name：AttachComponent
	 * Desc：指定したオブジェクトのComponentをAttachする
	 * args：
	 *       <Type> : attachするComponent
	 *       target : attachするオブジェクト
	 * return：インスタンス化したComponent
	*----------------------------------------------*/
	public static Type AttachComponent<Type>(GameObject target) where Type : Component
	{
		if (target == null)
			return (Type)null;
		
		Component com = target.GetComponent(typeof(Type));
		
		if (com == null)
		{
			com = target.AddComponent(typeof(Type));
		}
		
		return com as Type;
	}

	/*----------------------------------------------
	 * Name：GetChildGameObject
	 * Desc：parentオブジェクト直下にある流渡されたchildNameと一致するGameObject取得する
	 * args：
	 *       t : 親オブジェクトのTransform
	 *		childName : 取りたい子オブジェクトのname
	 * return：componentが見つかったらそのcomponentを返す
	*----------------------------------------------*/
	public static GameObject GetChildGameObject(Transform t, string childName)
	{
		if (t == null)
			return (GameObject)null;
		
		Transform child = t.FindChild(childName);
		
		if (child == null)
			return (GameObject)null;
		
		return child.gameObject;
	}

	/*----------------------------------------------
	 * Name：GetChildComponent
	 * Desc：parentオブジェクト直下にある流渡された子オブジェクトと一致するcomponentを取得する
	 * args：
	 *       t : 親オブジェクトのTransform
	 *		childName : 取りたいconponentを持っている子オブジェクトのname
	 * return：componentが見つかったらそのcomponentを返す
	*----------------------------------------------*/
	public static Type GetChildComponent<Type>(Transform t, string childName) where Type : Component
	{
		if (t == null)
			return (Type)null;
		
		Transform child = t.FindChild(childName);
		
		if (child == null)
			return (Type)null;
		
		return child.GetComponent(typeof(Type)) as Type;
	}

	/*----------------------------------------------
	 * Name：GetChildComponents
	 * Desc：parentオブジェクト直下にある子オブジェクトのcomponentと一致する子オブジェクトからのcomponentのリストを取得する
	 * args：
	 *       t : 親オブジェクトのTransform
	 *		childName : 取りたいconponentを持っている子オブジェクトのname
	 * return：componentが見つかったらそのcomponentを返す
	*----------------------------------------------*/
	public static Type[] GetChildComponents<Type>(Transform t, string childName) where Type : Component
	{
		if (t == null)
			return (Type[])null;
		
		Transform child = t.FindChild(childName);
		
		if (child == null)
			return (Type[])null;
		
		return child.GetComponentsInChildren<Type>(true);
	}

	/*----------------------------------------------
	 * Name：GetChildFromHierarchy
	 * Desc：Hierarchy内にある名前の一致するオブジェクトを探す
	 * args：
	 *       parent : 親オブジェクト
	 *		childName : Hierarchy内の子供から取ってきたい子供の名前
	 * return：名前の一致するオブジェクトを返す、見つからない場合はNULLを返す
	*----------------------------------------------*/
	public static Transform GetChildFromHierarchy(GameObject parent, string childName)
	{
		Transform[] childs = parent.GetComponentsInChildren<Transform>(true);
		foreach (Transform t in childs)
		{
			if (t.name == childName)
			{
				return t;
			}
		}
		return null;
	}

	/*----------------------------------------------
	 * Name：LoadGameObject
	 * Desc：指定したファイルパスが正しければゲームオブジェクトで返す
			( ".prefab"の拡張子は記入しなくていいです。)
	 * args：
	 *		path : プレハブのパス
	 * return：GameObject (存在しない場合はnullが返ります)
	*----------------------------------------------*/
	public static GameObject LoadGameObject(string path)
	{
		object loadObj = Resources.Load(path);
		if (loadObj == null)
		{
			Debug.LogWarning("Load Failed : " + path);
			return null;
		}
		return loadObj as GameObject;
	}

	public static GameObject LoadGameObjectAtPath(string path)
	{
		if(System.IO.Path.GetExtension(path)==string.Empty)
			path += ".prefab";

		GameObject loadObj = Resources.LoadAssetAtPath(path, typeof(GameObject)) as GameObject;
		if (loadObj == null)
		{
			Debug.LogWarning("Load Failed : " + path);
			return null;
		}
		return loadObj;
	}

	/// <summary>
	/// 引数に渡したTweenを再生
	/// </summary>
	/// <param name="tweens">
	/// A <see cref="UITweener[]"/>
	/// 再生対象のTween配列
	/// </param>
	/// <param name="tweenGroup">
	/// A <see cref="System.Int32"/>
	/// tween分別用グループ
	/// </param>
	public static IEnumerator PlayTween(UITweener[] tweens, int tweenGroup)
	{
		if (tweens == null)
			yield break;
		
		foreach (UITweener tween in tweens)
		{
			if (tween.tweenGroup != tweenGroup)
				continue;
			
			tween.ResetToBeginning();
			tween.Play(true);
		}
		
		foreach (UITweener tween in tweens)
		{
			if (tween.tweenGroup != tweenGroup)
				continue;
			
			while (tween.enabled == true)
				yield return 0;
		}
	}

	/// <summary>
	/// 引数に渡したTweenを再生
	/// /// </summary>
	/// <param name="tweens">
	/// A <see cref="UITweener[]"/>
	/// 再生対象のTween配列
	/// </param>
	/// <param name="bReverse">
	/// A <see cref="System.Boolean"/>
	/// Tweenを逆再生するかどうか
	/// </param>
	public static void PlayTween(UITweener[] tweens, bool bReverse=false)
	{
		if (tweens == null)
			return;

		foreach (UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			tween.Play(bReverse ? false : true);
		}
	}

	/// <summary>
	/// 引数に渡したTweenを再生
	/// /// </summary>
	/// <param name="tweens">
	/// A <see cref="UITweener"/>
	/// 再生対象のTween
	/// </param>
	/// <param name="bReverse">
	/// A <see cref="System.Boolean"/>
	/// Tweenを逆再生するかどうか
	/// </param>
	public static void PlayTween(UITweener tween, bool bReverse=false)
	{
		if (tween == null)
			return;

		tween.ResetToBeginning();
		tween.Play(bReverse ? false : true);
	}

	/// <summary>
	/// 引数に渡したobjについてるTweenを再生
	/// 再生対象のTweenが参照している子オブジェクトのTweenも再生
	/// </summary>
	/// <param name="obj">
	/// A <see cref="GameObject"/>
	/// Tweenを再生する対象のオブジェクト
	/// </param>
	/// <param name="bReverse">
	/// A <see cref="System.Boolean"/>
	/// Tweenを逆再生するかどうか
	/// </param>
	/// <param name="bRecursive">
	/// A <see cref="System.Boolean"/>
	/// サーチ再帰的に走査するかどうか
	/// </param>
	/// <param name="bSkip">
	/// A <see cref="System.Boolean"/>
	/// Tweenを即時実行し、完了状態にするか
	/// </param>
	public static void PlayTween(GameObject obj, bool bReverse = false, bool bRecursive = true, bool bSkip = false)
	{
		if (obj == null)
			return;

		UITweener[] tweens = obj.GetComponents<UITweener>();
		
		// 再生対象のTweenが存在したら再生
		if (tweens != null)
		{
			PlayTween(tweens, bReverse);

			if (bSkip == true)
			{
				float factor = bReverse ? 0.0f : 1.0f;
				for (int idx = 0; idx < tweens.Length; ++idx)
				{
					tweens[idx].tweenFactor = factor;
					tweens[idx].Sample(factor, true);
				}
			}
		}

		if (bRecursive == true)
		{
			// 子オブジェクトに対して再生関数を適用させる
			for (int idx = 0; idx < obj.transform.childCount; ++idx)
			{
				GameObject childObj = obj.transform.GetChild(idx).gameObject;
				PlayTween(childObj, bReverse, bRecursive, bSkip);
			}
		}
	}

	/// <summary>
	/// 引数に渡したTweenを完了状態にする
	/// </summary>
	/// <param name="obj">
	/// A <see cref="GameObject"/>
	/// Tweenを再生する対象のオブジェクト
	/// </param>
	/// <param name="bReverse">
	/// A <see cref="System.Boolean"/>
	/// Tweenを逆再生するかどうか
	/// </param>
	/// <param name="bRecursive">
	/// A <see cref="System.Boolean"/>
	/// サーチ再帰的に走査するかどうか
	/// </param>
	public static void SkipTween(GameObject obj, bool bReverse = false, bool bRecursive = true)
	{
		if (obj == null)
			return;

		// 再生対象のTweenが存在したら再生
		PlayTween(obj, bReverse, false, true);

		if (bRecursive == true)
		{
			// 子オブジェクトに対して再生関数を適用させる
			for (int idx = 0; idx < obj.transform.childCount; ++idx)
			{
				GameObject childObj = obj.transform.GetChild(idx).gameObject;
				PlayTween(childObj, bReverse, bRecursive, true);
			}
		}
	}

	/// <summary>
	/// 引数に渡したTweenを始まる前の状態に戻す
	/// </summary>
	/// <param name="obj">
	/// A <see cref="GameObject"/>
	/// 巻き戻す対象のオブジェクト
	/// </param>
	/// <param name="bRecursive">
	/// A <see cref="System.Boolean"/>
	/// サーチ再帰的に走査するかどうか
	/// </param>
	public static void RewindTween(GameObject obj, bool bRecursive = true)
	{
		if (obj == null)
			return;

		UITweener[] tweens = obj.GetComponents<UITweener>();
		
		// 再生対象のTweenが存在したら再生
		if (tweens != null)
		{
			for (int idx = 0; idx < tweens.Length; ++idx)
			{
				tweens[idx].tweenFactor = 0.0f;
				tweens[idx].Sample(0.0f, true);
			}
		}

		if (bRecursive == true)
		{
			// 子オブジェクトに対して再生関数を適用させる
			for (int idx = 0; idx < obj.transform.childCount; ++idx)
			{
				GameObject childObj = obj.transform.GetChild(idx).gameObject;
				RewindTween(childObj, bRecursive);
			}
		}
	}
	
	/// <summary>
	/// 引数に渡したTweenを実行されてるか調べる
	/// </summary>
	/// <param name="obj">
	/// A <see cref="GameObject"/>
	/// 調べる対象のオブジェクト
	/// </param>
	/// <param name="bRecursive">
	/// A <see cref="System.Boolean"/>
	/// サーチ再帰的に走査するかどうか
	/// </param>
	public static bool IsPlayTween(GameObject obj, bool bRecursive = true)
	{
		if (obj == null)
			return false;

		UITweener[] tweens = obj.GetComponents<UITweener>();
		if (tweens != null)
		{
			for (int idx = 0; idx < tweens.Length; ++idx)
			{
				if (tweens[idx].enabled)
					return true;
			}
		}
		
		if (bRecursive == true)
		{
			for (int idx = 0; idx < obj.transform.childCount; ++idx)
			{
				GameObject childObj = obj.transform.GetChild(idx).gameObject;
				if (IsPlayTween(childObj))
					return true;
			}
		}

		return false;
	}

	/// <summary>
	/// 親オブジェクトをObj内にセットする
	/// 親から見たセット後のTransform情報は
	/// bClearLocalTransformがtrueならリセットし、
	/// falseならセットする前の位置の表示になる
	/// </summary>
	/// <param name="obj">
	/// A <see cref="GameObject"/>
	/// </param>
	/// <param name="parent">
	/// A <see cref="Transform"/>
	/// </param>
	/// <param name="bClearLocalTransform">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public static void SetParent(GameObject obj, Transform parent, bool bClearLocalTransform = false)
	{
		Vector3 pos = obj.transform.localPosition;
		Quaternion rot = obj.transform.localRotation;
		Vector3 scale = obj.transform.localScale;

		obj.transform.parent = parent;

		// LocalTransformをレイアウトリセット
		if (bClearLocalTransform)
		{
			ClearLocalTransform(obj.transform);
		}
		else
		{
			obj.transform.localPosition = pos;
			obj.transform.localRotation = rot;
			obj.transform.localScale = scale;
		}
	}

	/// <summary>
	/// バイト文字を取得
	/// </summary>
	/// <param name="str">
	/// A <see cref="System.String"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public static int GetLenByte(string str)
	{
		int byteSize = 0;
		for (int i = 0; i < str.Length; i++)
		{
			char c = str[i];
			if (IsEn(c))
				byteSize++;
			else
				byteSize += 2;
		}
		return byteSize;
	}
	
	/// <summary>
	/// ひとまずのUTF-16を1,2バイトの半角or全角で計算
	/// </summary>
	/// <param name="c">
	/// A <see cref="System.Char"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// </returns>
	public static bool IsEn(char c)
	{
		if ((c >= (char)0x00) && (c <= (char)0x7f))
			return true;
		
		return false;
	}
	
	public static string LeftB(string str, int byteSize)
	{
		int index = 0;
		for (int i = 0; i < str.Length; i++)
		{
			char c = str[i];
			if (IsEn(c))
				index++;
			else
				index += 2;
			if (index > byteSize)
			{
				return str.Substring(0, i);
			}
		}
		return str;
	}
	
	/// <summary>
	/// クリック終了までコルーチン実行を延長
	/// </summary>
	public static IEnumerator ClickCoroutine()
	{
		while (Input.GetMouseButtonDown(0) == false)
			yield return 0;
		
		while (Input.GetMouseButtonUp(0) == false)
			yield return 0;
			
	}

	/// <summary>
	/// オブジェクトのレイヤー変更
	/// </summary>
	/// <param name="parent">
	/// A <see cref="GameObject"/>
	/// </param>
	/// <param name="name">
	/// A <see cref="System.String"/>
	/// </param>
	public static void SetLayer(GameObject parent, string name)
	{
		// 存在しなかったらreturn
		if (parent == null)
			return;
		
		int layer = LayerMask.NameToLayer(name);
		parent.layer = layer;
		
		Transform childs = parent.transform;
		
		for (int i = 0; i < childs.childCount; i++)
		{
			childs.GetChild(i).gameObject.layer = layer;
		}
	}

	/// <summary>
	/// 親オブジェクトの子供のUIWidget全てをUpdate
	/// </summary>
	/// <param name="parent">
	/// A <see cref="GameObject"/>
	/// </param>
	public static void UpdateUIWidget(GameObject parent)
	{
		UIWidget[] widgets = parent.GetComponentsInChildren<UIWidget>();
		for (int i = 0, max = widgets.Length; i < max; ++i)
			widgets[i].Update();
	}

	public static string ConvertNumberToDoubleByteString(long lNumber)
	{
		string ret = string.Empty;

		string strNumber = string.Format("{0}", lNumber);
		for(int i=0 ; i<strNumber.Length ; i++)
		{
			int index = strNumber[i] - (int)'0';

			string bainanString = "０１２３４５６７８９";
			ret += bainanString[index];
		}

		return ret;
	}

	public static void BindTransform(Transform parent, Transform child)
	{
		Vector3 pos = child.localPosition;
		Quaternion rot = child.localRotation;
		Vector3 scale = child.localScale;

		child.transform.parent = parent;

		child.localPosition = pos;
		child.localRotation = rot;
		child.localScale = scale;
	}
	
	/// <summary>
	/// 数字画像を配列にセットする
	/// </summary>
	/// <param name="num">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="sprites">
	/// A <see cref="UISprite[]"/>
	/// </param>
	public static void SetNumberSprites(long num, UISprite[] sprites, bool bFill = false)
	{
		long digitalNum = num;

		string spriteName;

		// スプライトの名前取得
		if (sprites.Length > 0)
		{
			spriteName = sprites[0].spriteName;
			
			// 記号部分を削る
			spriteName = spriteName.Remove(spriteName.Length - 1, 1);
		}
		else
		{
			return;
		}

		int[] arraySprites = new int[ sprites.Length ];

		for (int i = 0; i < arraySprites.Length; i++)
		{
			arraySprites[i] = 0;
		}
		
		// スプライトの上限を超えてたら整えてやる
		long powNum = (long)Mathf.Pow(10.0f, arraySprites.Length);
		if (digitalNum >= powNum)
		{
			digitalNum %= powNum;
		}

		// 数字に合わせて格納
		for (int i = 0; digitalNum > 0; ++i)
		{
			arraySprites[i] = (int)(digitalNum % 10);
			digitalNum /= 10;
		}

		// 表示桁数
		int digit = arraySprites.Length;

		if (bFill == false)
		{
			digit = GetNumberDigit(num);
		}

		for (int j = 0; j < arraySprites.Length; ++j)
		{
			if (j < digit)
			{
				sprites[j].spriteName = spriteName + ((int)arraySprites[j]);
				sprites[j].MakePixelPerfect();
				sprites[j].enabled = true;
			}
			else
			{
				sprites[j].enabled = false;
			}
		}
	}

	public static int GetNumberDigit(long num)
	{
		int digit = 1;
		int tmp = 10;
		while(true)
		{
			if (num / tmp <= 0)
				break;
			
			tmp *= 10;
			digit++;
		}

		return digit;
	}

	/// <summary>
	/// Get combined width of all numbers
	/// </summary>
	/// <param name="sprites">
	/// A <see cref="UISprite[]"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Single"/>
	/// </returns>
	public static float GetSpritesWidth(UISprite[] sprites)
	{
		float total = 0.0f;

		for (int i = 0; i < sprites.Length; ++i)
		{
			if (sprites[i].enabled)
			{
				total += sprites[i].width;
			}
		}
		
		return total;
	}

	public static float GetSyncCount()
	{
		float deltatime = Time.deltaTime * Application.targetFrameRate;
		deltatime = Mathf.Max(deltatime, 1);
		return deltatime;
	}

	public delegate void CB();
	public delegate void GetCB( object obj );
	public delegate void SelectCB( int select );

	/// <summary>
	/// アニメーションを最初から再生する
	/// </summary>
	/// <param name="obj">
	/// A <see cref="GameObject"/>
	/// </param>
	public static void ReplayAnimation(GameObject obj, string name = "")
	{
		if(obj == null)
			return;
		
		NGUITools.SetActive(obj, true);

		Animation anim = obj.GetComponent<Animation>();
		
		if(anim == null)
			return;
		
		anim.enabled = true;
		
		anim.Rewind();
		if(name == string.Empty)
		{
			anim.Play();
		}
		else
		{
			anim.Play(name);
		}
	}

	/// <summary>
	/// 自動再生アニメーションをリプレイ
	/// </summary>
	public static void ReplayAutoAnimation( GameObject obj )
	{
		if( obj == null )
			return;

		Animation anim = obj.GetComponent<Animation>();
		anim.playAutomatically = true;
		anim.enabled = true;

		NGUITools.SetActive( obj, false );
		NGUITools.SetActive( obj, true );
	}

    /// <summary>
    /// アニメーションが再生中かどうかを判別します
    /// </summary>
	/// <param name="obj">
	/// A <see cref="GameObject"/>
	/// </param>
	/// <param name="name">
	/// A <see cref="string"/>
	/// </param>
	public static bool IsPlayAnimation(GameObject obj, string name = "")
	{
		if(obj == null)
			return false;

		Animation anim = obj.GetComponent<Animation>();
		
		if(anim == null)
			return false;

		bool bResult = false;
		if(name == string.Empty)
		{
			bResult = anim.isPlaying;
		}
		else
		{
			bResult = anim.IsPlaying(name);
		}

		return bResult;
	}

	/// <summary>
	/// Hierarchy以下のアニメーションを停止する。
	/// SetAnimationSpeedを0fにするだけなので完璧ではないため注意
	/// </summary>
	/// <param name="obj">
	/// A <see cref="GameObject"/>
	/// </param>
	public static void StopAnimationHierarchy(GameObject obj)
	{
		Transform[] childs = obj.GetComponentsInChildren<Transform>(true);
		foreach(Transform child in childs)
		{
			GameObject tmp = child.gameObject;
			SetTweenPause(tmp.GetComponentsInChildren<UITweener>(), true);
			SetAnimationSpeed(tmp.GetComponentsInChildren<Animation>(), 0.0f);
		}
	}

	/// <summary>
	/// Hierarchy以下のアニメーションを再生する。
	/// SetAnimationSpeedを1fにするだけなので完璧ではないため注意
	/// </summary>
	/// <param name="obj">
	/// A <see cref="GameObject"/>
	/// </param>
	public static void ResumeAnimationHierarchy(GameObject obj)
	{
		Transform[] childs = obj.GetComponentsInChildren<Transform>(true);
		foreach(Transform child in childs)
		{
			GameObject tmp = child.gameObject;
			SetTweenPause(tmp.GetComponentsInChildren<UITweener>(), false);
			SetAnimationSpeed(tmp.GetComponentsInChildren<Animation>(), 1.0f);
		}
	}


	/// <summary>
	/// TweenのenableをBoolで一律で設定
	/// </summary>
	/// <param name="tweener">
	/// A <see cref="UITweener[]"/>
	/// </param>
	/// <param name="b">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public static void SetTweenEnabled(UITweener[] tweener, bool b)
	{
		if(tweener == null)
			return;

		for(int i=0 ; i<tweener.Length ; i++)
		{
			tweener[i].enabled = b;
		}
	}

	/// <summary>
	/// 一斉にPauseを設定したりする
	/// </summary>
	/// <param name="tweener">
	/// A <see cref="UITweener[]"/>
	/// </param>
	/// <param name="b">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public static void SetTweenPause(UITweener[] tweener, bool b)
	{
		if(tweener == null)
			return;
		
		for(int i=0 ; i<tweener.Length ; i++)
		{
		tweener[i].pause = b;
		}
	}

	/// <summary>
	/// 動いてるアニメーションの速度をセットする。
	/// 並行して動いてるアニメーションも影響を受ける
	/// 動いていないアニメーションは影響を受けない
	/// </summary>
	/// <param name="animation">
	/// A <see cref="Animation[]"/>
	/// </param>
	/// <param name="speed">
	/// A <see cref="System.Single"/>
	/// </param>
	public static void SetAnimationSpeed(Animation[] animation, float speed)
	{
		if(animation == null)
			return;
		
		for(int i=0 ; i<animation.Length ; i++)
		{
			foreach(AnimationState state in animation[i])
			{
				if(animation[i].IsPlaying(state.name))
				{
					state.speed = speed;
				}
			}
		}
	}
	
	/// <summary>
	/// 加重値の合計値から乱数を取ってきてランダムに選ぶ処理
	/// </summary>
	/// <param name="probs">
	/// A <see cref="System.Single[]"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Int32"/>
	/// </returns>
	public static int RandomChoose(float[] probs)
	{
		float total = 0.0f;
		
		foreach(float elem in probs)
		{
			total += elem;
		}
		
		float randomPoint = UnityEngine.Random.value * total;
		
		for(int i = 0; i < probs.Length; ++i)
		{
			if(randomPoint < probs[i])
			{
				return i;
			}
			else
			{
				randomPoint -= probs[i];
			}
		}
		
		return probs.Length - 1;
	}

	public static Vector3 GetWorldPosition(GameObject obj)
	{
		Vector3 ret = new Vector3();
		if(obj == null)
		{
			return ret;
		}
		ret += obj.transform.localPosition;
		for(Transform parent=obj.transform.parent ; parent != null ; parent=parent.transform.parent)
		{
			ret += parent.transform.localPosition;
		}
		return ret;
	}

	public static void WaitForTime( float time )
	{
		m_fTime = time;
	}
	public static bool IsWaitForTime()
	{
		if( m_fTime > 0.0f )
		{
			m_fTime -= Time.deltaTime;
		}
		return m_fTime > 0.0f ?  true : false;
	}

	static private float m_fTime;

	// 端末情報を取ってくる系
	public static string GetDeviceModel()
	{
		return SystemInfo.deviceModel;
	}
	public static string GetDeviceUniqueID()
	{
		string UUID = string.Empty;
		UUID = NativePlugin.GetBackupID();

		return UUID;
	}

	/// <summary>
	/// デバイスごとのIDを取得する
	/// </summary>
	/// <returns></returns>
	public static string GetUUID( string key = "UUID" )
	{
		string UUID = string.Empty;
		// 初回のみプレイヤー情報を作る
		if (PlayerPrefs.HasKey(key) == false)
		{
			UUID = Guid.NewGuid().ToString();
			PlayerPrefs.SetString(key, UUID);
		}
		else
		{
			UUID = PlayerPrefs.GetString(key);
		}

		return UUID;
	}

    /// <summary>
    /// プラットフォーム固有のUserIDを取得する
    /// </summary>
    /// <returns></returns>
    public static string GetPlatformUserID()
    {
        return NativePlugin.GetAndroidID();
    }

	public static string GetPlatformString()
	{
		return "android";
	}

	public static Constant.ePlatform GetPlatform()
	{
#if UNITY_ANDROID
		return Constant.ePlatform.ANDROID;
#elif UNITY_IPHONE
		return Constant.ePlatform.IOS;
#else
		return Constant.ePlatform.PC;
#endif
	}

    public static string GetPlatformVersion()
    {
        return NativePlugin.GetOperatingSystemVersion();
    }

	public static float SetStatusBarPadding()
	{
		return NativePlugin.SetStatusBarPadding();
	}
	
	/// <summary>
	/// 指定した整数の小数点以下~digit部分を出力する処理
	/// </summary>
	/// <param name="value">
	/// A <see cref="System.Double"/>
	/// </param>
	/// <param name="digit">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Double"/>
	/// </returns>
	public static int GetUnderDigitNumber(int value, int digit)
	{
		int temp = (int)Mathf.Pow(10.0f, digit);
		return value % temp;
	}

	public static double GetUnixTime(DateTime dateTime)
	{
		return (dateTime.ToUniversalTime() - UNIX_EPOCH).TotalMilliseconds;
	}

	/// <summary>
	/// バイナリデータ表示用
	/// </summary>
	/// <param name="data">
	/// A <see cref="System.Byte[]"/>
	/// </param>
	/// <param name="len">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.String"/>
	/// </returns>
	public static string Bin2Hex(byte[] data, int len = -1)
	{
		if (len < 0)
		{
			len = data.Length;
		}
		else
		{
			len = Mathf.Min(data.Length, len);
		}
		
		string result = string.Empty;
		
		for(int i = 0 ; i < len ; i++)
		{
			result += string.Format("{0:x02}", data[i]);
		}
		return result;
	}

	/// <summary>
	/// インストールされたパッケージ名を取得する
	/// </summary>
	public static string GetPackageName()
	{
		return NativePlugin.GetBundleIdentifier();
	}

	/// <summary>
	/// URLから画像を取ってくるやつ
	/// テクスチャの破棄は本人にでも。
	/// </summary>
	/// <param name="url"></param>
	/// <param name="obj"></param>
	/// <returns></returns>
	public static IEnumerator LoadPicture(string url, GameObject obj)
	{
		if (obj == null)
			yield break;

		UITexture texture = obj.GetComponent<UITexture>();
		if (texture == null)
			yield break;

		WWW www = new WWW(url);
		yield return www;
 
		if (www.error != null)
		{
			Debug.LogWarning(url != null ? url : string.Empty);
			Debug.LogWarning(www.error);
			www.Dispose();
			yield break;
		}

		if (www.texture == null)
		{
			www.Dispose();
			yield break;
		}

		texture.mainTexture = null;

		// リソースを解放
		Resources.UnloadUnusedAssets();

		texture.mainTexture = www.texture;
		texture.MakePixelPerfect();
		www.Dispose();

		yield break;
	}
}
