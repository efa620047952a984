using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The Other page and its web pages (the browser fetches them from the server), and the server's notices
// (data/player.json "dialog": 3 is the home page's, with an API button and "don't show again").
public class OtherTests
{
	static void TapButton(GameRun run, string label)
	{
		ShopTests.Settle(run, "Btn Label");
		ZUILabel l = Object.FindObjectsOfType(typeof(ZUILabel)).Cast<ZUILabel>().First(x => x.name == "Btn Label" && x.text == label);
		Assert.True(run.Host.Tap(l.transform.parent.gameObject));
	}

	// The home notice's Join button calls the API it names (the server sends a present); with "don't show
	// again" ticked the notice stays away on the next start.
	[Fact]
	public void NoticeButtonCallsItsApi()
	{
		string dir;
		using (GameRun run = GameRun.ExistingPlayer(3))
		{
			dir = run.DataDir;
			Assert.True(run.WaitFor("LoginBonus Tap"), run.Screen());
			while (run.WaitFor("LoginBonus Tap", 300))
				ShopTests.TapIdle(run, "LoginBonus Tap");
			Assert.True(run.WaitFor("\"Join the campaign for 500 gold.\""), run.Screen());
			ShopTests.TapIdle(run, "checkRoot/Disable");
			Assert.Equal(1, PlayerPrefs.GetInt("customDlg3"));
			TapButton(run, "Join");
			for (int i = 0; i < 100 && run.Screen().Contains("Overlay Screen"); i++)
				PlayerLoop.RunFrames(5);
			Assert.DoesNotContain("Join the campaign", run.Screen());
			Assert.Contains(ShopTests.ServerPlayer(run)["presents"], p => (string)p["title"] == "Campaign gift");
		}
		using (GameRun run = new GameRun(dir))
		{
			Assert.True(run.WaitFor("MailButton"), run.Screen());
			Assert.False(run.WaitFor("Join the campaign", 300), run.Screen());
		}
	}

	// Other's FAQ opens the web view on the address of Master_Web_View_URL with the player's parameters;
	// back, forward and reload work, close returns to Other. The community button holds input until the SDK
	// answers that its page opened, then frees it.
	[Fact]
	public void WebPageFromOther()
	{
		using (GameRun run = ShopTests.Home())
		{
			ShopTests.TapIdle(run, "MenuTab");
			ShopTests.TapIdle(run, "Other");
			Assert.True(run.WaitFor("Button_7"), run.Screen());
			ShopTests.TapIdle(run, "Button_0");
			ShopTests.TapIdle(run, "Button_1");
			Assert.True(run.WaitFor("WebView ToolBar"), run.Screen());
			string page = run.Host.Server.Pages.Last();
			Assert.StartsWith("/web/faq?param=", page);
			Assert.Contains("&player_id=1&client_version=", page);
			Assert.EndsWith("&sollevik_user_id=seed-user-1", page);

			ShopTests.TapIdle(run, "WebView ToolBar/RELOAD");
			ShopTests.TapIdle(run, "WebView ToolBar/BACK");
			Assert.Equal(2, run.Host.Server.Pages.Count(p => p.StartsWith("/web/faq")));
			ShopTests.TapIdle(run, "WebView ToolBar/CLOSE");
			for (int i = 0; i < 60 && run.Screen().Contains("WebView ToolBar"); i++)
				PlayerLoop.RunFrames(5);
			ShopTests.TapIdle(run, "btn_close");
			Assert.True(run.WaitFor("MailButton"), run.Screen());
		}
	}

	// A number view takes its decimals from the value's digits, in a culture with a decimal comma too and
	// at sizes that the default float text writes with an exponent; with the default bottom alignment a
	// short glyph ("-") sits on the digits' baseline.
	[Fact]
	public void NumberShowsDecimalsAndSitsOnItsBaseline()
	{
		using (GameRun run = GameRun.Components("Sample_Screen"))
		{
			ZUINumber n = GameObject.Find("Number").GetComponent<ZUINumber>();
			FieldInfo text = typeof(ZUINumber).GetField("mText", BindingFlags.NonPublic | BindingFlags.Instance);
			n.comma = 0;
			n.digitDecimal = 2;
			n.number = 12345678f;
			Assert.Equal("12345678.00", text.GetValue(n));
			CultureInfo culture = CultureInfo.CurrentCulture;
			try
			{
				CultureInfo.CurrentCulture = new CultureInfo("de-DE");
				n.number = 1.5f;
				Assert.Equal("1.50", text.GetValue(n));
			}
			finally { CultureInfo.CurrentCulture = culture; }
			n.digitDecimal = 0;
			n["-"].region = new Rect(105, 0, 5, 3);
			n.number = -5f;
			PlayerLoop.RunFrames(2);
			Vector3[] v = n.GetComponent<MeshFilter>().sharedMesh.vertices;
			Assert.Equal(v[6].y, v[2].y, 3);	// the bottom edges of "5" and "-"
		}
	}
}
