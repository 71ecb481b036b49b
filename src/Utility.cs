/*
 * Static helpers for layer-mask tests, main-camera visibility checks, z ordering, debug lines and
 * reparenting.
 */
using UnityEngine;

public class Utility
{

	private static string LEFT_FENCE_LAYER_STR = "FenceLeft";
	private static string RIGHT_FENCE_LAYER_STR = "FenceRight";
	private static string ROAD_LAYER_STR = "Road";
	private static string VEHICLE_LAYER_STR = "Vehicle";

	//判斷是否在layerMask中
	public static bool IsInLayer (int checkLayer, LayerMask layerMask)
	{
		// Tests the layer's bit in the mask; for example, layer 8 checks the bit worth 256.
		return (layerMask.value & 1 << checkLayer) > 0;
	}

	//複製transform
	public static Transform GetTransformCopy (Transform objTransform)
	{
		// The copy is a new empty GameObject in the scene, and the caller must keep or destroy it.
		GameObject go = new GameObject ();
		go.transform.position = objTransform.position;
		go.transform.rotation = objTransform.rotation;
		go.transform.localScale = objTransform.localScale;
			
		return go.transform;
	}


	public static bool IsBehindCamera (Vector3 pos)
	{
		// Viewport z is the distance along the camera's forward axis, so a negative value means
		// the point is behind it.
		if (Camera.main.WorldToViewportPoint (pos).z < 0f)
			return true;
		return false;
	}

	//是否在相機範圍內
	public static bool IsWithinCameraBounds (Collider collider)
	{
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes (Camera.main);//取得視野範圍
		// Returns true even when the bounds only partly overlap the frustum.
		if (GeometryUtility.TestPlanesAABB (planes, collider.bounds)) {
			return true;
		} else
			return false;
	}

	//比較位置
	public static int ComparePosition (Vector3 pos1, Vector3 pos2)
	{
		// Only z is compared, which gives a Comparison-style result usable for sorting.
		if (pos1.z > pos2.z) {
			return 1;
		}
		if (pos1.z < pos2.z) {
			return -1;
		}

		return 0;
	}

	//畫線
	public static void DrawLine (Vector3 fromPos, Vector3 toPos, Color color)
	{
		fromPos.y += 1;
		toPos.y += 1;

		Debug.DrawRay (fromPos, toPos - fromPos, color);
	}

	//從layer取得碰撞類型
	public static void SetCollisionLayer (int layer, ref CollisionLayers collisionLayer)
	{
		// Leaves collisionLayer unchanged when the layer matches none of the four names.
		if (layer == LayerMask.NameToLayer (LEFT_FENCE_LAYER_STR)) {
			collisionLayer = CollisionLayers.FenceLeft;
		} else if (layer == LayerMask.NameToLayer (RIGHT_FENCE_LAYER_STR)) {
			collisionLayer = CollisionLayers.FenceRight;
		} else if (layer == LayerMask.NameToLayer (ROAD_LAYER_STR)) {
			collisionLayer = CollisionLayers.Road;
		} else if (layer == LayerMask.NameToLayer (VEHICLE_LAYER_STR)) {
			collisionLayer = CollisionLayers.Vehicle;
		}
	}

	//設定Parent
	public static void SetParentToChilds (Transform[] childList, Transform parent)
	{
		foreach (Transform child in childList) {
			child.parent = parent;
		}
	}

}
