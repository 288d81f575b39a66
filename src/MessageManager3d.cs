/*
 * Shows short-lived 3D text labels, such as floating messages, from a fixed pool of text objects
 * that are created once and reused. Start waits until the in-game camera exists, then builds the
 * pool, alternating between two fonts. The AddMessage methods claim a free slot and set its text,
 * position, colour and fade rate. Update then turns each active label to face the camera, moves it
 * by its velocity and fades its alpha until the slot is freed. Clear and the AddMessage methods
 * index the pool directly, so they must not be called before Start has built it.
 */
using UnityEngine;
using System.Collections;

public class MessageManager3d : MonoBehaviour
{
	public TextAsset m_font1;
	public Material m_font1Material;
	public TextAsset m_font2;
	public Material m_font2Material;
	public int m_maxTextStrings = 16;
	public float m_font1Size = 1.0f;
	public float m_font2Size = 1.0f;

	private static MessageManager3d g_instance = null;

	private Text3d[] m_textPool = null;

	/// <summary>
	/// Returns the object set in Awake, or null before any instance has woken.
	/// </summary>
	static public MessageManager3d Instance()
	{
		return g_instance;
	}

	// Use this for initialization

	void Awake()
	{
		g_instance = this;
	}

	/// <summary>
	/// Runs as a coroutine, checking once per frame until InGameCamera.Instance() is non-null,
	/// because each label needs that camera.
	/// </summary>
	IEnumerator Start()
	{
		while ( InGameCamera.Instance() == null )
		{
			yield return 0;
		}

		m_textPool = new Text3d[m_maxTextStrings];
		
		for(int i = 0; i < m_maxTextStrings; ++i)
		{
			//alternate fonts starting on the first
			int theFontID = i % 2;

			m_textPool[i].fontId = theFontID;
			
			m_textPool[i].textGO = new GameObject("Text3dPoolItem" + i);
			m_textPool[i].textGO.transform.parent = this.transform;
			
			m_textPool[i].textGO.AddComponent <MeshFilter>();
			m_textPool[i].textGO.AddComponent <MeshRenderer>();
			
			m_textPool[i].textGO.renderer.sharedMaterial = theFontID == 0 ? m_font1Material : m_font2Material;
			
			m_textPool[i].material = m_textPool[i].textGO.renderer.sharedMaterial;
			// This sets the colour on the shared font material, so it affects every slot using
			// that font; each label's own colour is applied through SetColor in Update.
			m_textPool[i].material.SetColor("_Color", Color.white);
			
			m_textPool[i].color = Color.white;

			m_textPool[i].textComp = m_textPool[i].textGO.AddComponent <SpriteText>();
			m_textPool[i].textComp.SetCamera(InGameCamera.Instance().camera);
			m_textPool[i].textComp.SetFont(theFontID == 0 ? m_font1 : m_font2, theFontID == 0 ? m_font1Material : m_font2Material);
			m_textPool[i].textComp.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
			m_textPool[i].textComp.SetAlignment(SpriteText.Alignment_Type.Center);
			m_textPool[i].textComp.SetCharacterSize(theFontID == 0 ? m_font1Size : m_font2Size);
			
			m_textPool[i].textGO.renderer.enabled = false;
			
			m_textPool[i].active = false;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// Until Start has built the pool there is nothing to update.
		if( m_textPool == null )
		{
			return;
		}
		
		for(int i = 0; i < m_maxTextStrings; ++i)
		{
			if(m_textPool[i].active)
			{
				m_textPool[i].textGO.transform.rotation = InGameCamera.Instance().transform.rotation;
				// fadeSpeed is 1/time, so a label that starts at alpha 1 with time 2 loses 0.5
				// alpha per second and is freed after about 1.7 seconds, when it reaches 0.15.
				m_textPool[i].color.a -= Time.deltaTime * m_textPool[i].fadeSpeed;
				
				if(m_textPool[i].color.a <= 0.15f)
				{
					// Back under the pool, so a slot's text is not destroyed with a unit it followed.
					m_textPool[i].textGO.transform.parent = transform;
					m_textPool[i].textGO.renderer.enabled = false;
					m_textPool[i].active = false;
				}
				else
				{
					// velocity is in world units per second; it is zero unless the label was added
					// with AddMessageWithVelocity.
					m_textPool[i].textGO.transform.position += m_textPool[i].velocity * Time.deltaTime;
					
					m_textPool[i].textComp.SetColor(m_textPool[i].color);
					m_textPool[i].textComp.UpdateMesh();
				}
			}
		}
	}
	
	public void Clear()
	{
		for(int i = 0; i < m_maxTextStrings; ++i)
		{
			// Reparents first, so a label attached by the Transform overload is not left under
			// another object.
			m_textPool[i].textGO.transform.parent = transform;
			m_textPool[i].textGO.renderer.enabled = false;
			m_textPool[i].active = false;
		}
	}

	/// <summary>
	/// Takes the first free slot whose font matches fontId; with no such slot the message is
	/// dropped. A fontId other than 0 or 1 never matches. The colour reaches the text on the next
	/// Update.
	/// </summary>
	public void AddMessage(string message, Vector3 pos, float time, Color color, int fontId)
	{
		for(int i = 0; i < m_maxTextStrings; ++i)
		{
			if(!m_textPool[i].active && m_textPool[i].fontId == fontId)
			{
				m_textPool[i].active = true;
				m_textPool[i].textGO.renderer.enabled = true;
				
				m_textPool[i].textGO.transform.position = pos;
				m_textPool[i].textGO.transform.rotation = InGameCamera.Instance().transform.rotation;
				m_textPool[i].fadeSpeed = 1.0f / time;

				//update text
				m_textPool[i].textComp.Text = message;
				m_textPool[i].textComp.UpdateMesh();

				//update color
				m_textPool[i].color = color;

				//reset velocity
				m_textPool[i].velocity = Vector3.zero;

				break;
			}
		}
	}

	/// <summary>
	/// Uses any free slot regardless of font and reparents it to the given transform until the slot
	/// expires or is cleared.
	/// </summary>
	public void AddMessage(string message, Transform parent, Vector3 positionOffset, float time, Color color)
	{
		// Any inactive slot qualifies here, so this overload can take slots that the font-specific
		// calls would otherwise use.
		for(int i = 0; i < m_maxTextStrings; ++i)
		{
			if(m_textPool[i].active == false)
			{
				m_textPool[i].active = true;
				m_textPool[i].textGO.renderer.enabled = true;

				m_textPool[i].textGO.transform.parent = parent;
				// The offset is in the parent's local space, so the label follows the parent while
				// it fades.
				m_textPool[i].textGO.transform.localPosition = positionOffset;
				m_textPool[i].textGO.transform.rotation = InGameCamera.Instance().transform.rotation;
				m_textPool[i].fadeSpeed = 1.0f/time;

				//update text
				m_textPool[i].textComp.Text = message;
				m_textPool[i].textComp.UpdateMesh();

				//update color
				m_textPool[i].color = color;

				//reset velocity
				m_textPool[i].velocity = Vector3.zero;
								
				break;
			}
		}
	}

	/// <summary>
	/// Same slot search as the first AddMessage, but the label also drifts by velocity each frame.
	/// </summary>
	public void AddMessageWithVelocity(string message, Vector3 pos, Vector3 velocity, float time, Color color, int fontId)
	{
		for(int i = 0; i < m_maxTextStrings; ++i)
		{
			if(!m_textPool[i].active && m_textPool[i].fontId == fontId)
			{
				m_textPool[i].active = true;
				m_textPool[i].textGO.renderer.enabled = true;
				
				m_textPool[i].textGO.transform.position = pos;
				m_textPool[i].textGO.transform.rotation = InGameCamera.Instance().transform.rotation;
				m_textPool[i].fadeSpeed = 1.0f/time;

				//update text
				m_textPool[i].textComp.Text = message;
				m_textPool[i].textComp.UpdateMesh();

				//update color
				m_textPool[i].color = color;

				//set velocity
				m_textPool[i].velocity = velocity;

				break;
			}
		}
	}
}
