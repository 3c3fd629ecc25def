/*
 * Editor-side internal enum sorting objects into none, solid, skinned or cloth.
 */
using UnityEngine;
using UnityEditor;

internal enum EasyflowObjectType
{
	None,
	Solid,
	Skinned,
	Cloth
}
