/*
 * Spawns visual effects by cloning template objects placed in the scene. Each Req_ method clones a
 * template, parents the clone beside the template, initializes it and activates it. Balloon
 * effects are tinted through a recursive particle color pass and cleaned up by
 * Effect_Auto_Destroy. Letter messages and item effects hand their work to Letter_Object and
 * Item_Effect.
 */
using UnityEngine;

public class Effect_Ctrl : MonoBehaviour
{
    [Header("Balloon Explosion")]
    public GameObject       m_objBalloon_Effect;
    public GameObject       m_objExploBalloon_Effect;
    public GameObject       m_objBonus_Effect;
    public GameObject       m_objTrapBomb_Effect;
    public GameObject       m_objTimeBomb_Effect;

    [Header("Message Effects")]
    public Letter_Object[]  m_arrLevelUp;
    public Letter_Object[]  m_arrFeverTime;
    public Letter_Object[]  m_arrTimeOut;

    [Header("Item Effects")]
    public Item_Effect      m_cTouchTrap_Item_Effect;
    public Item_Effect      m_cTimeTrap_Item_Effect;
    public Item_Effect      m_cAddTime_Item_Effect;

    [Header("Game Object")]
    public GameObject       m_obj_Levelup_Effect;

    /// <summary>
    /// Hides the templates so they stay invisible and so clones made from them start inactive.
    /// </summary>
    public void Initialize()
    {
        m_objBalloon_Effect.SetActive( false );
        m_objBonus_Effect.SetActive( false ); 
        m_objTrapBomb_Effect.SetActive( false );
        m_objTimeBomb_Effect.SetActive( false );

        for( int i=0; i<m_arrLevelUp.Length; i++ )
        {
            m_arrLevelUp[i].gameObject.SetActive( false );
        }
        for( int i=0; i<m_arrFeverTime.Length; i++ )
        {
            m_arrFeverTime[i].gameObject.SetActive( false );
        }
        for( int i=0; i<m_arrTimeOut.Length; i++ )
        {
            m_arrTimeOut[i].gameObject.SetActive( false );
        }

        m_cTouchTrap_Item_Effect.gameObject.SetActive( false ); 
        m_cTimeTrap_Item_Effect.gameObject.SetActive( false );
        m_cAddTime_Item_Effect.gameObject.SetActive( false );
    }

    // 발화.
    public void     Req_Activate_Balloon_Explosion( Data_Manager.BALLOON_KIND nKind, Vector3 ExpPos, Color col, bool bNoSound, bool bExploBalloon )
    {
        GameObject  obj; 
        switch( nKind )
        {
            case Data_Manager.BALLOON_KIND.BONUS_BOMB:
                obj = Instantiate( m_objBonus_Effect );
                break ;

            default:
                if( bExploBalloon )
                {
                    obj     = Instantiate( m_objExploBalloon_Effect );
                    Set_ParticleColor( obj, col );
                }
                else
                {
                    obj     = Instantiate( m_objBalloon_Effect );
                    Set_ParticleColor( obj, col );
                }
                break ;
        }
        // For hidden templates the clone is still inactive here, so clearing playOnAwake takes
        // effect before activation would play the sound.
        obj.GetComponent<Effect_Auto_Destroy>().Initialize( bNoSound );

        obj.transform.parent    = m_objBalloon_Effect.transform.parent;
        // A fixed z of -5 puts every effect at the same depth whatever the balloon's z.
        ExpPos.z                = -5.0f;
        obj.transform.position  = ExpPos;
        obj.SetActive( true );
    }

    // 발화.
    public void     Req_Activate_Balloon_Trap( Data_Manager.BALLOON_KIND nKind, Vector3 ExpPos, Color col, bool bNoSound )
    {
        GameObject  obj; 
        switch( nKind )
        {
            case Data_Manager.BALLOON_KIND.TOUCH_BOMB:
                obj = Instantiate( m_objTrapBomb_Effect );
                break ;

            case Data_Manager.BALLOON_KIND.TIME_BOMB:
                obj = Instantiate( m_objTimeBomb_Effect );
                break ;

            default:
                obj = Instantiate( m_objBalloon_Effect );
                Set_ParticleColor( obj, col );
                break ;
        }
        obj.GetComponent<Effect_Auto_Destroy>().Initialize( bNoSound );

        obj.transform.parent    = m_objBalloon_Effect.transform.parent;
        ExpPos.z                = -5.0f;
        obj.transform.position  = ExpPos;
        obj.SetActive( true );
    }

    // 레벨업 이펙트.
    public void     Req_Activate_LevelUp_Effect()
    {
        m_obj_Levelup_Effect.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );

        for( int i=0; i<m_arrLevelUp.Length; i++ )
        {
            Letter_Object   obj;
            obj                  = Instantiate( m_arrLevelUp[i] );
            obj.transform.parent = m_arrLevelUp[i].transform.parent;
            obj.Initialize( i );
            obj.gameObject.SetActive( true );
        }

        if( Data_Manager.m_bNoAD == false )
        {
            m_obj_Levelup_Effect.transform.localPosition = new Vector3( 0.0f, -1.05f, 0.0f );
        }
    }
    /// <summary>
    /// Letters get their index and one shared color, while the time-out letters below all get index
    /// 0 and black.
    /// </summary>
    public void     Req_Activate_FeverTime_Effect()
    {
        for( int i=0; i<m_arrFeverTime.Length; i++ )
        {
            Letter_Object   obj;
            obj                  = Instantiate( m_arrFeverTime[i] );
            obj.transform.parent = m_arrFeverTime[i].transform.parent;
            obj.Initialize( i, Data_Manager.hexToColor( "D4145A" ), true );
            obj.gameObject.SetActive( true );
        }
    }
    public void     Req_Activate_TimeOut_Effect()
    {
        for( int i=0; i<m_arrTimeOut.Length; i++ )
        {
            Letter_Object   obj;
            obj                  = Instantiate( m_arrTimeOut[i] );
            obj.transform.parent = m_arrTimeOut[i].transform.parent;
            obj.Initialize( 0, Color.black, true );
            obj.gameObject.SetActive( true );
        }
    }

    /// <summary>
    /// Each clone is given the kind it passes to Game_Manager when its animation ends.
    /// </summary>
    public void     Req_Activate_TouchTrap_Item_Effect()
    {
        Item_Effect obj;
        obj                     = Instantiate( m_cTouchTrap_Item_Effect );
        obj.transform.parent    = m_cTouchTrap_Item_Effect.transform.parent;
        obj.Initialize( Data_Manager.BALLOON_KIND.TOUCH_BOMB );
        obj.gameObject.SetActive( true );
    }
    public void     Req_Activate_TimeTrap_Item_Effect()
    {
        Item_Effect obj;
        obj                     = Instantiate( m_cTimeTrap_Item_Effect );
        obj.transform.parent    = m_cTimeTrap_Item_Effect.transform.parent;
        obj.Initialize( Data_Manager.BALLOON_KIND.TIME_BOMB );
        obj.gameObject.SetActive( true );
    }
    public void     Req_AddTime_Item_Effect()
    {
        Item_Effect obj;
        obj                     = Instantiate( m_cAddTime_Item_Effect );
        obj.transform.parent    = m_cAddTime_Item_Effect.transform.parent;
        obj.Initialize( Data_Manager.BALLOON_KIND.ADD_TIME );
        obj.gameObject.SetActive( true );
    }

    // 풍선 파티클 컬러 변경.
    private void    Set_ParticleColor( GameObject Effect, Color Col )
    {
        for( int i=0; i<Effect.transform.childCount; i++ )
        {
            Set_ParticleColor( Effect.transform.GetChild( i ).gameObject, Col );
        }

        ParticleSystem      Ps = Effect.GetComponent<ParticleSystem>();
        if( Ps != null )
        {
           Ps.startColor     = Col;
        }
    }
}
