// Stand-in for the Unity engine: components, their Awake, and coroutines that wait out WaitForSeconds.
using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        /// <summary>
        /// Unity steps coroutines on the main thread per frame; this stub runs them on a pool
        /// thread.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Task.Run(() =>
            {
                while (routine.MoveNext())
                {
                    Thread.Sleep(TimeSpan.FromSeconds((routine.Current as WaitForSeconds)?.Seconds ?? 0));
                }
            });
        }
    }

    public class WaitForSeconds(float seconds)
    {
        internal float Seconds { get; } = seconds;
    }

    public class GameObject
    {
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var component = new T();
            typeof(T).GetMethod("Awake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
            return component;
        }
    }
}
