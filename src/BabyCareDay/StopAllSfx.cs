/*
 * Stops sound effects at once when a configured event arrives. Every source in the sound effect
 * manager is stopped unless its audio name equals the current background music, or filtering is on
 * and the name is in the filtered list. Both system references are fetched in InitComponent, which
 * must run before the stop event.
 */
using UnityEngine;
using Norvelix;
using Norvelix.Core;
using Norvelix.Audio;
using Norvelix.Pretend;
using Dravatia.Pretend;

namespace Dravatia.BabyCareDay
{
public class StopAllSfx : PtdComponentActive
{
    public BaseReceiverEv       m_onStopAllSfx;
    public bool                 m_isFiltered;

    [ConditionalHide("m_isFiltered", true)]
    public string[]             m_filteredSounds;

    private SfxManager          m_sfxManager;
    private NordetorPtdSystem     m_ptdSystem;

    public override void InitComponent (ISceneStarter sceneStarter, IGameController gameController)
    {
        base.InitComponent (sceneStarter, gameController);
        m_ptdSystem             = sceneStarter.Engine.GetSystem<NordetorPtdSystem>();
        m_sfxManager            = sceneStarter.Engine.GetSystem<AudioSystem>().GetManager<SfxManager>();
    }

    public override void OnStartGame ()
    {
        base.OnStartGame ();
    }

    public override bool OnReceiveEvent(BaseSenderEv ev, EventScope scope)
    {
        base.OnReceiveEvent (ev, scope);
        if (IsActive && m_onStopAllSfx.Matches (ev, scope))
        {
            StopAllSound ();
            return true;
        }
        return false;
    }

    private void StopAllSound()
    {
        foreach (var item in m_sfxManager.m_sources)
        {
            string itemSoundName            = item.GetAudioName();
            // Comparing with the name of the music currently playing keeps the background track
            // running.
            if(item.GetAudioName() != m_ptdSystem.GetCurrentBGM())
            {
                bool flagIsFiltered             = false;
                // Filtered names keep playing. With filtering off, the list is ignored even if it
                // has entries.
                if (m_isFiltered)
                {
                    for (int i = 0; i < m_filteredSounds.Length; i++)
                    {
                        if ( itemSoundName == m_filteredSounds[i] )
                        {
                            flagIsFiltered = true;
                            break;
                        }
                    }
                }
                if(!flagIsFiltered)
                    item.StopSoundImmediate();
            }
        }
    }
}
}
