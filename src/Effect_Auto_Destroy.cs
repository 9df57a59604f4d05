/*
 * Schedules an effect clone's own destruction after its particle duration plus start lifetime, and
 * turns off play-on-awake audio when silence is requested or sound is off.
 */
using UnityEngine;

public class Effect_Auto_Destroy : MonoBehaviour
{
    private ParticleSystem  m_Ps;

    public void Initialize( bool bNoSound )
    {
        m_Ps    = gameObject.GetComponent<ParticleSystem>();
        if( m_Ps != null )
        {
            Destroy( gameObject, m_Ps.duration + m_Ps.startLifetime);
        }

        AudioSource      As = gameObject.GetComponent<AudioSource>();
        if( As != null )
        {
            if( bNoSound == true || Data_Manager.m_bSoundOn == false )
            {
                As.playOnAwake = false;
            }
        }
    }
}
