/*
 * Moves the object toward random points near its start position and, each frame, passes the shader
 * a smoothed vector opposite to its motion along with its position. ChangePos reschedules itself
 * forever, Update moves the object, and LateUpdate reads the resulting position and compares it
 * with the previous frame's.
 */
using UnityEngine;

public class JellyEffect : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
		// This changes the physics step for the whole game, not only this object.
		Time.fixedDeltaTime=0.01f;
		
		Mesh mesh=GetComponent<MeshFilter>().mesh;
		Color[] colors=mesh.colors;
		for(int i=0;i<colors.Length;i++)
		{
			// Each vertex gets a random red value; green and blue are zero.
			colors[i]=new Color(Random.value,0,0,1);
		}
		mesh.colors=colors;
		
		myMat=renderer.material;
		lastPos=transform.position;
		
		currentVector=Vector3.zero;
		idealPos=transform.position;
		targetPos=transform.position;
		
		Invoke("ChangePos",4);
	}
	
	void ChangePos()
	{
		// The new target lies anywhere within 8 units of the start position.
		targetPos=idealPos+(Random.insideUnitSphere*8);
		Invoke("ChangePos",Random.Range(2f,5f));
	}
	
	Vector3 lastPos;
	Material myMat;
	public float speedOfRetaintion = 20f;
	public float maxDirection=2f,maxClamp=1f;
	
	Vector3 idealPos,targetPos;
	
	Vector3 currentVector;
	// Update is called once per frame
	void Update () {
		// Covers a deltaTime fraction of the remaining distance, so the object slows as it nears
		// the target.
		transform.position=Vector3.Lerp(transform.position,targetPos,Time.deltaTime);
	}
	void LateUpdate ()
	{
		
		Vector3 currentPos=transform.position;
		// At maxDirection 2, a step of 0.5 units gives 0.5*0.89*2 = 0.89, which is under the
		// default clamp of 1.
		Vector3 direct=(lastPos-currentPos)*0.89f*maxDirection;
		
		direct=Vector3.ClampMagnitude(direct,maxClamp);
		
		currentVector=Vector3.Lerp(currentVector,direct,Time.deltaTime*speedOfRetaintion);
		
		myMat.SetVector("_Direction",new Vector4(currentVector.x,currentVector.y,currentVector.z,0));
		myMat.SetVector("_MyPos",new Vector4(currentPos.x,currentPos.y,currentPos.z,0));
		lastPos=currentPos;
		
	}
}
