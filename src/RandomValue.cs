/*
 * Serializable min/max range that returns a random float between its bounds.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RandomValue
{
    public RandomValue()
    {
        
    }
    public float min;
    public float max;
    
    public float GetValue()
    {
        return UnityEngine.Random.Range(min, max);
    }
}
