/*
 * Gives each MonoBehaviour type T one shared instance: the getter reuses a scene object of type T,
 * or creates one kept across scene loads.
 */
using UnityEngine;

public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;
	public static T Instance
	{
		get
		{
			if(instance == null) { 
				instance = FindObjectOfType<T>();
                if(instance == null)
                {
					GameObject obj = new GameObject(typeof(T).Name);
					instance = obj.AddComponent<T>();
					DontDestroyOnLoad(obj);
				}
			}
			return instance;
		}
	}
}
