/*
 * Snapshots the local position, rotation and scale of a transform and all its descendants into
 * parallel lists, then writes them back later. RevertState matches transforms by reference.
 * RevertStateForce matches by name, so it can apply to another hierarchy with the same names.
 * Either way, transforms absent from the snapshot are hidden by zero scale. The extension methods
 * allow calls such as transform.SaveState().
 */
using UnityEngine;
using System.Collections.Generic;

//Instead of store state in "out" TransformState variable, extends Transform object, thus support chaining the methods.
public static class TransformStateExtension
{
    public static TransformState SaveState(this Transform tObject)
    {
        return new TransformState(tObject);
    }

    public static void RevertState(this Transform tObject, TransformState tState)
    {
        tState.RevertState(tObject);
    }

    public static void RevertStateForce(this Transform tObject, TransformState tState)
    {
        tState.RevertStateForce(tObject);
    }
	
	public static LocalPositionEulersScale Data(this Transform tObject)
	{
		return new LocalPositionEulersScale(tObject);
	}
	
}

[System.Serializable]
public class LocalPositionEulersScale
{
	/// <summary>
	/// Vector3 is a struct, so these fields hold copies that later transform changes do not alter.
	/// </summary>
	public Vector3 LocalPosition,LocalEulers,LocalScale;
	
	public LocalPositionEulersScale (Transform o)
	{
		LocalPosition = o.localPosition;
		LocalEulers = o.localEulerAngles;
		LocalScale = o.localScale;
	}
}

[System.Serializable]
public class TransformState
{
	public string Name;
	public int Length;
	
	/// <summary>
	/// Keys and _Value are parallel lists: the value at index i belongs to the transform at index
	/// i.
	/// </summary>
	[HideInInspector]
	public List<Transform> Keys = new List<Transform>();
	[HideInInspector]
	public List<LocalPositionEulersScale> _Value = new List<LocalPositionEulersScale>();


    public TransformState(Transform tObject)
    {
		// Combines the object's name with the current local time as text.
		Name = tObject.name + "_" + System.DateTime.Now.ToString();
        // The result includes tObject itself and inactive descendants.
        Transform[] transforms = tObject.GetComponentsInChildren<Transform>(true);

        foreach (Transform o in transforms)
        {
            //We do not save our state here, but use TransformStateExtension class to save Local value of our Transform data.
            LocalPositionEulersScale loc = o.Data();
            Keys.Add(o);
            _Value.Add(loc);
        }
        Length = Keys.Count;
    }

    /// <summary>
    /// A linear scan by name that returns the first match or −1; with duplicate names, every
    /// transform of that name gets the first one's values.
    /// </summary>
    private int GetIndexOfValue(string _name)
    {
        for (int i = 0; i < Keys.Count; i++)
        {
            if (Keys[i].name == _name)
            {
                return i;
            }
        }
        return -1;
    }


    //We can use this method to revert our target transform to saved state independentlly from State data, if we know enough.
    public void RevertStateForce(Transform tObject)
    {
        Transform[] transforms = tObject.GetComponentsInChildren<Transform>(true);

        foreach (Transform T in transforms)
        {
			int savedIndex = GetIndexOfValue(T.name);
			if(savedIndex != -1)
			{
				LocalPositionEulersScale saved = _Value[savedIndex];
				T.localPosition = saved.LocalPosition;
				T.localEulerAngles = saved.LocalEulers;
				T.localScale = saved.LocalScale;
			}
			else
			{
				// Zero scale hides the transform without deactivating it.
				T.localScale = Vector3.zero;
			}
        }
    }

    //An assumption occur in the method would be  : Only restore transform that exist in the save state. 
    //  otherwiese, hide them.
    public void RevertState(Transform tObject)
    {
        Transform[] transforms = tObject.GetComponentsInChildren<Transform>(true);

        foreach (Transform T in transforms)
        {
			if(T == null) { Debug.Log(" T is null"); continue; }
			
            // Contains and IndexOf each scan the list, so restoring n transforms costs on the
            // order of n² comparisons.
            if (Keys.Contains(T))
            {
                int indexOfT = Keys.IndexOf(T);
				LocalPositionEulersScale saved = _Value[indexOfT];
				T.localPosition = saved.LocalPosition;
				T.localEulerAngles = saved.LocalEulers;
				T.localScale = saved.LocalScale;
            }
            else
            {
				T.localScale = Vector3.zero;
            }
        }
    }
}
