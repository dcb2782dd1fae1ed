/*
 * Blinks a mesh's eyelids. While doBlink is set, each frame moves the vertices listed in l1 and l2
 * toward a left lid point and those in r1 and r2 toward a right one. Otherwise it moves them back
 * to the rest positions saved at start.
 */
using UnityEngine;

public class EyeVertices : MonoBehaviour {
	
	public Mesh meshInstantiated;
	public Vector3[] idealVertices;
	public bool doBlink;
	public Vector3[] LidsTarget = new Vector3[2];
	public float Speed = 10f;
		
	public Vector3 direction = Vector3.down;
	
	public int[] l1, l2, r1, r2;
	
	// Use this for initialization
	void Start () {
				
		meshInstantiated = GetComponent<MeshFilter>().mesh;
		idealVertices = meshInstantiated.vertices;
		
		LidsTarget = new Vector3[2];
		// The target sits two-thirds of the way from l1[0] to l2[0], so y 3 and y 0 give y 1.
		// Start needs l1 and r1 to be non-empty.
		LidsTarget[0] = (idealVertices[l1[0]]+ idealVertices[l2[0]]*2)/3;
		LidsTarget[1] = (idealVertices[r1[0]]+ idealVertices[r2[0]]*2)/3;
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3[] vertices = meshInstantiated.vertices;
		
		if(doBlink)
		{
			// l2 is indexed with l1's count, so it must be at least as long as l1, and r2 likewise
			// against r1. Vector3.Lerp clamps its factor at 1, so a slow frame snaps vertices
			// straight to their target.
			for(int i = 0; i<l1.Length; i++){
				
				vertices[l1[i]] = Vector3.Lerp(vertices[l1[i]], LidsTarget[0], Time.deltaTime*Speed);
				vertices[l2[i]] = Vector3.Lerp(vertices[l2[i]], LidsTarget[0], Time.deltaTime*Speed);
			}	
			for(int i = 0; i<r1.Length; i++){
				vertices[r1[i]] = Vector3.Lerp(vertices[r1[i]], LidsTarget[1], Time.deltaTime*Speed);
				vertices[r2[i]] = Vector3.Lerp(vertices[r2[i]], LidsTarget[1], Time.deltaTime*Speed);
			}
		}else{
			
			for(int i = 0; i<l1.Length; i++){
				vertices[l1[i]] = Vector3.Lerp(vertices[l1[i]], idealVertices[l1[i]], Time.deltaTime*Speed);
				vertices[l2[i]] = Vector3.Lerp(vertices[l2[i]], idealVertices[l2[i]], Time.deltaTime*Speed);
			}
			
			for(int i = 0; i<r1.Length; i++){
				vertices[r1[i]] = Vector3.Lerp(vertices[r1[i]], idealVertices[r1[i]], Time.deltaTime*Speed);
				vertices[r2[i]] = Vector3.Lerp(vertices[r2[i]], idealVertices[r2[i]], Time.deltaTime*Speed);
			}
		}
		
		
		// mesh.vertices returns a copy, so the edits take effect only once assigned back.
		meshInstantiated.vertices = vertices;
		
		
		
	}
}
