/*
 * Picks one texture compression format for the device by reading the OpenGL ES extension string
 * through JNI during Awake. It exposes the choice through a static instance that stays null until
 * Awake has run. Off Android, or when the extension string is null or empty, the DXT default is
 * kept. Callers read the choice through GetTextureCompression, which never returns ATI_3DC.
 */
using UnityEngine;

public class GLExtManager : MonoBehaviour 
{
	public enum eTexCompression
	{
		DXT,
		ATC,
		PVR,		
		ATI_3DC,		
	};
	private eTexCompression m_texCompression = eTexCompression.DXT;
	private string m_extensions;

	private static GLExtManager g_instance = null;

	#region MonoBehaviour Functions
	void Awake()
	{
		if (JNIUtils.RunningOnAndroid())
		{
			using (AndroidJavaClass cls_GLES20 = new AndroidJavaClass("android.opengl.GLES20"))
			{
				int GL_EXTENSIONS = cls_GLES20.GetStatic<int> ("GL_EXTENSIONS");
				m_extensions = cls_GLES20.CallStatic<string>("glGetString", GL_EXTENSIONS);

				if (!string.IsNullOrEmpty(m_extensions))
				{
					// The checks run in a fixed priority and only the first match counts, so a
					// driver that lists both the PVRTC extension and an S3TC extension is classed
					// as PVR.
					if (m_extensions.Contains("GL_IMG_texture_compression_pvrtc"))
					{
						m_texCompression = eTexCompression.PVR;
					}
					else if (m_extensions.Contains("GL_AMD_compressed_ATC_texture") || m_extensions.Contains("GL_ATI_texture_compression_atitc"))
					{
						m_texCompression = eTexCompression.ATC;
					}
					else if (m_extensions.Contains("GL_AMD_compressed_3DC_texture"))
					{
						m_texCompression = eTexCompression.ATI_3DC;
					}
					else if (m_extensions.Contains("GL_OES_texture_compression_S3TC") || m_extensions.Contains("GL_EXT_texture_compression_s3tc") ||
					         m_extensions.Contains("GL_EXT_texture_compression_dxt1") || m_extensions.Contains("GL_EXT_texture_compression_dxt3") ||
					         m_extensions.Contains("GL_EXT_texture_compression_dxt5"))
					{
						// This sets the value the field already starts with, so an extension
						// string containing none of these names also ends as DXT.
						m_texCompression = eTexCompression.DXT;
					}
				}
			}
		}
		if (!BuildSettings.IsRelease())
			Debug.Log("Using Texture Compression: " + m_texCompression);
		g_instance = this;
	}

	#endregion

	public eTexCompression GetTextureCompression()
	{
		// ATI_3DC devices use DXT instead
		if (m_texCompression == eTexCompression.ATI_3DC)
		{
			return eTexCompression.DXT;
		}
		return m_texCompression;
	}

	#region Static Methods
	public static GLExtManager Instance()
	{
		return g_instance;
	}
	#endregion
}
