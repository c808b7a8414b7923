using UnityEngine;

// CLASS TEMPLATE
public class GenericSingletonClass<T> : MonoBehaviour where T : Component
{
    private static T instance;
    public static T Instance
    {
        get
        {
            // Lazily resolved: an instance already in the scene is reused first, otherwise a new
            // object named after T is created.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject obj = new GameObject();
                    obj.name = typeof(T).Name;
                    instance = obj.AddComponent<T>();
                }
            }
            return instance;
        }
       
    }
    public virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // A later copy destroys itself, so only the first instance survives scene loads; the
        // instance that Instance already found before its Awake is that first one.
        if (instance == null)
        {
            instance = this as T;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
}
