/*
 * Deforms the mesh instance on this object's MeshFilter every frame. Eyebrow vertices bob down by
 * up to max, lower-eye vertices move the opposite way, and lower-mouth vertices ease toward an
 * offset. Start caches the vertex array and the rest positions for the three index lists. Update
 * writes into that cache and assigns it back.
 */
using UnityEngine;

public class MeshVerticesIndex : MonoBehaviour
{	
	[HideInInspector]public Mesh mesh;
	[HideInInspector]public Mesh mesh2;
	public Vector3[] _vertices;
	Vector3[] DefaultPosOfArray;
	public int[] ArrayIndex = new int[5];
	public Vector2 Direction;
	public float max = 1f;	
	public float Speed = 2f;
	public int[] EyeBrowsVertexIndex = new int[5];
	[HideInInspector]public Vector3[] DefaultEyeBrowsVertexPosition;
	public int[] EyeLowerVertexIndex = new int[4];
	[HideInInspector]public Vector3[] DefaultEyeLowerVertexPosition;
	public int[] MouthLowerVertexIndex = new int[4];
	[HideInInspector]public Vector3[] DefaultMouthLowerVertexPosition;

	/// <summary>
	/// Replaces the field with a new array, which is why it is passed by ref; every index must be
	/// below the vertex count.
	/// </summary>
	void AssignToArray(ref Vector3[] vArray, int[] indexArray){
		vArray = new Vector3[indexArray.Length];
		for(int i=0;i<vArray.Length;i++){
			vArray[i] = _vertices[indexArray[i]];
		}
	}

	void Start(){
		DefaultPosOfArray = new Vector3[ArrayIndex.Length];
		mesh2 = GetComponent<MeshFilter>().mesh;
		_vertices = mesh2.vertices;
		AssignToArray(ref DefaultEyeBrowsVertexPosition, EyeBrowsVertexIndex);
		AssignToArray(ref DefaultEyeLowerVertexPosition, EyeLowerVertexIndex);
		AssignToArray(ref DefaultMouthLowerVertexPosition, MouthLowerVertexIndex);
	}
	
	void Update ()
	{
		// PingPong runs 0 to 1 and back, so with Speed 2 the eyebrows dip to -max in 0.5 s and
		// return in another 0.5 s.
		Vector3 dir = Vector3.up * -1 * max * Mathf.PingPong(Time.time*Speed, 1);
		for(int i=0;i<DefaultEyeBrowsVertexPosition.Length;i++){
			_vertices[EyeBrowsVertexIndex[i]] = DefaultEyeBrowsVertexPosition[i] + dir;
		}
		for(int i=0;i<DefaultEyeLowerVertexPosition.Length;i++){
			_vertices[EyeLowerVertexIndex[i]] = DefaultEyeLowerVertexPosition[i] + dir * -1;
		}
		// mult cycles 0 to 0.04 and back every 0.4 s, scaling only Direction.y; Direction.x
		// applies in full.
		float mult = Mathf.PingPong(Time.time*.2f, 0.04f);
		for(int i=0;i<DefaultMouthLowerVertexPosition.Length;i++){
			_vertices[MouthLowerVertexIndex[i]] = Vector3.Lerp(_vertices[MouthLowerVertexIndex[i]], DefaultMouthLowerVertexPosition[i] - new Vector3(Direction.x, Direction.y*mult,0), Time.deltaTime*10);
		}
		// The vertices getter returns a copy, so edits take effect only when assigned back.
		mesh2.vertices = _vertices;
	}
}
