/*
 * A cash-register keypad. Digit taps build an entry of up to two characters in m_textInput, and
 * submit adds that entry to a running total shown in two texts, then broadcasts m_onSubmitPriceEv.
 * Separately, it counts cart events and bag events, and broadcasts m_onAllItemDone when the bag
 * count reaches the cart count.
 */
using UnityEngine;
using Norvelix.Pretend;
using Norvelix.Audio;
using UnityEngine.UI;

namespace Dravatia.BabyCareDay
{
	public class ShopCashRegisterController : PtdComponentActive, IUpdateableComponent
	{
		public BaseReceiverEv m_onCountItemInCartEv;
		public BaseReceiverEv m_onItemInBag;
		public BaseSenderEv m_onSubmitPriceEv;
		public BaseSenderEv m_onAllItemDone;

		public Text m_textInput;
		public Text m_textTotal;
		public Text m_paymentText;

		private SfxManager m_sfxManager;
		private int m_total;
		private int m_itemInCart;
		private int m_itemInBag;

		public void OnTapNumber(int number){
			// The cap makes each entry 0–99; further taps are ignored without playing the button
			// sound.
			if (m_textInput.text.Length == 2) {
				return;
			}
			
			// "0" is a placeholder, so the first digit replaces it rather than being appended
			// after it.
			if (m_textInput.text == "0") {
				m_textInput.text = number.ToString();
			} else {
				m_textInput.text = m_textInput.text + number.ToString();
			}
			m_sfxManager.PlaySound ("cashier_button", 1, 0, false, null);

		}

		public void OnTapSubmit(){
			// The total accumulates across submits; OnStartGame resets the texts and m_itemInCart
			// but not m_total or m_itemInBag.
			m_total += int.Parse (m_textInput.text);
			m_textInput.text = "0";
			m_textTotal.text = m_total.ToString();
			m_paymentText.text = m_total.ToString ();
			m_sfxManager.PlaySound ("submit_button", 1, 0, false, null);
			BroadcastEvent (m_onSubmitPriceEv);
		}

		public override void InitComponent (Norvelix.Core.ISceneStarter sceneStarter, IGameController gameController)
		{
			base.InitComponent (sceneStarter, gameController);
			m_sfxManager = sceneStarter.Engine.GetSystem<AudioSystem> ().GetManager<SfxManager> ();
		}

		public override void OnStartGame ()
		{
			base.OnStartGame ();
			m_textInput.text = "0";
			m_textTotal.text = "0";
			m_itemInCart = 0;
		} 

		public override bool OnReceiveEvent (BaseSenderEv ev, EventScope scope)
		{
			base.OnReceiveEvent (ev, scope);

			if (IsActive) {
				if (m_onCountItemInCartEv.Matches (ev, scope)) {
					m_itemInCart++;
					return true;
				}

				if (m_onItemInBag.Matches (ev, scope)) {
					m_itemInBag++;

					// This is an equality test, so it fires once: with 3 cart events, the third
					// bag event broadcasts, and a fourth does not.
					if (m_itemInBag == m_itemInCart) {
						BroadcastEvent (m_onAllItemDone);
					}
					return true;
				}
			}
		
			return false;
		}

		public void UpdateComponent (float dt)
		{
		}
	}

}
