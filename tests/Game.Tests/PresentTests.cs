using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The present box and news (Mail on the home screen) and the campaign page's serial codes. The server
// seeds player 1 with presents of 1000 gold, 10 lapis and a monster.
public class PresentTests
{
	// The button of the news row that shows the text (the rows' buttons share their names).
	static GameObject RowButton(string text, string button)
	{
		foreach (ZUILabel label in Object.FindObjectsOfType(typeof(ZUILabel)))
			if (label.text == text && label.transform.parent.Find(button) != null)
				return label.transform.parent.Find(button).gameObject;
		return null;
	}

	// One present received with its Get button: its gold reaches the player.
	[Fact]
	public void GetButtonReceivesAPresent()
	{
		using (GameRun run = ShopTests.Home())
		{
			int gold = PN_Player.playerMoney;
			ShopTests.TapIdle(run, "MailButton");
			Assert.True(run.WaitFor("Welcome gold"), run.Screen());
			ShopTests.Settle(run, "Precent");
			Assert.True(run.Host.Drag("FriendApply", "GoToOhterScene"));	// the presents come after the news: scroll them up
			Assert.True(run.Host.Tap(RowButton("Welcome gold", "Precent")));
			Assert.True(run.WaitFor("PN_ReceivePresentWindow"), run.Screen());
			Assert.Equal(gold + 1000, PN_Player.playerMoney);
			ShopTests.TapIdle(run, "FrameView/close btn");
			ShopTests.TapIdle(run, "Dialog View/close btn");
		}
	}

	// Types a serial code on the campaign page and waits for the answer's window, then closes it.
	static void EnterSerial(GameRun run, string code, string answer)
	{
		ShopTests.TapIdle(run, "present Name");
		Assert.True(run.Host.Type(code));
		ShopTests.TapIdle(run, "OK_00");
		Assert.True(run.WaitFor(answer), run.Screen());
		ShopTests.TapIdle(run, "Board/Button1");
	}

	// The news link to the campaign page; a wrong serial code is refused, the right one puts its gift in the box once
	// (in other case it is refused the second time).
	[Fact]
	public void SerialCodeGivesAPresent()
	{
		using (GameRun run = ShopTests.Home())
		{
			ShopTests.TapIdle(run, "MailButton");
			Assert.True(run.WaitFor("\"Campaign\""), run.Screen());
			ShopTests.TapIdle(run, "GoToOhterScene");
			Assert.True(run.WaitFor("OK_00"), run.Screen());

			EnterSerial(run, "NOPE", "The code or password was not accepted.");
			EnterSerial(run, "GIFT2024", "You received 20 lapis.");
			EnterSerial(run, "gift2024", "The code or password was not accepted.");
			JObject p = ShopTests.ServerPlayer(run);
			Assert.Single(p["presents"], g => (string)g["title"] == "Serial code gift" && (int)g["resource_value"] == 20);
			Assert.Equal(new[] { "GIFT2024" }, p["used_codes"].Select(c => (string)c));
		}
	}
}
