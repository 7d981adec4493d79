/*
 * Static random helpers built on UnityEngine.Random, plus one method that uses a seeded
 * System.Random so its results repeat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rennotra.Math {
    public class Rand {
        public static bool Bool(float trueChance = 0.5f) => UnityEngine.Random.value < trueChance;

        /// <summary>
        /// Picks a point in the local cube spanning -0.5 to 0.5 on each axis, and TransformPoint
        /// applies the transform's scale, rotation and position to it.
        /// </summary>
        public static Vector3 RandomInsideTransform(Transform trans) {
            var insideOf01 = RandomInsideBox(Vector3.one);
            var globalPos = trans.TransformPoint(insideOf01);
            return globalPos;
        }
        /// <summary>
        /// Each axis is drawn from the full size and then halved, so size (2, 4, 6) gives x in
        /// -1..1, y in -2..2 and z in -3..3.
        /// </summary>
        public static Vector3 RandomInsideBox(Vector3 size) {
            var point = new Vector3(UnityEngine.Random.Range(-size.x, size.x), UnityEngine.Random.Range(-size.y, size.y), UnityEngine.Random.Range(-size.z, size.z));
            return point * 0.5f;
        }
        public static Vector3 RandomInsideBox(Vector3 size, Quaternion rot) {
            var insideOfRot = RandomInsideBox(size);
            return rot * insideOfRot;
        }

        /// <summary>
        /// The default seed of 0 gives the same list on every call, and Next excludes max, so count
        /// 3 with max 5 gives three distinct values from 0 to 4.
        /// </summary>
        public static List<int> GetRandomIndexes(int count, int max, int min = 0, int seed = 0) {
            var rand = new System.Random(seed);
            if (count > System.Math.Abs(max - min)) return null;
            List<int> list = new List<int>();
            int j = 0;
            while (j < count) {
                int index = rand.Next(min, max);
                // A duplicate draw does not advance j, so the loop repeats until enough distinct
                // values are found.
                if (list.Contains(index))
                    continue;
                list.Add(index);
                j++;
            }
            return list;
        }

        public static int MinusOrPlusOne() {
            if (UnityEngine.Random.value > 0.5f) {
                return -1;
            } else {
                return 1;
            }
        }
    }
}
