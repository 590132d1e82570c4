/*
 * Adds GetOrAddComponent, which returns the GameObject's existing component of type T, or adds and
 * returns a new one when none is found.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public static class GameObjectExtensions
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject)
            where T : UnityEngine.Component
        {
            T component = gameObject.GetComponent<T>();
            if (component != null)
            {
                return component;
            }
            else
            {
                return gameObject.AddComponent<T>();
            }
        }
    }
}
