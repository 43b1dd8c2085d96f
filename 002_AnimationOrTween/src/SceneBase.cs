/*
 * Base for each scene: a subclass implements the Setup and Execute coroutines, and this class
 * keeps shared scene state. That state includes an optional override for the next scene and the
 * network request that OnDestroyCB destroys. Initialize must run first, to reset the override to
 * Invalid and to parent the scene under the SceneManager object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//---------------------------
/// <summary>
/// Scene毎のBase
/// </summary>
public abstract class SceneBase : BaseMonoBehaviour {

    //----------------
    protected NetworkRequest m_NetworkRequest; 	// 通信用

    protected NetworkManager.eAPI m_eAPI;
    /// <summary>
    /// Invalid means no override; IsOverrideNextScene tests against it.
    /// </summary>
    protected SceneManager.eScene m_eOverrideNextScene;     // 強制的に次のシーンを変更する

    public abstract IEnumerator Setup(Hashtable args);	//前処理

    public abstract IEnumerator Execute(Hashtable args);	//実行

    //-------------------

    /// <summary>
    /// 強制的に次のシーンを変更
    /// </summary>
    public void SetOverrideNextScene(SceneManager.eScene scene)
    {
        m_eOverrideNextScene = scene;
    }

    /// <summary>
    /// 強制的に次のシーンを変更しているかのチェック
    /// </summary>
    public SceneManager.eScene GetOverrideNextScene()
    {
        return m_eOverrideNextScene;
    }

    public void Initialize()
    {
        m_eOverrideNextScene = SceneManager.eScene.Invalid;

        transform.parent = SceneManager.Instance.transform;
    }

    protected void SetupButton(GameObject obj)
    {
        SetupButton(obj, false);
    }

    protected void SetupButton(GameObject obj, bool includeInactive)
    {
        // Every UIButtonMessage under obj is redirected to call OnButton on this scene's object;
        // the one-argument overload skips inactive children.
        UIButtonMessage[] uiButtonMessages = obj.GetComponentsInChildren<UIButtonMessage>(includeInactive);

        foreach (UIButtonMessage e in uiButtonMessages)
        {
            e.target = this.gameObject;
            e.functionName = "OnButton";
        }
    }

    protected GameObject LoadGameObject(string path)
    {
        object asset = Resources.Load(path);
        if (asset == null)
        {
            Debug.LogWarning("Load Failed : " + path);
            return null;
        }

        // This is also null, with no warning, when the asset exists but is not a GameObject.
        return asset as GameObject;
    }

    public virtual IEnumerator OnTransitionCB(SceneManager.eScene next)
    {
        yield break;
    }

    public bool IsOverrideNextScene()
    {
        if (m_eOverrideNextScene != SceneManager.eScene.Invalid)
        {
            return true;
        }

        return false;
    }

    public virtual IEnumerator OnDestroyCB()
    {
        Destroy(m_NetworkRequest);
        yield break;
    }

    /// <summary>
    /// フレーム数を取得
    /// </summary>
    public virtual int GetDefaultFPS()
    {
        // Default frame count of 30 unless a scene overrides it.
        return 30;
    }
};
