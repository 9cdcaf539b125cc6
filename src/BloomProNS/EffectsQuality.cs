/*
 * Four effect quality levels, ordered from High down to Fastest.
 */
using UnityEngine;
 
namespace BloomProNS
{
    public enum EffectsQuality
    { High, Normal, Fast, Fastest }
}
