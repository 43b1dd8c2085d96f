/*
 * Keeps one shared component per subclass T: Instance returns the cached object or has
 * CreateInstance find one in the scene or build a GameObject carrying T. Awake registers the first
 * instance, and OnDestroy or OnApplicationQuit clear the cache only for that registered object.
 */
using UnityEngine;

public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
{
	static T m_Instance = null;

	public static T Instance
	{
		get	
		{
			if (m_Instance != null)	return m_Instance;
			CreateInstance();
			
			return m_Instance;
		}
	}

	public static void CreateInstance()
	{
		System.Type thisType = typeof(T);
		
		T instance = GameObject.FindObjectOfType(thisType) as T;
		if (instance == null)
		{
			string	className	= thisType.ToString();
			GameObject obj = new GameObject(className, thisType);
			instance = obj.GetComponent<T>();
			if (instance == null)
			{
				Debug.LogError("Problem during the creation of " + className, obj);
			}
		}
		else
		{
			Initialize(instance);
		}
	}

	static void Initialize (T instance)
	{
		if (m_Instance == null) 
		{
			m_Instance = instance;
		}
		else if (m_Instance != instance)
		{
			// A later duplicate loses its whole GameObject at once, not just this component.
			DestroyImmediate(instance.gameObject);
		}
	}
	
	static void Destroyed (T instance) 
	{
		if (m_Instance == instance) m_Instance = null;
	}
	
	protected virtual void Awake ()
	{
		Initialize (this as T);
	}
	
	void OnDestroy () { Destroyed(this as T); }
	void OnApplicationQuit () { Destroyed(this as T); }

	protected SingletonMonoBehaviour() {}
}
