/*
 * When a configured event arrives, tweens this object's RectTransform linearly to a randomized
 * point near that event's target over its duration, then broadcasts that event's done event. Each
 * axis gets its own random offset of up to its range, with a random sign. The tween chainer is
 * advanced from UpdateComponent.
 */
using System.Collections.Generic;
using UnityEngine;
using Norvelix.Pretend;
using Norvelix.Tween;

namespace Dravatia.BabyCareDay
{
	public class ShopMoveToRange : PtdComponentActive, IUpdateableComponent
	{
		[System.Serializable]
		public class MoveToRangeEv : BaseReceiverEv
		{
			public MoveToRangeSenderEv m_onMoveDoneEv;
			public Vector2 m_target;
			public Vector2 m_range;
			public float m_duration;
		}

		[System.Serializable]
		public class MoveToRangeSenderEv : BaseSenderEv
		{
			public MoveToRangeSenderEv(BaseSenderEv other) : base (other){}
		}

		public MoveToRangeEv[] m_moveToRangeEvs;

		private CTweenChainer m_tweener;
		private System.Random m_rand;

		public override void InitComponent(Norvelix.Core.ISceneStarter sceneStarter, IGameController gameController)
		{
			base.InitComponent (sceneStarter, gameController);
			m_tweener = new CTweenChainer ();
			m_tweener.Add (this.gameObject);
			m_rand = Norvelix.MathExtensions.GetRandom ();
		} 

		public override void OnStartGame ()
		{
			base.OnStartGame ();
		}

		public override bool OnReceiveEvent (BaseSenderEv ev, EventScope scope)
		{
			base.OnReceiveEvent (ev, scope);

			if (IsActive) {
				for (int i = 0; i < m_moveToRangeEvs.Length; i++) {
					var moveToRangeEv = m_moveToRangeEvs [i];

					if (moveToRangeEv.Matches (ev, scope)) {
						var tweens = new HashSet<ITween> ();

						// X and Y are offset independently, each with its own range.
						float posx = SetTarget (moveToRangeEv.m_target.x, moveToRangeEv.m_range.x);
						float posy = SetTarget (moveToRangeEv.m_target.y, moveToRangeEv.m_range.y);
						string tweenId = "tw_move" + i;
						// Each slot has its own id, "tw_move" plus its index, so a repeated
						// trigger first stops that slot's running move.
						m_tweener.StopTween(tweenId);
						tweens.Add(new CTweenMove(tweenId, this.gameObject,new Vector2(posx,posy), moveToRangeEv.m_duration, Easing.Linear, Norvelix.Tween.TargetType.RectTransform));

						m_tweener.PlayOnly (tweens, ()=>{
							// A fresh event is built from just the id and sender id of the
							// configured done event.
							BaseSenderEv moveDoneEv = new BaseSenderEv(moveToRangeEv.m_onMoveDoneEv.m_eventId);
							moveDoneEv.m_senderId = moveToRangeEv.m_onMoveDoneEv.m_senderId;
							BroadcastEvent (moveDoneEv);
						});

						return true;
					}
				}
			} 

			return false;
		}

		public void UpdateComponent (float dt)
		{
			m_tweener.Update(dt);
		}

		private float SetTarget(float pos, float range)
		{
			// The range is rounded; below 1 there is no offset, and otherwise Next(1, max) yields
			// 1..max-1 (1 when max is 1). For pos 100 and range 3.4, max is 3 and the result is
			// 98, 99, 101 or 102.
			int maxRange = (int)(Norvelix.MathExtensions.Round (range));
			float targetRange = maxRange < 1 ? 0 : m_rand.Next (1, maxRange);
			if (m_rand.Next (1, 3) == 2) {
				targetRange = -targetRange;
			}

			return pos + targetRange;
		}
    }
}
