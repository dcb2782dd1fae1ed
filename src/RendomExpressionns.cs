/*
 * Starts a self-rescheduling chain: each changeExpression call runs an expression index from
 * ExpressionSystem and queues the next call.
 */
using UnityEngine;

public class RendomExpressionns : MonoBehaviour {

	public ExpressionSystem ExpressionSystemScriptObject;
	int lastExecutedExpression_Index;
	int currentExpression_Index;
	public float RepeateTime = 3;
	// Use this for initialization
	void Start () {
	Invoke("changeExpression",0);
	}
	
	void changeExpression()
	{
	ExpressionSystemScriptObject.ExecuteExpression(generateRandomWithLastExclision());
	// The next change comes 2.5 to 3.5 s later; the first one runs at once, so the inspector value
	// of RepeateTime never sets a delay.
	RepeateTime = Random.Range(2.5f,3.5f);
	Invoke("changeExpression",RepeateTime);
	}
	
	int generateRandomWithLastExclision()
	{
		currentExpression_Index = Random.Range(0,ExpressionSystemScriptObject.Expressions_List.Count);
		if(currentExpression_Index == lastExecutedExpression_Index && ExpressionSystemScriptObject.Expressions_List.Count > 1)
		{
			 generateRandomWithLastExclision();
		}
		lastExecutedExpression_Index = currentExpression_Index;
		return currentExpression_Index;
	}
}
