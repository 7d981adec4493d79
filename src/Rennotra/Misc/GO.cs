/*
 * Clones a GameObject or Component while its source is switched inactive, so the clone starts
 * inactive and its Awake waits until the optional callback has run on it; afterwards the source
 * and the clone both get the source's earlier active flag.
 */
using UnityEngine;

namespace Rennotra.Misc
{
    public static class GO
    {
        public static T Instantiate<T>(T unityObject, System.Action<T> beforeAwake = null) where T : UnityEngine.Object
        {
            GameObject gameObject = unityObject as GameObject;
            Component component = unityObject as Component;

            if (gameObject == null && component != null)
                gameObject = component.gameObject;

            bool original = false;
            if (gameObject != null)
            {
                original = gameObject.activeSelf;
                gameObject.SetActive(false);
            }

            T clone = UnityEngine.Object.Instantiate<T>(unityObject);

            // If cloning yields null, the exception is thrown before the source's active flag is
            // put back.
            if (clone == null)
                throw new System.Exception("Failed to instantiate Object " + unityObject);

            if (beforeAwake != null)
                beforeAwake(clone);

            if (gameObject != null)
                gameObject.SetActive(original);

            gameObject = clone as GameObject;
            component = clone as Component;

            if (gameObject == null && component != null)
                gameObject = component.gameObject;

            if (gameObject != null)
                gameObject.SetActive(original);

            return clone;
        }
    }
}
