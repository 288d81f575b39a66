using System;
using System.Collections;
using System.Threading;
using UnityEngine;
using Xunit;

public class StoreTests : SceneTest
{
	public override void Dispose()
	{
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
			UnityEngine.Object.Destroy(go);
		Frames(1);
		R2Server.Stop();
		Application.genuine = true;
		base.Dispose();
	}

	/// <summary>Steps frames, giving the loopback server time to answer, until done.</summary>
	static void FramesUntil(Func<bool> done)
	{
		for (int i = 0; i < 400 && !done(); i++)
		{
			Frames(1);
			Thread.Sleep(5);
		}
	}

	/// <summary>The server, the settings pointing at it, and the product list.</summary>
	static R2Settings Server(string playerToken = null)
	{
		R2Settings settings = Add<R2Settings>("R2Settings");
		settings.m_serverURL = R2Server.Start();
		if (playerToken != null)
			R2Settings.SetPlayerToken(playerToken);
		Add<Purchases>("Purchases");
		return settings;
	}

	[Fact]
	public void PaymentValidationPostsTheSignedPurchaseAndIsVerifiedOnlyWhenTheServerSaysSo()
	{
		Server();
		R2InAppPayments payments = Add<R2InAppPayments>("Payments");
		var results = new System.Collections.Generic.List<bool>();
		Action<string> validate = signature =>
		{
			payments.StartValidation("{\"orderId\":\"1\"}", signature, Purchases.eProduct.CREDITS_PACK_2, "Credits", 1100, ok => results.Add(ok));
			int count = results.Count;
			FramesUntil(() => results.Count > count);
		};
		validate("sig");
		R2Server.VerifyPayments = true;
		validate("");
		validate("sig");
		Assert.Equal(new[] { false, false, true }, results);
		Assert.False(payments.IsBusy());
	}

	[Fact]
	public void TextureCompressionFollowsTheExtensionsThePhoneReports()
	{
		AndroidJavaClass.SetStatic("android.opengl.GLES20", "GL_EXTENSIONS", 0x1F03);
		Func<string, GLExtManager.eTexCompression> phone = extensions =>
		{
			AndroidJavaClass.SetCall("android.opengl.GLES20", "glGetString", args => (int)args[0] == 0x1F03 ? extensions : null);
			return Add<GLExtManager>("GLExt").GetTextureCompression();
		};
		Assert.Equal(GLExtManager.eTexCompression.PVR, phone("GL_OES_rgb8 GL_AMD_compressed_ATC_texture GL_IMG_texture_compression_pvrtc"));
		Assert.Equal(GLExtManager.eTexCompression.ATC, phone("GL_ATI_texture_compression_atitc GL_AMD_compressed_3DC_texture"));
		Assert.Equal(GLExtManager.eTexCompression.DXT, phone("GL_AMD_compressed_3DC_texture"));
		Assert.Equal(GLExtManager.eTexCompression.DXT, phone(null));
	}
}
