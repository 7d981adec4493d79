using Rennotra.Misc;
using UnityEngine;

/// <summary>
/// Use it to instantiate a set of prefab when scene loads<br />
/// Useful for: UI, vs, systems, etc
/// </summary>
public class AssetPreloader : MonoBehaviour
{
    public enum DisposeType { Disable, Destroy, KeepOriginalState }
    public GameObject[] prefabs;
    /// <summary>
    /// Type of action after instantiate has been done<br />
    /// Disable - deactivate gameObject (SetActive(false))<br />
    /// Destroy - destroyed (if you need to copy only)<br />
    /// Keep - keeps ones original state
    /// </summary>
    public DisposeType disposeType;
    /// <summary>
    /// Static, so the prefabs are spawned once per run, across every preloader and scene load.
    /// </summary>
    public static bool assetsLoaded;

    void OnEnable()
    {
        // When assets are already loaded, this object is not marked DontDestroyOnLoad and goes
        // away with its scene.
        if (!assetsLoaded)
        {
            GameObject root = new GameObject("Prefabs");
            root.transform.SetParent(transform);
            foreach (GameObject go in prefabs)
            {
                if (go != null)
                {
                    // Read from the prefab so KeepOriginalState can restore it, because the
                    // callback makes each copy inactive.
                    bool active = go.activeSelf;
                    GameObject instance = GO.Instantiate(go, t =>
                        {
                            t.SetActive(false);
                        });
                    instance.transform.SetParent(root.transform);
                    switch (disposeType)
                    {
                        case DisposeType.Disable:
                        instance.SetActive(false);
                        break;

                        case DisposeType.Destroy:
                        // Unity defers Destroy to the end of the frame, so the copy exists until
                        // then.
                        Destroy(instance);
                        break;

                        case DisposeType.KeepOriginalState:
                        instance.SetActive(active);
                        break;
                    }
                }
            }
            // Unity applies DontDestroyOnLoad only to root objects. The Prefabs root survives as a
            // child of this object.
            DontDestroyOnLoad(gameObject);
            assetsLoaded = true;
        }
    }

    }
