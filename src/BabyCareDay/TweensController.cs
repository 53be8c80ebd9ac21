/*
 * Resets a set of tweens on demand and announces when the reset finishes. On init the reset tween
 * plays once. When a stop event matches, all the owner's tweens stop, optional named sounds stop,
 * and the reset tween plays. Its completion callback broadcasts the sender event paired with the
 * matching receiver. m_isReseting keeps a second request from restarting a reset already under
 * way.
 */
using System;
using UnityEngine;
using Norvelix;
using Norvelix.Core;
using Norvelix.Pretend;
using Norvelix.Tween;
using Norvelix.Audio;

namespace Dravatia.BabyCareDay
{
public class TweensController : PtdComponentActive, IUpdateableComponent
{
    [Serializable]
    public class TweensStopEvent : BaseReceiverEv
    {
        public OnStoppedSenderEv m_onStoppedEv;
    }

    [Serializable]
    public class OnStoppedSenderEv : BaseSenderEv
    {
        public OnStoppedSenderEv (BaseSenderEv other) : base (other)
        { }
    }

    public TweensStopEvent[]    m_tweensStopEvs;
    public string               m_tweenReset;
    public bool                 m_StopSounds;
    [ConditionalHide("m_StopSounds", true)]
    public string[]             m_soundsToStop;

    /// <summary>
    /// Holds the event to broadcast when the running reset ends; it is shared between requests, so
    /// the last matching request wins.
    /// </summary>
    private OnStoppedSenderEv   m_afterResetEv;

    private SfxManager          m_sfxManager;
    private bool                m_isReseting;

    public override void InitComponent (ISceneStarter sceneStarter, IGameController gameController)
    {
        base.InitComponent (sceneStarter, gameController);
        m_sfxManager            = sceneStarter.Engine.GetSystem<AudioSystem>().GetManager<SfxManager>();
        m_isReseting            = false;
        Owner.Tweener.PlayExistingTween( new string[] { m_tweenReset }, () =>
        {

        });
    }

    public override void OnStartGame ()
    {
        base.OnStartGame ();
    }

    public override bool OnReceiveEvent(BaseSenderEv ev, EventScope scope)
    {
        base.OnReceiveEvent (ev, scope);
        if (IsActive)
        {
            for (int i = 0; i < m_tweensStopEvs.Length; i++)
            {
                if (m_tweensStopEvs[i].Matches (ev, scope))
                {
                    // This is stored before the busy check. A request arriving mid-reset replaces
                    // the event sent at completion without starting another reset, and is still
                    // reported as handled.
                    m_afterResetEv                  = m_tweensStopEvs[i].m_onStoppedEv;
                    if (!m_isReseting)
                    {
                        if (m_StopSounds)
                        {
                            StopSounds();
                        }
                        m_isReseting                    = true;
                        Owner.Tweener.Stop();
                        Owner.Tweener.PlayExistingTween( new string[] { m_tweenReset }, () =>
                        {
                            m_isReseting        = false;
                            BroadcastEvent(m_afterResetEv);
                        });
                    }
                    return true;
                }
            }
        }
        return false;
    }

    public void UpdateComponent(float dt)
    {
      
    }

    private void StopSounds ()
    {
        for (int i = 0; i < m_soundsToStop.Length; i++)
        {
            // Each name in m_soundsToStop is stopped through the sound effect manager; this runs
            // only when m_StopSounds is set.
            m_sfxManager.StopAudioByName(m_soundsToStop[i], false, 1f);
        }
    }
}
}
