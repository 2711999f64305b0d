using UnityEngine;

/// <summary>
/// Generates park regions consisting of randomly placed meshes over the terrain below.
/// </summary>
public class ParkPropGenerator : MonoBehaviour
{

    /* The chance that a prefab is instantiated in a given region */
    public float chance = 0.5f;

    /* dimensions of the area that will be populated with planes
     * start starts along -z axis as left / x axis; end ends along (+z axis) as up / z axis 
     */
    /* the lowering of these values spawns in more trees, and vice versa */
    public float startGen = -2.3f;
    public float endGen = 2.5f;

    /* the distance between each y or x coordinate in the grid. */
    /* the lowering of these values spawns in more trees, and vice versa */
    public float genDelta = 0.23f;

    /* the magnitude of the noise used on the y values for noisy basic spacing */
    public float noiseOffset = 0.1f;
    public GameObject[] parkPrefabs;

    /* Called when the park region is first loaded */
    void Start()
    {
        // Both axes step from startGen to endGen by genDelta. The defaults give about 21 steps
        // each, so about 441 cells, each filled with probability chance. genDelta must be positive
        // or the loops never end.
        for (float i = startGen; i <= endGen; i += genDelta)
            for (float j = startGen; j <= endGen; j += genDelta)
            {
                if (Random.Range(0, 1f) <= chance)
                {
                    // With int bounds, Random.Range excludes the upper bound, so every index is
                    // valid. An empty array throws.
                    GameObject child = Instantiate(parkPrefabs[Random.Range(0, parkPrefabs.Length)]);
                    child.transform.SetParent(transform);
                    // The position is local, so props sit at y 0 relative to this object, with up
                    // to noiseOffset of jitter on each axis.
                    child.transform.localPosition = new Vector3(j + Random.Range(-noiseOffset, noiseOffset), 0, i + Random.Range(-noiseOffset, noiseOffset));
                    child.transform.Rotate(new Vector3(0, Random.Range(0, 360), 0));
                }
            }
    }
}
