/*
 * Animates this object's mesh copy by easing chosen vertices away from their rest positions. About
 * once per hundred frames it picks a random offset along direction and a small vertical scale
 * target. Every frame it moves the listed vertices toward those targets and writes the vertices
 * back. Start copies the rest vertices, and Update needs them.
 */
using UnityEngine;

public class VerticesLerp : MonoBehaviour {

    public Mesh meshInstantiated;
    /// <summary>
    /// Rest positions; they never change after Start.
    /// </summary>
    public Vector3[] idealVertices;
    /// <summary>
    /// Offset multiplier in [-2, 1.5) and vertical scale offset in [-0.1, 0.1).
    /// </summary>
    float target;
    float scaleTarget;

    void Start()
    {
        meshInstantiated = GetComponent<MeshFilter>().mesh;
        idealVertices = meshInstantiated.vertices;
        // A separate copy, so easing never alters the rest positions.
        newVertices = idealVertices.Clone() as Vector3[];
    }

    public Vector3 direction = Vector3.down;
    
        public float range = 1f;
    public float speed = 1f;
    public float fac1 = 1f, fac2 = 1f;
    Vector3[] newVertices;
    /// <summary>
    /// Every index must exist in the mesh, so it needs at least 33 vertices.
    /// </summary>
    int[] verticeIndexToScaleMouth = new int[] 
    { 5, 31, 12, 21, 32, 22, 23, 24, 14, 17, 25, 28, 2, 29 };
    
    // Update is called once per frame
    void Update () 
    {
        // The integer Random.Range gives 0–99, so a new target comes on about one frame in a
        // hundred.
        if (Random.Range(0, 100) == 0)
        {
            target = Random.Range(-2f,1.5f);
            scaleTarget = Random.Range(-0.1f, 0.1f);
        }
        {
            float local_range = range;
            // Example: with range 1, fac1 1, target -2 and direction down, the goal is the rest
            // position plus two units up.
            newVertices[12] = Vector3.Lerp(newVertices[12], idealVertices[12] + direction * local_range * fac1 * target, Time.deltaTime * 10);
            newVertices[21] = Vector3.Lerp(newVertices[21], idealVertices[21] + direction * local_range * fac1 * target, Time.deltaTime * 10);
            newVertices[32] = Vector3.Lerp(newVertices[32], idealVertices[32] + direction * local_range * fac1 * target, Time.deltaTime * 10);
            newVertices[14] = Vector3.Lerp(newVertices[14], idealVertices[14] + direction * local_range * fac1 * target, Time.deltaTime * 10);
            newVertices[17] = Vector3.Lerp(newVertices[17], idealVertices[17] + direction * local_range * fac1 * target, Time.deltaTime * 10);
            newVertices[25] = Vector3.Lerp(newVertices[25], idealVertices[25] + direction * local_range * fac1 * target, Time.deltaTime * 10);
            newVertices[28] = Vector3.Lerp(newVertices[28], idealVertices[28] + direction * local_range * fac1 * target, Time.deltaTime * 10);
            
            newVertices[22] = Vector3.Lerp(newVertices[22], idealVertices[22] + direction * local_range * fac2 * target, Time.deltaTime * 10);
            newVertices[24] = Vector3.Lerp(newVertices[24], idealVertices[24] + direction * local_range * fac2 * target, Time.deltaTime * 10);
            
            // Vertex 23 uses neither fac1 nor fac2, only range.
            newVertices[23] = Vector3.Lerp(newVertices[23], idealVertices[23] + direction * local_range * target, Time.deltaTime * 10);
            
            for (int i = 0; i < verticeIndexToScaleMouth.Length; i++)
            {
                // Entry 6 is vertex 23, the reference. Vertices whose rest y is below it get
                // +scaleTarget, and those above get -scaleTarget. Mathf.Sign of 0 is 1, so vertex
                // 23 itself counts as below.
                Vector3 diff = idealVertices[verticeIndexToScaleMouth[6]] - idealVertices[verticeIndexToScaleMouth[i]];
                // Every vertex moved above is also in this list. This y ease starts from the y
                // that step just wrote.
                newVertices[verticeIndexToScaleMouth[i]].y = Mathf.Lerp(newVertices[verticeIndexToScaleMouth[i]].y, idealVertices[verticeIndexToScaleMouth[i]].y + scaleTarget * Mathf.Sign(diff.y), Time.deltaTime);
            }
        }
        
         // Writing the array back every frame is what makes the changes visible.
         meshInstantiated.vertices = newVertices;
	}
}
