/*
 * Scenario tests for the bath, shop and food scenes and for components any scene can use, run by
 * sending events, taps, drags and waits through Commands. Commands and PretendKit.Output write to
 * one StringWriter, so script errors and printed "event <sender> <id>" lines share a buffer.
 * Events filters those lines and clears the buffer, so each call returns only what happened since
 * the one before; Start does this right after a scene starts. Assertions read positions, text,
 * alpha, active children and playing sounds by hierarchy path.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Norvelix;
using Norvelix.Modular;
using Dravatia.Pretend;
using Dravatia.BabyCareDay;
using Example;
using Xunit;

namespace Tests {
	public class PretendTests {
		private readonly StringWriter m_out = new StringWriter();
		private readonly Commands m_commands;

		public PretendTests() {
			m_commands = new Commands(m_out);
			PretendKit.Output = m_out;
		}

		// The scene started; returns the events of its start.
		private string[] Start(string scene, int width = 0, int height = 0) {
			Scenes.Start(scene, width, height);
			return Events();
		}

		private void Run(params string[] lines) {
			foreach (string line in lines) {
				m_commands.Run(line);
			}
		}

		// The events printed since the last call.
		private string[] Events() {
			// Lines are trimmed before the prefix check, so a carriage return or indentation
			// doesn't hide an event. Clearing the builder after reading is what keeps successive
			// calls from overlapping.
			string[] events = m_out.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("event ")).ToArray();
			m_out.GetStringBuilder().Clear();
			return events;
		}

		private static RectTransform Rect(string path) => (RectTransform)Commands.Find(path).transform;
		private static string Txt(string path) => Commands.Find(path).GetComponent<Text>().text;
		private static float Alpha(string path) => Commands.Find(path).GetComponent<Image>().Alpha();

		private static GameObject[] Shown(string path, string prefix = "") {
			Transform t = Commands.Find(path).transform;
			// Looks only at direct children and their own activeSelf flag. The prefix narrows by
			// name, as with bdsoap for foam.
			return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).gameObject).Where(g => g.activeSelf && g.name.StartsWith(prefix)).ToArray();
		}

		private static string[] Playing() {
			// Sorted by name, so expected arrays are written in alphabetical order whatever the
			// order of the sources.
			return PretendKit.Sfx().m_sources.Where(s => s.IsPlaying).Select(s => s.GetAudioName()).OrderBy(s => s).ToArray();
		}

		[Fact]
		public void Bath_WashShowsFoamAtTheSponge_ThatShrinksWhileCleaning() {
			Start("bath");
			Run("send Sponge ev_wash");
			RectTransform foam = Assert.Single(Shown("Canvas/Body", "bdsoap")).GetComponent<RectTransform>();
			Assert.Equal(Rect("Canvas/Sponge/SoapPlace").position, foam.position);
			float scale = foam.localScale.x;
			Run("send Shower ev_shower_on", "wait 0.5");
			// Half a second under the shower shrinks the foam by 0.1; with the shower off the
			// scale must hold.
			Assert.Equal(scale - 0.1f, foam.localScale.x, 3);
			Run("send Shower ev_shower_off", "wait 0.5");
			Assert.Equal(scale - 0.1f, foam.localScale.x, 3);
		}

		[Fact]
		public void Bath_BubblesRise() {
			Start("bath");
			Run("send Hand ev_bubble");
			RectTransform bubble = Assert.Single(Shown("Canvas/Tub")).GetComponent<RectTransform>();
			float y = bubble.Y();
			Run("wait 1");
			Assert.True(bubble.Y() > y + 25);
		}

		[Fact]
		public void Bath_SoapAlphaIsKeptInRange() {
			Start("bath");
			Run("send Hand ev_soap_start");
			Assert.Equal(0f, Alpha("Canvas/Body/SoapFilm"));
			// Right after start the shine reads 1.4, above 1; after a drag it reads 1.
			Assert.Equal(1.4f, Alpha("Canvas/Body/SoapShine"));
			Run("send Hand ev_soap_drag");
			Assert.Equal(1f, Alpha("Canvas/Body/SoapShine"));
		}

		[Fact]
		public void Shop_BackgroundScrollsToItsEndAndSaysSo() {
			Start("shop");
			Run("send Car ev_drive", "wait 2");
			// Two seconds of driving must bring the background to -ShopScene.Width, and the
			// arrival event follows the drive event with nothing between.
			Assert.Equal(-ShopScene.Width, Rect("Canvas/Street/Background").X(), 2);
			Assert.Equal(new[] { "event Car ev_drive", "event Background ev_arrived" }, Events());
		}

		[Fact]
		public void Shop_CustomerMovesToARandomPointInRangeAndSaysSo() {
			Start("shop");
			Run("send Hand ev_walk", "wait 0.5");
			Assert.DoesNotContain("event Customer ev_walked", Events());
			Run("wait 0.6");
			Assert.Contains("event Customer ev_walked", Events());
			Vector2 off = Rect("Canvas/Screen/Shop/Customer").Pos() - new Vector2(-150, -120);
			// The customer lands 1 to 59 px off the (-150, -120) target across and 1 to 19 px off
			// it vertically.
			Assert.InRange(Mathf.Abs(off.x), 1, 59);
			Assert.InRange(Mathf.Abs(off.y), 1, 19);
			// a range of zero keeps that axis on the target; a mistyped wait is reported and the host goes on
			Commands.Find("Canvas/Screen/Shop/Customer").GetComponent<ShopMoveToRange>().m_moveToRangeEvs[0].m_range.y = 0;
			// The mistyped wait is reported as unknown, and the following 1.1 s wait, longer than
			// the first walk needed, still brings ev_walked.
			Run("send Hand ev_walk", "wait 1s", "wait 1.1");
			Assert.Contains("unknown command: wait 1s", m_out.ToString());
			Assert.Contains("event Customer ev_walked", Events());
			Assert.Equal(-120, Rect("Canvas/Screen/Shop/Customer").Pos().y, 2);
		}

		[Fact]
		public void Shop_RegisterSubmitAddsToTheTotal_AndCountsBaggedItems() {
			Start("shop");
			string keys = "tap Canvas/Screen/Shop/Register/";
			Run(keys + "Key1", keys + "Key2", keys + "Submit", keys + "Key5", keys + "Submit");
			// 12 is submitted, then 5: the total adds them to 17, the customer's payment shows the
			// same, and the input is back at 0.
			Assert.Equal("17", Txt("Canvas/Screen/Shop/Register/Total"));
			Assert.Equal("17", Txt("Canvas/Screen/Shop/Customer/Payment"));
			Assert.Equal("0", Txt("Canvas/Screen/Shop/Register/Input"));
			Assert.Equal(2, Events().Count(e => e == "event Register ev_price_submitted"));
			Run("send Hand ev_item_in_cart", "send Hand ev_item_in_cart", "send Hand ev_item_in_bag");
			// Two items are in the cart but only one is bagged, so ev_all_bagged waits for the
			// second bag.
			Assert.DoesNotContain("event Register ev_all_bagged", Events());
			Run("send Hand ev_item_in_bag");
			Assert.Contains("event Register ev_all_bagged", Events());
		}

		[Fact]
		public void Shop_ConfettiFallsWhileOn_AndHidesWhenOff() {
			Start("shop");
			Run("send Hand ev_confetti_on");
			GameObject[] pieces = Shown("Canvas/Confetti");
			Assert.Equal(8, pieces.Length);
			float[] ys = pieces.Select(p => ((RectTransform)p.transform).Y()).ToArray();
			Run("wait 0.5");
			// Each of the 8 pieces must be lower after 0.5 s than its own starting y.
			Assert.All(pieces.Select((p, i) => ((RectTransform)p.transform).Y() < ys[i]), Assert.True);
			Run("send Hand ev_confetti_off");
			Assert.Empty(Shown("Canvas/Confetti"));
		}

		[Fact]
		public void Shop_StaysOrChangesScene_ByWhetherAnythingWasDroppedInTheCart() {
			Start("shop");
			Run("send Hand ev_checkout");
			Assert.Contains("event Cart ev_next_scene", Events());
			// With nothing dropped, checkout moves on; after one ev_item_dropped the next checkout
			// gives ev_stay instead.
			Run("send Hand ev_item_dropped", "send Hand ev_checkout");
			string[] events = Events();
			Assert.Contains("event Cart ev_stay", events);
			Assert.DoesNotContain("event Cart ev_next_scene", events);
		}

		[Fact]
		public void Shop_ScreenScrollsToTheCanvas() {
			Start("shop");
			Assert.Equal(132f, Rect("Canvas/Screen").X());
			Start("shop", 900, 640);
			// The default canvas gives 132 and a 900 by 640 canvas gives 250, so the screen's x
			// follows the canvas size.
			Assert.Equal(250f, Rect("Canvas/Screen").X());
		}

		[Fact]
		public void Shop_TimerEndsTheGame_UnlessStopped() {
			Start("shop");
			Run("send Hand ev_start_timer", "wait 9.9");
			Assert.DoesNotContain("event Clock ev_time_up", Events());
			// 9.9 s is short of the 10 s timer and 10.1 s is past it. The second run stops at 5 s,
			// then waits 10 s more with no ev_time_up.
			Run("wait 0.2");
			Assert.Contains("event Clock ev_time_up", Events());
			Run("send Hand ev_start_timer", "wait 5", "send Hand ev_stop_timer", "wait 10");
			Assert.DoesNotContain("event Clock ev_time_up", Events());
		}

		[Fact]
		public void AnyScene_RandomEventFromTheList_RemovingItems_UntilEmpty() {
			Start("bath");
			Run("send Hand ev_pick_toy");
			// Events()[0] is the echoed Hand ev_pick_toy and [1] is the toy drawn from the three.
			Assert.Contains(Events()[1], new[] { "event Toys ev_duck", "event Toys ev_boat", "event Toys ev_fish" });
			Run("send Hand ev_duck_done", "send Hand ev_boat_done", "send Hand ev_pick_toy", "send Hand ev_pick_toy");
			// Picking doesn't remove a toy but the done events do, so after duck and boat both
			// picks must yield fish.
			Assert.Equal(2, Events().Count(e => e == "event Toys ev_fish"));
			Run("send Hand ev_fish_done", "send Hand ev_pick_toy");
			// ev_toys_empty follows at once the done event that empties the list, and a pick on
			// the empty list sends nothing more.
			Assert.Equal(new[] { "event Hand ev_fish_done", "event Toys ev_toys_empty", "event Hand ev_pick_toy" }, Events());
		}

		[Fact]
		public void AnyScene_RandomNumber_OnStartAndOnRequest() {
			// Starting the scene sends exactly one event, a start number from 1 to 3. Each roll's
			// event, after the echoed send, carries 1 to 6.
			Assert.Matches("^event Dice ev_startrandom[1-3]$", Assert.Single(Start("bath")));
			for (int i = 0; i < 10; i++) {
				Run("send Hand ev_roll");
				Assert.Matches("^event Dice ev_rolled[1-6]$", Events()[1]);
			}
		}

		[Fact]
		public void AnyScene_StopsAllSoundsButTheMusicAndTheListedOnes() {
			Start("bath");
			Assert.Equal("bgm_bath", CEngine.Instance.GetSystem<NordetorPtdSystem>().GetCurrentBGM());
			Assert.Equal(new[] { "bgm_bath", "quack", "splash", "water" }, Playing());
			Run("send Hand ev_quiet");
			// ev_quiet stops quack and splash but leaves the music and water, the listed sound.
			Assert.Equal(new[] { "bgm_bath", "water" }, Playing());
		}

		[Fact]
		public void AnyScene_StopsTweens_PlaysTheResetTween_ThenSaysSo() {
			Start("bath");
			RectTransform duck = Rect("Canvas/Duck");
			Run("wait 0.5");
			Assert.InRange(duck.localScale.x, 1.2f, 1.3f);
			Run("send Hand ev_reset_duck", "wait 0.5");
			// Until the reset tween ends, the duck stays between 1.2 and 1.3. At 0.5 s there is
			// neither scale 1 nor ev_duck_reset; 0.6 s later there are both.
			Assert.InRange(duck.localScale.x, 1.2f, 1.3f);
			Assert.DoesNotContain("quack", Playing());
			Assert.DoesNotContain("event Duck ev_duck_reset", Events());
			Run("wait 0.6");
			Assert.Equal(1f, duck.localScale.x);
			Assert.Contains("event Duck ev_duck_reset", Events());
		}

		[Fact]
		public void Food_ClonesTheFoodNamedByTheEvent_AndUndoes() {
			Start("food");
			Run("tap Canvas/Side/Item2");
			Image food = Assert.Single(Shown("Canvas/Table/Plate")).GetComponent<Image>();
			// Tapping Item2 sends ev_food3, and the plate shows one clone whose sprite is named
			// after that event, sized 50 by 50.
			Assert.Equal("ev_food3", food.sprite.name);
			Assert.Equal(new Vector2(50, 50), food.rectTransform.sizeDelta);
			Assert.Equal(new[] { "event Side ev_food3", "event Plate ev_food_cloned" }, Events());
			Run("send Hand ev_undo");
			Assert.Empty(Shown("Canvas/Table/Plate"));
			Assert.Contains("event Plate ev_food_undone", Events());
		}

		[Fact]
		public void Food_TapPlacesSauce_FlushHidesIt() {
			Start("food");
			Run("tap Canvas/Side/Item1", "tap Canvas/Table", "tap Canvas/Table");
			GameObject[] sauce = Shown("Canvas/Table").Where(g => g.name != "Plate").ToArray();
			Assert.Equal(2, sauce.Length);
			// Once a side item is chosen, each table tap places one sauce at the table's own
			// position. ev_wipe hides every child but the plate.
			Assert.All(sauce, s => Assert.Equal(Rect("Canvas/Table").position, s.transform.position));
			Assert.Equal(2, Events().Count(e => e == "event Table ev_sauce"));
			Run("send Hand ev_wipe");
			Assert.Equal(new[] { "Plate" }, Shown("Canvas/Table").Select(g => g.name));
		}

		[Fact]
		public void Food_SideSelectionScrolls_AndSaysWhichItemWasTapped() {
			Start("food");
			RectTransform side = Rect("Canvas/Side");
			Run("drag Canvas/Side -100,0");
			// The side starts at -500, so a 100 px left drag puts it at -600. Over 2 s it keeps
			// drifting left but stays above -700.
			Assert.Equal(-600f, side.X());
			Run("wait 2");
			Assert.InRange(side.X(), -700f, -601f);
			Run("drag Canvas/Side 300,0");
			// From anywhere in (-700, -601], a 300 px right drag would pass -401, so reading -500
			// shows the side is held at -500.
			Assert.Equal(-500f, side.X());
			Events();
			Run("tap Canvas/Side/Item4");
			// Events was cleared just before, so the tap's ev_food5 comes first.
			Assert.Equal("event Side ev_food5", Events()[0]);
		}

		[Fact]
		public void Food_DraggedFoodFollowsTheFinger() {
			Start("food");
			Run("tap Canvas/Side/Item1", "drag Canvas/Table/Plate/Food3 -200,-50");
			Vector3 pos = Rect("Canvas/Table/Plate/Food3").position;
			Assert.Equal(50f, pos.x, 2);
			Assert.Equal(30f, pos.y, 2);
		}

		[Fact]
		public void Rule_AnInactiveComponentIgnoresEvents() {
			Start("shop");
			Run("send Clock ev_time_up", "send Hand ev_item_in_cart", "send Hand ev_item_in_bag");
			// The test expects no ev_all_bagged after ev_time_up, with one item carted and one
			// bagged.
			Assert.DoesNotContain("event Register ev_all_bagged", Events());
			Start("food");
			Run("tap Canvas/Table");
			// Before a side item is chosen a table tap sends nothing.
			Assert.Empty(Events());
			Run("tap Canvas/Side/Item1", "tap Canvas/Table");
			Assert.Contains("event Table ev_sauce", Events());
		}

		[Fact]
		public void Rule_AFamilyReceiverTakesEveryEventThatBeginsWithItsId_FromItsSender() {
			Start("food");
			Run("send Side ev_food12", "send Hand ev_food7", "send Side ev_foo");
			// Only Side's events that begin with ev_food reach the plate. Hand's ev_food7 comes
			// from the wrong sender, and ev_foo is shorter than the id.
			Assert.Equal("ev_food12", Assert.Single(Shown("Canvas/Table/Plate")).GetComponent<Image>().sprite.name);
			Start("bath");
			Run("send Sponge ev_wash2");
			// The test expects ev_wash2 to show no foam, so the wash receiver takes only its exact
			// id.
			Assert.Empty(Shown("Canvas/Body", "bdsoap"));
		}

		[Fact]
		public void Rule_TheRegisterTakesTwoDigitsAtMost() {
			Start("shop");
			string keys = "tap Canvas/Screen/Shop/Register/";
			Run(keys + "Key1", keys + "Key2", keys + "Key3");
			Assert.Equal("12", Txt("Canvas/Screen/Shop/Register/Input"));
			Run(keys + "Submit", keys + "Key0", keys + "Key7", keys + "Key8", keys + "Key9");
			// After a submit the input reads 0, and that 0 is not counted as a digit. 7 replaces
			// it, 8 makes 78, and 9 is dropped.
			Assert.Equal("78", Txt("Canvas/Screen/Shop/Register/Input"));
		}
	}
}
