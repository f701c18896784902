using UnityEngine;

namespace AssetBundles
{
    /// <summary>
    /// instance is the component that woke last.
    /// </summary>
    public class BaseISingleton<T> : MonoBehaviour where T : BaseISingleton<T>
    {
        public static T instance;

        protected virtual void Awake()
        {
            instance = (T)this;
        }
    }
}
