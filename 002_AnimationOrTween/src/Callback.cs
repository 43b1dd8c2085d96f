/*
 * Base for objects that expose three overridable coroutine steps (pre-execute, execute and
 * post-execute), each empty by default, on top of the pause handling it inherits.
 */
using UnityEngine;
using System.Collections;

//---------------------------
/// <summary>
/// Callback
/// </summary>
public abstract class Callback : BaseMonoBehaviour {

    /// <summary>前処理</summary>
	public virtual IEnumerator Callback_PreExecute(object[] args = null)
	{
		yield break;
	}

    /// <summary>実行</summary>
    public virtual IEnumerator Callback_Execute(object[] args = null)
	{
		yield break;
	}

    /// <summary>完了</summary>
    public virtual IEnumerator Callback_PostExecute(object[] args = null)
	{
		yield break;
	}
};
