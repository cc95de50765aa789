/*
 * Generic persistent singleton for components. Instance first looks for an existing T in the
 * scene. If none exists, it adds T to App.Behaviour's GameObject. Awake keeps the first instance
 * and destroys the objects of later ones.
 */
using UnityEngine;

public class UnitySingletonPersistent<T> : MonoBehaviour where T : Component
{
	protected static T _instance;
    
    public static T Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType(typeof(T)) as T;
                
                if (_instance == null)
                {
                    GameObject singleton = App.Behaviour.gameObject;
                    _instance = singleton.AddComponent<T>();                    
                }
            }
            return _instance;
        }
    }
    
    protected virtual void Awake()
	{
		// DontDestroyOnLoad runs before the duplicate check, so even a duplicate is marked before
		// it is destroyed.
		DontDestroyOnLoad(gameObject);     
               
		if(_instance == null)
        {
            _instance = this as T;
        }
        else
        {
            // This destroys the entire GameObject, not just the component, so any other components
            // on it go too.
            Destroy(gameObject);
        }
	}
}
