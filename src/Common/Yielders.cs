/*
 * Keeps one shared WaitForEndOfFrame that coroutines can yield again and again.
 */
using UnityEngine;

namespace Common
{
    public class Yielders
    {
        static public readonly WaitForEndOfFrame EndOfFrame = new WaitForEndOfFrame();
    }
}
