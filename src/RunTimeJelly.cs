/*
 * Creates one rigidbody cube at each mesh vertex, then every frame moves the vertices to wherever
 * physics has carried those cubes.
 */
using UnityEngine;

public class RunTimeJelly : MonoBehaviour {
	// Use this for initialization
	void Start () {
		mesh=GetComponent<MeshFilter>().mesh;
		
		vertices=mesh.vertices;
		idealVertices=vertices.Clone() as Vector3[];
		
		rigidBodies=new Transform[vertices.Length];
		for(int i=0;i<vertices.Length;i++)
		{
			// One cube per vertex entry, so vertices split along seams each get their own cube.
			GameObject g=GameObject.CreatePrimitive(PrimitiveType.Cube);
			rigidBodies[i]=g.transform;
			g.AddComponent<Rigidbody>();
			g.transform.localScale=Vector3.one*0.2078403f;
			
			g.transform.position=transform.TransformPoint(vertices[i]);
		}
	}
	
	Mesh mesh;
	Vector3[] vertices,idealVertices;
	Transform[] rigidBodies;
	// Update is called once per frame
	void Update () {
		Vector3[] verticesLocal=new Vector3[vertices.Length];
		for(int i=0;i<vertices.Length;i++)
		{
			// Converts the cube's world position back into this object's local space, which is the
			// space mesh vertices use.
			verticesLocal[i]=transform.InverseTransformPoint(rigidBodies[i].position);
		}
		
		mesh.vertices=verticesLocal;
	}
	public float retaintion=1;
	void LateUpdate () {
	}
}
