// Stand-in for SpriteText (a bitmap-font text mesh component): keeps the text, font, layout and
// colour it is given. Art is placeholder, so UpdateMesh builds no glyphs; it takes the text that
// the mesh shows.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Anchor_Pos
	{
		Upper_Left,
		Upper_Center,
		Upper_Right,
		Middle_Left,
		Middle_Center,
		Middle_Right,
		Lower_Left,
		Lower_Center,
		Lower_Right
	}

	public enum Alignment_Type
	{
		Left,
		Center,
		Right
	}

	public string Text = "";
	public Color color = Color.white;

	/// <summary>The text the mesh shows, as of the last UpdateMesh.</summary>
	public string shownText = "";

	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
	public Alignment_Type alignment = Alignment_Type.Left;
	public float characterSize = 1.0f;
	public Camera renderCamera;
	public TextAsset font;
	public Material fontMaterial;

	public void SetCamera(Camera c)
	{
		renderCamera = c;
	}

	public void SetFont(TextAsset newFont, Material material)
	{
		font = newFont;
		fontMaterial = material;
	}

	public void SetAnchor(Anchor_Pos a)
	{
		anchor = a;
	}

	public void SetAlignment(Alignment_Type a)
	{
		alignment = a;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void UpdateMesh()
	{
		shownText = Text;
	}
}
