/*
 * Base class for stage backgrounds. Initialize runs the overridable Setup coroutine, and the class
 * caches every object tagged Stage so it can toggle their visibility or destroy them along with
 * this component.
 */
using UnityEngine;
using System.Collections;

public class Background : BaseMonoBehaviour
{
    protected GameObject[] m_aObjects = null;

	public virtual IEnumerator Initialize()
	{
		yield return StartCoroutine(Setup());
		yield break;
	}

	// Loading処理.
	protected virtual IEnumerator Setup()
	{
		yield break;
	}
    
    /// <summary>
    /// キャッシュにオブジェクト情報を登録します.
    /// </summary>
    protected void UpdateObjectCache()
    {
        // The search runs only once, so objects tagged Stage after the first call are never
        // included.
        if( m_aObjects != null ) {
            return;
        }

        m_aObjects = GameObject.FindGameObjectsWithTag( "Stage" );
    }
    
    /// <summary>
    /// キャッシュからオブジェクトを取得して表示状態を設定します.
    /// </summary>
    /// @param b 表示状態
    public void SetVisible( bool b )
    {
        UpdateObjectCache();

        if( m_aObjects == null ) {
            return;
        }

        for( int ii = 0; ii < m_aObjects.Length; ++ii ) {
            m_aObjects[ii].SetActive( b );
        }
    }

    /// <summary>
    /// 自身が破棄される時に呼ばれます.
    /// </summary>
    void OnDestroy()
    {
        // The lookup also runs here if SetVisible was never called, so the stage objects are
        // destroyed together with this background.
        UpdateObjectCache();

        if( m_aObjects == null ) {
            return;
        }

        for( int ii = 0; ii < m_aObjects.Length; ++ii ) {
            Object.Destroy( m_aObjects[ii] );
        }
    }
}
