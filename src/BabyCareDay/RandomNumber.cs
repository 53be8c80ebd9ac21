/*
 * Turns incoming trigger events into new events whose ids end in a random number; for example, id
 * ev_pick with 3 drawn becomes ev_pick3. Each configured receiver carries its own range plus the
 * id prefix and sender to use, and matching stops at the first receiver that fits. Optionally, one
 * number from the component's own range is broadcast at game start under a fixed prefix.
 */
using System;
using UnityEngine;
using Norvelix;
using Norvelix.Core;
using Norvelix.Modular;
using Norvelix.Pretend;

namespace Dravatia.BabyCareDay
{
public class RandomNumber : PtdComponentActive {

    [Serializable]
    public class RandomNumberEvent : BaseReceiverEv
    {
        public RandomNumberSenderEv m_onRandomNumberEv;
    }

    [Serializable]
    public class RandomNumberSenderEv : BaseSenderEv
    {
        public int                  m_minNumber;
        public int                  m_maxNumber;

        public RandomNumberSenderEv(BaseSenderEv other) : base (other)
        { }

        
    }

    public RandomNumberEvent[]      m_randomNumberEvs;
    public bool                     m_randomOnStart;
    public int                      m_minNumber;
    public int                      m_maxNumber;

    public override void InitComponent (ISceneStarter sceneStarter, IGameController gameController)
    {
        base.InitComponent (sceneStarter, gameController);
    }

    public override void OnStartGame ()
    {
        base.OnStartGame ();
        if (m_randomOnStart && IsActive)
        {
            // The start event's name is the fixed prefix followed by the number, e.g.
            // ev_startrandom2.
            int number  = GetRandom(m_minNumber, m_maxNumber);
            BaseSenderEv ev = new BaseSenderEv(this.gameObject.name, "ev_startrandom" + number);
            BroadcastEvent(ev);
        }
    }

    public override bool OnReceiveEvent (BaseSenderEv ev, EventScope scope)
    {
        base.OnReceiveEvent (ev, scope);
        if (IsActive)
        {
            for (int i = 0; i < m_randomNumberEvs.Length; i++)
            {
                if (m_randomNumberEvs[i].Matches (ev, scope))
                {
                    int number = GetRandom (m_randomNumberEvs[i].m_onRandomNumberEv.m_minNumber, m_randomNumberEvs[i].m_onRandomNumberEv.m_maxNumber);
                    GenerateRandomEvent (m_randomNumberEvs[i], number);
                    return true;
                }
            }
        }
        return false;
    }

    private int GetRandom(int min, int max)
    {
        // Next excludes its upper bound, so adding one makes max inclusive: min 1 and max 3 give
        // 1, 2 or 3.
        return MathExtensions.GetRandom().Next(min, max + 1);
    }

    private void GenerateRandomEvent (RandomNumberEvent ev, int number)
    {
        // Only the id prefix and sender id are copied from the configured event.
        BaseSenderEv senderEv       = new BaseSenderEv(ev.m_onRandomNumberEv.m_eventId + number.ToString());
        senderEv.m_senderId         = ev.m_onRandomNumberEv.m_senderId;
        BroadcastEvent ( senderEv );
    }


}
}
