/*
 * Gives each component type T one shared instance. Instance finds an existing T in the scene, or
 * creates a GameObject that carries one. Awake removes only the duplicate component, not its
 * GameObject.
 */
using UnityEngine;



public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
			    
				if (instance == null)
				{
					instance = new GameObject("_" + typeof(T).ToString(), typeof(T)).GetComponent<T>();
				}
			}
			return instance;
		}
	}

	protected virtual void Awake ()
	{
		if (instance == null)
		{
			instance = this as T;
		}
		else
		{
            Destroy(this);
            return;
		}
	}
}
