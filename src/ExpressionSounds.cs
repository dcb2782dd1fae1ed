/*
 * Holds clips that Get looks up by casting an ID to its array index, so the clip order must match
 * the enum numbering; LogEnums prints NAME=index pairs to check that order.
 */
using UnityEngine;

[System.Serializable]
public class ExpressionSounds
{
	public AudioClip[] sound;
	
	public enum ID
	{
		ANGRY = 0,
CONFUSED = 1,
COOL = 2,
EXPRESSION_NEGATIVE = 3,
EXPRESSION_NEGATIVE_2 = 4,
EXPRESSION_POSITIVE = 5,
HAPPY = 6,
NEGATIVE = 7,
OH_YEAH = 8,
SAD = 9,
SURPRISED = 10,
	}
	public void LogEnums()
	{
		string enumText = string.Empty;
		for(int i=0;i<sound.Length;i++)
		{
			enumText += sound[i].name.ToUpper()+ "=" + i +",";
		}
		Debug.Log(enumText);
	}
	public AudioClip Get(ID soundID)
	{
		return sound[ (int)soundID ];
	}
}
