using UnityEngine;

/// <summary>
/// One slot of MessageManager3d's pool: a text mesh object, its font and how it fades and drifts.
/// </summary>
public struct Text3d
{
	public bool active;
	public int fontId;
	public GameObject textGO;
	public SpriteText textComp;
	public Material material;
	public Color color;
	public float fadeSpeed;
	public Vector3 velocity;
}
