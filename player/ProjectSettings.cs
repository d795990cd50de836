// The project's settings that the start gives the engine (Unity keeps them in the project, which is not
// here), as the code relies on them:
// - the 2D layer collision matrix: the battle's range detectors and shots sit on layers 11 (hero side)
//   and 13 (enemy side) and look only for the entities' main colliders on layers 12 (heroes) and 14
//   (enemies) (RangeDetector.CollisionLayer; RangeDetector takes every collider it touches to sit two
//   levels below an Entity);
// - component types that the missing art never holds, so a placeholder answers GetComponent for them
//   with null: AutoDestroy (a timer that removes its object; AssetFactory moves a prefab's own one to the
//   prefab's proxy, so a made-up one would remove every pooled asset's original).
using UnityEngine.StandIn;

public static class ProjectSettings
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
        Runtime.NeverBlank(typeof(AutoDestroy));
    }
}
