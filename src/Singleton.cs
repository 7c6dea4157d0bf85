using UnityEngine;

public static class Singleton<T> where T : MonoBehaviour {

    /// <summary>
    /// The scene's T, made on a new GameObject when the scene has none, and kept across scene loads.
    /// </summary>
    public static T Instance
    {
        get
        {
            T instance = Object.FindObjectOfType<T>();
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
            }
            Object.DontDestroyOnLoad(instance.gameObject);
            return instance;
        }
    }
}
