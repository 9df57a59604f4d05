/*
 * Animates one title letter: it slides to height m_fDestPosY, then bobs without end between
 * m_fRandomMax above and below that height. Both moves run on 0.017-second InvokeRepeating timers
 * that step m_t and lerp from m_vecStartPos, and GetRandomPos starts each new swing.
 */
using UnityEngine;

public class TitleLetter_Effect : MonoBehaviour {

	public Camera m_GUICamera;

	public float m_fDestPosY;
	public float m_fRandomMax;

	public UILabel m_lbLetter;

	private Vector3 m_vecStartPos;
	private Vector3 m_vecDestPos;

	private Vector3 m_vecRandomDestPos;

	private float m_t;


	void OnDisable(){
		// Snaps the letter to its resting position and stops all timers, so a re-enabled letter
		// never resumes a half-finished move.
		gameObject.transform.localPosition = m_vecDestPos;
		CancelInvoke();
	}

	public void Req_Start_Effect( float fDelay ){
		
		m_t = 0.0f;
		m_lbLetter.color = Data_Manager.Get_RandomColor();
		m_fRandomMax *= (-1);
		gameObject.SetActive( true );
		
		m_vecStartPos = gameObject.transform.localPosition;
		
		m_vecDestPos = m_vecStartPos;
		m_vecDestPos.y = m_fDestPosY;

		Invoke("Start_Effect", fDelay);
	}

	public void Req_Start_Effect(){
		
		m_t = 0.0f;
		m_fRandomMax *= (-1);
		gameObject.SetActive( true );

		m_vecStartPos = gameObject.transform.localPosition;
		m_vecStartPos.y = m_fDestPosY;
		gameObject.transform.localPosition = m_vecStartPos;

		m_vecDestPos = m_vecStartPos;
		GetRandomPos();

		InvokeRepeating("Invoke_Move_Random", 0.0f, 0.017f);
	}
	
	public void Req_Restart_Effect( float fDelay ){
		
		// m_t starts at 1, so the first slide tick lands on the destination at once and bobbing
		// begins without a drop.
		m_t = 1.0f;
		m_lbLetter.color = Data_Manager.Get_RandomColor();
		m_fRandomMax *= (-1);
		gameObject.SetActive( true );
		
		m_vecStartPos = gameObject.transform.localPosition;

		m_vecDestPos = m_vecStartPos;
		m_vecDestPos.y = m_fDestPosY;

		Invoke("Start_Effect", fDelay);
	}

	public void Start_Effect(){
		InvokeRepeating("Invoke_Move_DestPos", 0.0f, 0.017f);
	}


	private void GetRandomPos(){

		m_t = 0.0f;

		m_vecStartPos = gameObject.transform.localPosition;
		// The sign flips on each call, so the targets alternate: with a destination y of 100 and
		// m_fRandomMax of 10, one swing aims at 90 and the next at 110.
		m_fRandomMax *= (-1);

		m_vecRandomDestPos = m_vecDestPos;
		m_vecRandomDestPos.y = m_vecDestPos.y + m_fRandomMax;
	}

	private void Invoke_Move_DestPos(){
		
		// At 0.034 per 0.017-second tick the slide takes 30 ticks, about half a second;
		// Vector3.Lerp clamps the small overshoot past 1.
		m_t += 0.034f;
		
		Vector3 vecResultPos = Vector3.Lerp( m_vecStartPos, m_vecDestPos, m_t );
		
		gameObject.transform.localPosition = vecResultPos;
		
		if( m_t >=  1.0f ){

			GetRandomPos();

			CancelInvoke("Invoke_Move_DestPos");
			InvokeRepeating("Invoke_Move_Random", 0.0f, 0.017f);
		}
	}

	private void Invoke_Move_Random(){
		
		m_t += 0.033f;
		
		Vector3 vecResultPos = Vector3.Lerp( m_vecStartPos, m_vecRandomDestPos, m_t );
		
		gameObject.transform.localPosition = vecResultPos;
		
		if( m_t >=  1.0f ){
			GetRandomPos();
		}
	}
}
