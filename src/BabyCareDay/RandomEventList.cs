/*
 * Broadcasts one randomly chosen event from an editable list when a trigger event arrives, and
 * lets other events remove entries from that list by id. Triggers are checked before removal
 * requests, and nothing is handled while the component is inactive. When a removal empties the
 * list, the empty-list event is broadcast.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Norvelix;
using Norvelix.Core;
using Norvelix.Pretend;

namespace Dravatia.BabyCareDay
{
public class RandomEventList : PtdComponentActive
{

    [Serializable]
    public class RemoveListEv : BaseReceiverEv
    {
        public string m_evToRemove;
    }

    public BaseReceiverEv[] m_onRandomEvs;
    public List<BaseSenderEv> m_eventList;
    public RemoveListEv[] m_onRemoveList;
    public BaseSenderEv m_onEmptyList;

    private System.Random m_rand;

    public override void InitComponent (ISceneStarter sceneStarter, IGameController gameController)
    {
        base.InitComponent (sceneStarter, gameController);
        m_rand = MathExtensions.GetRandom ();
    }

    public override void OnStartGame ()
    {
        base.OnStartGame ();
    }

    public override bool OnReceiveEvent (BaseSenderEv ev, EventScope scope)
    {
        base.OnReceiveEvent (ev, scope);
        if(IsActive)
        {
            for (var i = 0; i < m_onRandomEvs.Length; i++)
            {
                if (m_onRandomEvs[i].Matches(ev, scope))
                {
                    // With an empty list GetRandom returns -1, so nothing is broadcast, yet the
                    // event still counts as handled.
                    GenerateRandomEvent (GetRandom ());
                    return true;
                }
            }
            for (var i = 0; i < m_onRemoveList.Length; i++)
            {
                if (m_onRemoveList[i].Matches(ev, scope))
                {
                    RemoveEvList (m_onRemoveList[i].m_evToRemove);
                    return true;
                }
            }
        }
        return false;
    }

    private int GetRandom()
    {
        if(m_eventList.Count <= 0)
        {
            return -1;
        }
        // The upper bound is exclusive: with three entries the index is 0, 1 or 2.
        return m_rand.Next (0, m_eventList.Count);
    }

    private void GenerateRandomEvent(int index)
    {
        if (index < 0)
        {
            return;
        }
        BroadcastEvent ( m_eventList[index] );
    }

    private void RemoveEvList(string removeEv)
    {
        // Only the first entry with a matching id is removed; an id not in the list changes
        // nothing.
        for (int i = 0; i < m_eventList.Count; i++)
        {
            if (m_eventList[i].m_eventId == removeEv)
            {
                m_eventList.RemoveAt (i);

                if(m_eventList.Count == 0)
                {
                    BroadcastEvent( m_onEmptyList );
                }

                return;
            }
        }
    }
}
}
