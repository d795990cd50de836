// The project's 2D physics settings that the start gives the engine (Unity keeps them in the project's
// settings, which are not here): the layer collision matrix, as the code relies on it. The battle's
// range detectors and shots sit on layers 11 (hero side) and 13 (enemy side) and look only for the
// entities' main colliders on layers 12 (heroes) and 14 (enemies) (RangeDetector.CollisionLayer;
// RangeDetector takes every collider it touches to sit two levels below an Entity).
using UnityEngine.StandIn;

public static class PhysicsSettings
{
    public static readonly int[] DetectorLayers = { 11, 13 };
    public static readonly int[] EntityLayers = { 12, 14 };

    public static void Apply()
    {
        foreach (int detector in DetectorLayers)
        {
            for (int layer = 0; layer < 32; layer++)
            {
                if (System.Array.IndexOf(EntityLayers, layer) < 0)
                {
                    Runtime.IgnoreLayerCollision(detector, layer);
                }
            }
        }
    }
}
