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
}
