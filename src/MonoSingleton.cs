using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each T has one instance, parented under a persistent "_Managers" object and kept across scene
/// loads; Initial runs once per instance creation.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
    private static readonly string MANAGERS_NAME = "_Managers";

    /// <summary> Singleton </summary>
    private static T ms_Instance = null;

    protected abstract void Initial();

    protected abstract void Destroy();

    protected virtual void Awake() { }

    /// <summary> Mono Death </summary>
    protected virtual void OnDestroy()
    {
        Destroy();

        // Clearing the reference lets the next Get build or find a fresh instance. A destroyed copy
        // that is not the instance leaves it in place.
        if (ms_Instance == this)
        {
            ms_Instance = null;
        }
    }

    //靜態方法，函式名稱是固定的
    protected static string UseResourcePrefabPath()
    {
        return null;
    }

    //靜態方法，創建Instance
    public static T Get()
    {
        if (ms_Instance == null)
        {
            // Exactly one scene copy is adopted as is; zero or several fall through, and several
            // are all destroyed before a new one is built.
            T[] instances = FindObjectsOfType<T>();

            // 初始化 - 因為 Unity 的場景中物件們，在 Start 時是隨機初始化的。
            // 使用 MonoSingleton.Get() 產生時，就會觸發 Initial()
            // 而此動作會和實際場景中的同類殘留物產生衝突
            if (instances.Length == 1)
            {
                DontDestroyOnLoad(instances[0].gameObject);

                ms_Instance = instances[0];

                ms_Instance.Initial();

                return ms_Instance;
            }

            // 在 Singleton 已被使用的情況下，清除殘留物必存場景中的物件
            foreach (T instance in instances)
            {
                Destroy(instance.gameObject);
            }

            // 確認父 GameObject MANAGER(Singleton 專用 GameObject) 是否存在
            GameObject managerTF = GameObject.Find(MANAGERS_NAME);

            if (managerTF == null)
            {
                managerTF = new GameObject(MANAGERS_NAME);
                DontDestroyOnLoad(managerTF);
            }

            Type type = typeof(T);

            // Found by name through reflection, so a subclass supplies its prefab path by
            // declaring its own static non-public method with this exact name.
            MethodInfo method = type.GetMethod("UseResourcePrefabPath", BindingFlags.Static | BindingFlags.NonPublic);

            string str = method == null ? null : method.Invoke(null, null) as string;

            GameObject resource = str == null ? null : Resources.Load<GameObject>(str);

            // 自動將 Singleton 設置為 MANAGER 的子物件，以維持視圖環境的Index
            GameObject gameObject = resource == null ? new GameObject(type.ToString()) : Instantiate(resource);

            gameObject.transform.SetParent(managerTF.transform);

            DontDestroyOnLoad(gameObject);

            // A loaded prefab may already carry T; otherwise the component is added to the new
            // object.
            ms_Instance = (gameObject.GetComponent<T>() != null ?
                gameObject.GetComponent<T>() : gameObject.AddComponent<T>());

            ms_Instance.Initial();
        }

        return ms_Instance;
    }
}
