/*
 * Coin flip that returns true when Random.value exceeds 0.5.
 */
using System;
using UnityEngine;

namespace Lib
{
    public class RND
    {
        public static bool FlipCoin()
        {
            float r = UnityEngine.Random.value;
            return (r > 0.5);
        }

    }
}
