/*
 * Plays an item pickup: the object grows from zero to 0.6 scale, adding 0.1 to t every 0.01 s,
 * then waits 0.2 s. After that it swaps the balloon for its particle effect, schedules its own
 * destruction and tells Game_Manager to apply the stored kind.
 */
using UnityEngine;

public class Item_Effect : MonoBehaviour
{
    [Header("Parent Class")]
    public Game_Manager     m_cGameManager;

    [Header("Objects")]
    public GameObject       m_objBalloon;
    public GameObject       m_objEffect;

    private const float     SIZE_MAX    = 0.6f;
    private const float     TIME_OFFSET = 0.1f;
    /// <summary>
    /// Lerp parameter. Vector3.Lerp clamps it, so the scale never goes past SIZE_MAX even if t
    /// overshoots 1.
    /// </summary>
    private float           t           = 0;

    private Data_Manager.BALLOON_KIND   m_nKind;

    public void Initialize( Data_Manager.BALLOON_KIND nKind )
    {
        t                                           = 0;
        m_nKind                                     = nKind;
        gameObject.transform.localScale             = new Vector3( 0.0f, 0.0f, 0.0f );

        m_objBalloon.gameObject.SetActive( true );
        m_objEffect.SetActive( false );

        InvokeRepeating( "Invoke_Scale", 0.0f, 0.01f );
    }

    private void    Invoke_Scale()
    {
        t   += TIME_OFFSET;

        Vector3   cur_size          = Vector3.Lerp( new Vector3( 0.0f, 0.0f, 0.0f ), 
                                                    new Vector3( SIZE_MAX, SIZE_MAX, SIZE_MAX ),
                                                    t );
        gameObject.transform.localScale= cur_size;

        if( t >= 1.0f )
        {
            CancelInvoke( "Invoke_Scale" );
            Invoke( "Initialize_Explosion", 0.2f );
        }
    }

    public void Initialize_Explosion()
    {
        m_objBalloon.gameObject.SetActive( false );

        ParticleSystem      Ps = m_objEffect.GetComponent<ParticleSystem>();
        if( Ps != null )
        {
            // Destruction is only scheduled when the effect has a ParticleSystem.
            Destroy( this.gameObject, Ps.duration + Ps.startLifetime);
        }

        AudioSource      As = m_objEffect.GetComponent<AudioSource>();
        if( As != null )
        {
            // Set before the effect is activated below, so playOnAwake still decides whether the
            // clip plays.
            if( Data_Manager.m_bSoundOn == false )
            {
                As.playOnAwake = false;
            }
        }

        m_objEffect.SetActive( true );

        m_cGameManager.Evt_Excute_Item_Func( m_nKind );
    }
}
