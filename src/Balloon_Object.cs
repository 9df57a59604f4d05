/*
 * Drives one balloon in the play field: Initialize sets its kind, random x position, color index
 * and blast size, and Req_Picked decides what a touch does. A plain balloon flood-fills the
 * same-colored, on-screen neighbors it touches through Req_Get_Explo_Balloons. When three or more
 * are caught, the touched balloon becomes a bonus bomb whose blast radius and power scale with the
 * catch. Each caught balloon pops through a delayed Explosion_Balloon, which destroys it, reports
 * to Game_Manager and pushes nearby bodies. Time bombs count down and end the game, and fever mode
 * swaps sprites, pauses time bombs and flashes balloons.
 */
using UnityEngine;

using System.Collections.Generic;

public class Balloon_Object : MonoBehaviour
{
    [Header("Camera")]
    public Camera m_MainCamera;

    [Header("Parent Class")]
    public Game_Manager m_Parent;

    [Header("Explo Object")]
    public GameObject   m_ObjExploBound;

    [Header("Time Bomb Object")]
    public SpriteRenderer m_TimeSprite;

    // gameObject and Transform
    private GameObject          m_GameObject;
    private Transform           m_Transform;

    // Components.
    private CircleCollider2D    m_Collider;
    private Rigidbody2D         m_RigidBody;
    private SpriteRenderer      m_SpriteRenderer;

    /// <summary>
    /// Working list for one pick. The flood fill or bonus search fills it, it is passed by ref to
    /// neighbors so they all add to the same list, and it is emptied once the explosions are
    /// scheduled.
    /// </summary>
    private List<Balloon_Object> m_lstExplo_Ballons;
    private bool                m_bNoSound = false;

    [Header("Effects")]
    public GameObject           m_objCloudEffect;
    public GameObject           m_objBombEffect;
    public GameObject           m_objFuseEffect;

    //.. variables.
    private float               m_fContactRadius        = 0.7f;
    /// <summary>
    /// Peak push force, multiplied by the caught balloon count when the balloon becomes a bonus
    /// bomb.
    /// </summary>
    private float               m_fPower                = 200.0f;

    // private variables.
    private Data_Manager.BALLOON_KIND   m_nKind         = Data_Manager.BALLOON_KIND.NONE;

    /// <summary>
    /// Set once this balloon has joined a chain or gone off, so a later Req_Picked on it does
    /// nothing.
    /// </summary>
    private bool                m_bExplo_Begin          = false;
    /// <summary>
    /// Passed to the effect controller, which uses it to choose the effect for balloons caught in a
    /// bonus blast.
    /// </summary>
    private bool                m_bExplo_Balloon        = false;

    /// <summary>
    /// Index into m_lstBalloonColors and the suffix of the Balloon_ sprite; the flood fill matches
    /// on it.
    /// </summary>
    private int                 m_nBalloon_Col_Num      = 0;
    private List<Color>          m_lstBalloonColors;

    // Fever Time
    private bool                m_bFever                = false;

    // Bomb Time.
    private int                 m_nBombTime;
    private Color               m_colTimeBomb;
    private Color               m_colTimeBombAlarm;

    //.. Balloon Object.
    public void Initialize( Data_Manager.BALLOON_KIND nBalloonKind )
    {
        m_nKind                 = nBalloonKind;

        m_lstExplo_Ballons      = new List<Balloon_Object>();
        m_bExplo_Begin          = false;
        m_bNoSound              = false;
        m_bFever                = false;

        m_ObjExploBound.SetActive( false );
        m_TimeSprite.gameObject.SetActive( false );

        m_nBalloon_Col_Num      = 0;
        m_lstBalloonColors       = new List<Color>();

        m_objCloudEffect.SetActive( false );
        m_objBombEffect.SetActive( false );
        m_objFuseEffect.SetActive( false );

        // Components are cached here on each call, so Initialize must run before any other method
        // that uses them.
        m_GameObject     = this.gameObject;
        m_Transform      = m_GameObject.transform;
        m_Collider       = m_GameObject.GetComponent<CircleCollider2D>();
        m_RigidBody      = m_GameObject.GetComponent<Rigidbody2D>();
        m_SpriteRenderer = m_GameObject.GetComponent<SpriteRenderer>();

        // Only x is randomized, within -2 to 2; y and z keep the spawn position.
        Vector3 vecPos      = m_Transform.position;
        vecPos.x            = Random.Range(-2.0f,2.0f);
        m_Transform.position= vecPos;

        // Order matters: Init_BalloonKind caps the color count by the list Init_Colors fills, and
        // Init_Explo_Size reads the m_nKind set above.
        Init_Colors();
        Init_BalloonKind();
        Init_Explo_Size();

        m_GameObject.SetActive( true );
    }

    public bool     Req_NotTrap()
    {
        if( m_nKind == Data_Manager.BALLOON_KIND.TIME_BOMB ||
            m_nKind == Data_Manager.BALLOON_KIND.TOUCH_BOMB )
        {
            return false;
        }
        return true;
    }

    public float    Req_GetDist( Vector3 vecPoint )
    {
        return Vector3.Distance( vecPoint, m_Transform.position );
    }
    
    //.. 터치가 되었음을 체크한다.
    public bool     Req_Picked( Vector3 vecPoint )
    {
        if( m_nKind == Data_Manager.BALLOON_KIND.TIME_BOMB ||
            m_nKind == Data_Manager.BALLOON_KIND.TOUCH_BOMB )
        {
            return false;
        }
        if( m_Collider.bounds.Contains( vecPoint ) == true )
        {
            Req_Picked();
            return true;
        }
        return false;
    }
    /// <summary>
    /// The branch is chosen by kind first and fever second. Plain balloons and bonus bombs keep
    /// their own branches even in fever, the fever branch handles the other kinds, and a touch bomb
    /// outside fever ends the game.
    /// </summary>
    public void     Req_Picked()
    {
        if( m_bExplo_Begin == true )
            return;

        if( m_nKind == Data_Manager.BALLOON_KIND.BALLOON )
        {
            m_bExplo_Begin  = true;
            // The balloon lists itself first, so the Contains check in Req_Get_Explo_Balloons
            // stops the search from coming back to it.
            m_lstExplo_Ballons.Add( this );

            Get_Explo_Balloons();

            // Example: a touched balloon with three same-colored neighbors gives a count of 4;
            // removing itself leaves 3, so the bonus bomb gets 3 times the radius and power. Traps
            // swept into the chain also count toward the 3.
            if( m_lstExplo_Ballons.Count >= 3 )
            {
                m_lstExplo_Ballons.RemoveAt( 0 );
                m_nKind = Data_Manager.BALLOON_KIND.BONUS_BOMB;
                Set_Bonus_Explo_Size();

                // Cleared so the new bonus bomb can be touched later; it is out of the list and
                // does not explode now.
                m_bExplo_Begin      = false;
            }

            for( int i=0; i<m_lstExplo_Ballons.Count; i++ )
            {
                // Pops are staggered: index i fires after 0.05*i seconds, so i=3 fires at 0.15 s.
                // With fewer than 3 caught, the touched balloon is index 0 and pops at once.
                m_lstExplo_Ballons[i].Req_Explosion( i );
            }

            m_lstExplo_Ballons.RemoveRange( 0, m_lstExplo_Ballons.Count );
            m_lstExplo_Ballons.Clear();
        }
        else if( m_nKind == Data_Manager.BALLOON_KIND.BONUS_BOMB )
        {
            m_bExplo_Begin  = true;
            m_lstExplo_Ballons.Add( this );

            // The bonus search takes every balloon object in range, whatever its color or kind,
            // without chaining further.
            Get_Bomb_Explo_Balloons();

            for( int i=0; i<m_lstExplo_Ballons.Count; i++ )
            {
                if( i == 0 )
                {
                    // The bomb itself plays sound. The others are silent and use the
                    // caught-balloon effect, and every one fires with no delay.
                    m_lstExplo_Ballons[i].Req_Explosion( 0, false );
                    
                }
                else 
                {
                    m_lstExplo_Ballons[i].Req_Explosion( 0, true, true );
                }
            }
            m_lstExplo_Ballons.RemoveRange( 0, m_lstExplo_Ballons.Count );
            m_lstExplo_Ballons.Clear();
        }
        else if( m_bFever )
        {
            m_bExplo_Begin  = true;
            m_lstExplo_Ballons.Add( this );

            Get_Explo_Balloons();

            for( int i=0; i<m_lstExplo_Ballons.Count; i++ )
            {
                m_lstExplo_Ballons[i].Req_Explosion( i );
            }

            m_lstExplo_Ballons.RemoveRange( 0, m_lstExplo_Ballons.Count );
            m_lstExplo_Ballons.Clear();
        }
        else if( m_nKind == Data_Manager.BALLOON_KIND.TOUCH_BOMB )
        {
            m_bExplo_Begin  = true;
            // Explosion_Trap destroys the balloon before Evt_GameOver is called.
            Explosion_Trap();

            m_Parent.Evt_GameOver();
        }
    }

    /// <summary>
    /// Recursive flood fill that adds to one shared list. It stops on a balloon already listed, on
    /// stones and above the screen. A balloon joins if its color index matches or it is a trap;
    /// traps join whatever their color and carry the fill on with the original index. Each balloon
    /// that joins searches around itself with its own radius.
    /// </summary>
    public void     Req_Get_Explo_Balloons( int Explo_Balloon_Num, ref List<Balloon_Object> lstBallons )
    {
        if( lstBallons.Contains( this ) == true )
            return;

        if( m_nKind == Data_Manager.BALLOON_KIND.STONE )
            return;

        if( Req_IS_inScreen() )
        {
            if( m_nBalloon_Col_Num == Explo_Balloon_Num ||
                m_nKind == Data_Manager.BALLOON_KIND.TOUCH_BOMB ||
                m_nKind == Data_Manager.BALLOON_KIND.TIME_BOMB )
            {
                // Marked now, so a touch on it before its delayed pop does nothing.
                m_bExplo_Begin  = true;

                lstBallons.Add( this );

                Collider2D[] Circles = Physics2D.OverlapCircleAll( m_Transform.position, m_fContactRadius/2.0f );

                foreach( Collider2D col in Circles )
                {
                    Balloon_Object  obj = col.GetComponent<Balloon_Object>();
                
                    if( obj != null )
                    {
                        obj.Req_Get_Explo_Balloons( Explo_Balloon_Num, ref lstBallons );
                    }
                }
            }
        }
    }

    /// <summary>
    /// The flags are kept in fields that Explosion_Balloon reads when the timer fires. Invoke calls
    /// the method by name, so renaming Explosion_Balloon breaks the pop.
    /// </summary>
    public void  Req_Explosion( int IDX, bool bNoSound = false, bool bExplo_Balloon = false )
    {
        m_bNoSound          = bNoSound;
        m_bExplo_Balloon    = bExplo_Balloon;
        // Invoke 를 사용 발화한다.
        Invoke( "Explosion_Balloon", 0.05f * IDX );
    }

    public Data_Manager.BALLOON_KIND  Req_Get_Kind()
    {
        return m_nKind;
    }

    /// <summary>
    /// Hides the effects, loads the fever sprite and starts a 0.1 s flash check. For a time bomb it
    /// also hides the counter and stops both timers, so the bomb cannot go off during fever.
    /// </summary>
    public void     Req_ActivateFeverTime()
    {
        m_bFever    = true;
        m_objFuseEffect.SetActive( false );
        m_objCloudEffect.SetActive( false );
        m_SpriteRenderer.sprite   = Resources.Load<Sprite>( "Image/Game/Concept_2/Bolloon_Trans" );
        m_SpriteRenderer.color    = Color.white;
        InvokeRepeating( "Invoke_Fever_Time",0.1f, 0.1f );
        if( m_nKind == Data_Manager.BALLOON_KIND.TIME_BOMB )
        {
            m_TimeSprite.gameObject.SetActive( false );

            CancelInvoke( "Invoke_TimeBomb_CountDown");
            CancelInvoke( "Invoke_TimeBomb_Alarm");
        }
    }
    /// <summary>
    /// Init_BalloonKind rolls a new color index and resets the sprite. For a time bomb it restarts
    /// the countdown from 10.
    /// </summary>
    public void     Req_DeactivateFeverTime()
    {
        m_bFever            = false;
        CancelInvoke( "Invoke_Fever_Time" );
        Init_BalloonKind();
    }

    /// <summary>
    /// Resets only the counter and its digit sprite; the running timers are left as they are.
    /// </summary>
    public void     Req_InitBombTime()
    {
        if( m_nKind == Data_Manager.BALLOON_KIND.TIME_BOMB )
        {
            m_nBombTime     = 10;
            m_TimeSprite.sprite  = Resources.Load<Sprite>( "Image/Game/Letter/Count_" + m_nBombTime );
        }
    }

    //.. 풍선은 무조건 스크린중 하나다.
    public bool     Req_IS_inScreen()
    {
        if( m_MainCamera.WorldToScreenPoint( m_Transform.position ).y < Screen.height )
        {
            return true;
        }
        return false;
    }

    //.. from here to below are private functions.
    private void    Init_Colors()
    {
        m_lstBalloonColors.Add( Data_Manager.hexToColor( "EF6678" ));
        m_lstBalloonColors.Add( Data_Manager.hexToColor( "D9A9FF" ));
        m_lstBalloonColors.Add( Data_Manager.hexToColor( "93E842" ));
        m_lstBalloonColors.Add( Data_Manager.hexToColor( "66D7FF" ));
        m_lstBalloonColors.Add( Data_Manager.hexToColor( "FFD54D" ));
        m_lstBalloonColors.Add( Data_Manager.hexToColor( "FF7E3E" ));
        m_lstBalloonColors.Add( Data_Manager.hexToColor( "5A5AFF" ));
        m_lstBalloonColors.Add( Data_Manager.hexToColor( "FF4DCD" ));
        m_lstBalloonColors.Add( Data_Manager.hexToColor( "05AA00" ));
        m_lstBalloonColors.Add( Data_Manager.hexToColor( "BF0025" ));

        m_colTimeBombAlarm  = Data_Manager.hexToColor( "D4145A" );
        m_colTimeBomb       = Data_Manager.hexToColor( "1A1A1A" );
    }
    /// <summary>
    /// Every kind gets a color index, traps included, because the explosion callbacks look up its
    /// color.
    /// </summary>
    private void    Init_BalloonKind()
    {
        m_SpriteRenderer.color = Color.white;

        // The number of colors in play grows with level: levels 0 to 9 give 5, level 23 gives
        // 5+2=7, and from level 50 up it is capped at 10. Random.Range with ints excludes num, so
        // the index runs from 0 to num-1.
        int num = 5 + (int)(Data_Manager.m_nLevel / 10.0f);
        if( num > m_lstBalloonColors.Count )
            num = m_lstBalloonColors.Count;

        m_nBalloon_Col_Num = Random.Range( 0, num );
        switch( m_nKind )
        {
        case Data_Manager.BALLOON_KIND.BALLOON:
            // Init Ballon Color!!
            m_SpriteRenderer.sprite   = Resources.Load<Sprite>( "Image/Game/Concept_2/Balloon_" + m_nBalloon_Col_Num );
            break ;

        case Data_Manager.BALLOON_KIND.TOUCH_BOMB:
            m_SpriteRenderer.sprite   = Resources.Load<Sprite>( "Image/Game/Concept_2/Trap_Balloon2" );

            m_objCloudEffect.SetActive( true );
            break ;
        
        case Data_Manager.BALLOON_KIND.TIME_BOMB:
            m_SpriteRenderer.sprite   = Resources.Load<Sprite>( "Image/Game/Concept_2/Time_Balloon" );
            
            m_nBombTime     = 10;
            m_TimeSprite.gameObject.SetActive( true );

            m_objFuseEffect.SetActive( true );
            // The countdown ticks every second after a 1 s wait. The alarm checks every 0.1 s but
            // only flashes once 5 or fewer seconds remain.
            InvokeRepeating( "Invoke_TimeBomb_CountDown", 1.0f, 1.0f );
            InvokeRepeating( "Invoke_TimeBomb_Alarm", 0.1f, 0.1f );
            // Char letters Enable.
            // Bomb 10.
            break ;

        case Data_Manager.BALLOON_KIND.STONE:
            gameObject.GetComponent<Rigidbody2D>().mass = 0.2f;
            m_SpriteRenderer.sprite   = Resources.Load<Sprite>( "Image/Game/Concept_2/Balloon_Stone6" );
            break ;
        }
    }
    /// <summary>
    /// The bound sprite's width times 1.2 becomes the blast diameter: a width of 1.0 gives 1.2,
    /// which is a 0.6 search radius. Only plain balloons keep the bound visible.
    /// </summary>
    private void    Init_Explo_Size()
    {
        m_ObjExploBound.SetActive( true );
        Bounds bound        = m_ObjExploBound.GetComponent<SpriteRenderer>().bounds;
        m_fContactRadius    = bound.size.x * 1.2f;

        if( m_nKind != Data_Manager.BALLOON_KIND.BALLOON )
        {
            m_ObjExploBound.SetActive( false );
        }
    }
    /// <summary>
    /// Turns this balloon into a visible bonus bomb: a 30% white bound and the bomb effect are
    /// shown. Radius, power and bound scale are all multiplied by the number of plain balloons left
    /// in the list once the touched balloon is removed.
    /// </summary>
    private void    Set_Bonus_Explo_Size()
    {
        Color   col         = Color.white;
        col.a               = 0.3f;
        m_ObjExploBound.GetComponent<SpriteRenderer>().color    = col;
        m_ObjExploBound.SetActive( true );

        m_SpriteRenderer.sprite         = Resources.Load<Sprite>( "Image/Game/Concept_2/Bolloon_Trans" );

        m_objBombEffect.SetActive( true );

        float   fBalloonCnt = Get_BalloonKind_Cnt( Data_Manager.BALLOON_KIND.BALLOON );

        m_fContactRadius    = m_fContactRadius * fBalloonCnt;
        m_fPower            = m_fPower * fBalloonCnt;

        m_ObjExploBound.transform.localScale = new Vector3( fBalloonCnt, fBalloonCnt, fBalloonCnt );
    }
    
    /// <summary>
    /// Never returns less than 1, so a catch made only of traps leaves radius and power unchanged
    /// rather than zeroing them.
    /// </summary>
    private int     Get_BalloonKind_Cnt( Data_Manager.BALLOON_KIND nKind )
    {
        int Cnt = 0;
        foreach( Balloon_Object obj in m_lstExplo_Ballons )
        {
            if( obj.Req_Get_Kind() == nKind )
            {
                Cnt += 1;
            }
        }

        if( Cnt <= 0 )
        {
            Cnt = 1;
        }

        return Cnt;
    }
    /// <summary>
    /// The overlap also finds this balloon, but it is skipped because it is already listed.
    /// </summary>
    private void    Get_Explo_Balloons()
    {
        Collider2D[] Circles = Physics2D.OverlapCircleAll( m_Transform.position, m_fContactRadius/2.0f );

        foreach( Collider2D col in Circles )
        {
            Balloon_Object  obj = col.GetComponent<Balloon_Object>();
        
            if( obj != null )
            {
                obj.Req_Get_Explo_Balloons( m_nBalloon_Col_Num, ref m_lstExplo_Ballons );
            }
        }
    }
    private void    Get_Bomb_Explo_Balloons()
    {
        Collider2D[] Circles = Physics2D.OverlapCircleAll( m_Transform.position, m_fContactRadius/2.0f );
        foreach( Collider2D col in Circles )
        {
            Balloon_Object  obj = col.GetComponent<Balloon_Object>();

            if( obj != null && m_lstExplo_Ballons.Contains( obj ) == false )
            {
                m_lstExplo_Ballons.Add( obj );
            }
        }
    }

    /// <summary>
    /// The position is read before Destroy. Unity delays destruction until after the current update
    /// loop, so the fields and transform stay usable for the rest of this call.
    /// </summary>
    public void Explosion_Balloon()
    {
        // GameObject Destroy.
        Vector3     ExpPos          = m_Transform.position;
        GameObject.Destroy( m_GameObject );
        Data_Manager.m_nBalloon_Cnt--;
        // Call Back
         if( !Data_Manager.m_bFeverTime )
        {
            if( m_nKind == Data_Manager.BALLOON_KIND.TIME_BOMB || m_nKind == Data_Manager.BALLOON_KIND.TOUCH_BOMB )
            {
                Data_Manager.m_nTrapRemoveCnt++;
            }
        }
        m_Parent.Evt_Balloon_Explosion( m_nKind, ExpPos, m_lstBalloonColors[m_nBalloon_Col_Num], m_bNoSound, m_bExplo_Balloon );

        // Example: with a diameter of 1.2 the falloff radius is 2.4. A body 0.3 away gets 1 -
        // 0.3/2.4 = 0.875 of the power, so 175 of 200.
        Collider2D[] Circles = Physics2D.OverlapCircleAll( ExpPos, m_fContactRadius/2.0f );

        foreach( Collider2D col in Circles )
        {
            Rigidbody2D body = col.GetComponent<Rigidbody2D>();

            if( body != null )
            {
                AddExplosionForce( body, ExpPos, m_fContactRadius * 2.0f );
            }
        }
    }
    /// <summary>
    /// Same as Explosion_Balloon, but it reports through Evt_Balloon_Trap and leaves the trap
    /// counter alone; the callers call Evt_GameOver after it.
    /// </summary>
    public void Explosion_Trap()
    {
        // GameObject Destroy.
        Vector3     ExpPos      = m_Transform.position;
        GameObject.Destroy( m_GameObject );
        Data_Manager.m_nBalloon_Cnt--;
        // Call Back
        m_Parent.Evt_Balloon_Trap( m_nKind, ExpPos, m_lstBalloonColors[m_nBalloon_Col_Num], m_bNoSound );

        Collider2D[] Circles = Physics2D.OverlapCircleAll( ExpPos, m_fContactRadius/2.0f );

        foreach( Collider2D col in Circles )
        {
            Rigidbody2D body = col.GetComponent<Rigidbody2D>();

            if( body != null )
            {
                AddExplosionForce( body, ExpPos, m_fContactRadius * 2.0f );
            }
        }
    }

    //.. 익스플로젼은 풍선 모양으루 한다.
    public void AddExplosionForce(Rigidbody2D body, Vector3 expPosition, float fRadius)
    {
        var dist        = body.transform.position - expPosition;
        var forceScale  = 1.0f - dist.magnitude / fRadius;

        if (forceScale <= 0.0f)
            forceScale  = 0;

        body.AddForce(dist.normalized * m_fPower * forceScale);
    }

    //.. Time Bomb Invoke.
    private void    Invoke_TimeBomb_CountDown()
    {
        if( Req_IS_inScreen() && Data_Manager.m_nGameState == Data_Manager.GAME_STATE.PLAYING )
        {
            m_nBombTime--;
            m_TimeSprite.sprite  = Resources.Load<Sprite>( "Image/Game/Letter/Count_" + m_nBombTime );
           
            if( m_nBombTime <= 0 )
            {
                CancelInvoke( "Invoke_TimeBomb_CountDown");
                CancelInvoke( "Invoke_TimeBomb_Alarm");
                
                m_bExplo_Begin      = true;
                Explosion_Trap();

                m_Parent.Evt_GameOver();
            }
        }
    }
    /// <summary>
    /// The sprite starts white, so the first flash step sets the base bomb color, and the colors
    /// then switch every 0.1 s.
    /// </summary>
    private void    Invoke_TimeBomb_Alarm()
    {
        if( m_nBombTime <= 5 )
        {
           if( m_SpriteRenderer.color == m_colTimeBomb )
           {
                m_SpriteRenderer.color = m_colTimeBombAlarm;
           }
           else
           {
                m_SpriteRenderer.color = m_colTimeBomb;
           }
        }
    }
    /// <summary>
    /// Flashing begins once the global fever time is 2 or less. It starts from white, so the first
    /// step sets the alarm color.
    /// </summary>
    private void    Invoke_Fever_Time()
    {
        if( Data_Manager.m_fFeverTime <= 2 )
        {
           if( m_SpriteRenderer.color == Color.white )
           {
                m_SpriteRenderer.color = m_colTimeBombAlarm;
           }
           else
           {
                m_SpriteRenderer.color = Color.white;
           }
        }
    }
}
