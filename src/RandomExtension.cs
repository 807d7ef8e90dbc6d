using UnityEngine;
using System;


public static class RandomExtension
{
    /// <summary>
    /// Gets a float in the range of [min max]
    /// </summary>
    public static float Next(this System.Random rand, float min, float max)
    {
        return (float)(min + (rand.NextDouble() * (max - min)));
    }

    /// <summary>
    /// Gets a int in the range of [min max] based on a probability distribution for smooth transitions (pseudo sigma curve)
    /// </summary>
    /// <param name="bias">Defines a smooth derivation between 1 (linear transition) and infinite (equal to rounding) </param>
    public static int NextSigma(this System.Random rand, int min, int max, int bias = 10)
    {
        return Mathf.RoundToInt(
               min + 1f / (1f + Mathf.Exp(-(rand.Next(0f, 1f) - .5f) * bias)) * (max - 1 - min)
               );
    }

    /// <summary>
    /// Shuffles the array IN PLACE
    /// </summary>
    public static void Shuffle<T>(this System.Random rng, T[] array)
    {
        int n = array.Length;
        while (n > 1)
        {
            int k = rng.Next(n--);
            T temp = array[n];
            array[n] = array[k];
            array[k] = temp;
        }
    }

    public static int[] RandomizedIndices(this System.Random rand, int min, int max)
    {

        int[] arr = new int[max - min];
        for (int i = min; i < max; i++)
        {
            arr[i - min] = i;
        }

        rand.Shuffle(arr);
        return arr;
    }

}
