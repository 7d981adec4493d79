/*
 * Holds a list of clips as a reusable asset and chooses one from it. The first GetClip overload
 * uses the selection type, the second takes an index, and the third maps a velocity onto the list.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Sound", menuName = "ElmeRo/Audio Group", order = 1)]
public class AudioGroup : ScriptableObject {
    public enum Type {
        One,
        Random,
        Sequence,
        Velocity
    }

    public enum PlaybackType {
        Loop,
        PingPong
    }

    public Type type;
    public PlaybackType playbackType;
    public bool reverse = false;
    public float minVelocity = 0;
    public float maxVelocity;
    public AudioClip[] clipList;

    /// <summary>
    /// Only Random gives a varying index. All other types, and an empty or null list, give 0.
    /// </summary>
    public int GetClipIndex() {
        if (clipList == null || clipList.Length == 0) {
            return 0;
        } else
            switch (type) {
                case Type.One:
                    return 0; //return first clip
                case Type.Random:
                    return GetRandomId();
                case Type.Sequence:
                    return 0;
                case Type.Velocity:
                    return 0;
            }
        return 0;
    }

    public AudioClip GetClip() {
        if (clipList == null || clipList.Length == 0) {
            return null;
        } else {
            return clipList[GetClipIndex()];
        }
    }

    public AudioClip GetClip(int id) {
        // An id past either end is pulled back in range. With 3 clips, 5 becomes 2 and -1 becomes
        // 0.
        id = Mathf.Clamp(id, 0, clipList.Length - 1);
        return clipList[id];
    }

    public AudioClip GetClip(float velocity) {
        var inverseLerp = 0f; // assume 0 for now, so we avoid nulls
        var lastClipIndex = clipList.Length - 1;

        // Check error condition - divide by zero prevention
        if (minVelocity - maxVelocity != 0)
            inverseLerp = Mathf.InverseLerp(minVelocity, maxVelocity, velocity);

        // InverseLerp clamps to 0..1, so the index stays in range. With min 0, max 10, velocity 5
        // and 5 clips: 0.5 × 4 = 2, giving clipList[2]. The cast truncates, so 2.8 becomes 2, and
        // the last clip is reached only at velocity >= max.
        var clipPosition = Mathf.Lerp(0, lastClipIndex, inverseLerp);
        return clipList[(int) clipPosition];
    }

    private int GetRandomId() {
        // The integer Range excludes its upper bound, so every index from 0 to Length-1 can be
        // drawn.
        return Random.Range(0, clipList.Length);
    }
}
