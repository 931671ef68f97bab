/*
 * Transform helpers that change only some coordinates. Each one reads the whole vector, edits a
 * copy and writes it back, because Vector3 is a struct returned by value, so its fields can't be
 * assigned in place.
 */
using UnityEngine;

/// <summary>
/// Transform helpers: each sets only the coordinates it names.
/// </summary>
public static class TransformExtension {
	public static void localPositionX(this Transform t, float x){
		Vector3 v = t.localPosition;
		v.x = x;
		t.localPosition = v;
	}
	public static void localPositionY(this Transform t, float y){
		Vector3 v = t.localPosition;
		v.y = y;
		t.localPosition = v;
	}
	public static void localPositionXY(this Transform t, float x, float y){
		Vector3 v = t.localPosition;
		v.x = x;
		v.y = y;
		t.localPosition = v;
	}
	/// <summary>
	/// Takes x and y from a Vector3 and ignores its z, so the transform keeps its own z.
	/// </summary>
	public static void positionXY(this Transform t, Vector3 xy){
		Vector3 v = t.position;
		v.x = xy.x;
		v.y = xy.y;
		t.position = v;
	}
	/// <summary>
	/// Goes through localPositionX, so only x moves.
	/// </summary>
	public static void addLocalPositionX(this Transform t, float dx){
		t.localPositionX(t.localPosition.x + dx);
	}
	public static void addLocalPositionZ(this Transform t, float dz){
		Vector3 v = t.localPosition;
		v.z += dz;
		t.localPosition = v;
	}
	public static void setScaleXYZ(this Transform t, float s){
		t.localScale = new Vector3(s, s, s);
	}
	public static void setNoneRotate(this Transform t){
		t.localRotation = Quaternion.identity;
	}
}
