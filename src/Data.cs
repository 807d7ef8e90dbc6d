/*
 * Holds the layer numbers that scripts share for information objects and player collision.
 */
using UnityEngine;

public static class Data
{
    public static class GameLayers
    {
        public static int InformationObjectLayer = 11;
        public static int PlayerCollisionLayer = 16;
    }
}
