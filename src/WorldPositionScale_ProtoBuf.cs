/*
 * Protocol Buffers counterparts of Vector3 and WorldPositionScale, with conversions in both
 * directions.
 */
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class xVector_pb
{
    /// <summary>
    /// The member numbers 1, 2 and 3 identify fields in the encoded data, so changing them breaks
    /// reading data that is already stored.
    /// </summary>
    [ProtoMember(1)]
    public float x;

    [ProtoMember(2)]
    public float y;

    [ProtoMember(3)]
    public float z;

    public static xVector_pb FromVector3(Vector3 v)
    {
        xVector_pb vpb = new xVector_pb();
        vpb.x = v.x;
        vpb.y = v.y;
        vpb.z = v.z;

        return vpb;
    }

    public Vector3 vector3
    {
        get { return new Vector3(x,y,z); }
    }
}

[ProtoContract]
public class WorldPositionScale_ProtoBuf {
	[ProtoMember(1)]
	public xVector_pb Position;

	[ProtoMember(2)]
	public xVector_pb Scale;
	    
	/// <summary>
	/// Both Position and Scale must be non-null, or reading this property throws.
	/// </summary>
	public WorldPositionScale worldPositionScale
	{
		get
		{
			WorldPositionScale obj = new WorldPositionScale();
			obj.Position = Position.vector3;
			obj.Scale = Scale.vector3;
			return obj;
		}
	}
	
	/// <summary>
	/// Each vector is copied into a new xVector_pb, so the result does not share objects with w.
	/// </summary>
	public static WorldPositionScale_ProtoBuf FromWorldPositionScale(WorldPositionScale w)
	{
		WorldPositionScale_ProtoBuf final = new WorldPositionScale_ProtoBuf();
		final.Position = xVector_pb.FromVector3(w.Position);
		final.Scale = xVector_pb.FromVector3(w.Scale);
		return final;
	}
}
