/*
 * Holds icon views and text meshes set in the inspector, and has no logic of its own.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class NoResourcesPanel : MonoBehaviour 
	{
		public GameIconView[] icon;
		public tk2dTextMesh[] textValue;
	}
}
