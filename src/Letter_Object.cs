/*
 * Drives one letter balloon through its lifetime: it appears at zero scale, grows in repeated
 * steps after a delay set by its index, then bursts into a particle effect and destroys itself.
 * Either Initialize overload resets the state and starts the growth; Invoke_Scale schedules
 * Initialize_Explosion once growth is done.
 */
using UnityEngine;
using System.Collections.Generic;

public class Letter_Object : MonoBehaviour {

    [Header("Objects")]
    public SpriteRenderer m_spBalloon;
    public GameObject m_objLetter;
    public GameObject m_objEffect;

    private const float SIZE_MAX = 0.4f;
    private const float TIME_OFFSET = 0.2f;
    /// <summary>
    /// Rebuilt on each Initialize; it stays empty when a fixed color is used.
    /// </summary>
    private List<Color> m_lstBalloonColors;
    /// <summary>
    /// Growth progress from 0 to 1, advanced by TIME_OFFSET each tick.
    /// </summary>
    private float t;

    public void Initialize(int IDX) {
        t = 0;
        m_lstBalloonColors = new List<Color>();

        this.gameObject.transform.localScale = new Vector3(0, 0, 0);
        m_spBalloon.gameObject.SetActive(true);
        m_objLetter.SetActive(true);
        m_objEffect.SetActive(false);

        Init_Colors(false, Color.white);

        // Growth starts IDX/10 seconds later, so index 3 waits 0.3 s, and it ticks every 0.05 s.
        InvokeRepeating("Invoke_Scale", IDX / 10.0f, 0.05f);
    }

    public void Initialize(int IDX, Color FixedColor, bool bFixColor) {
        t = 0;
        m_lstBalloonColors = new List<Color>();

        this.gameObject.transform.localScale = new Vector3(0, 0, 0);
        m_spBalloon.gameObject.SetActive(true);
        m_objLetter.SetActive(true);
        m_objEffect.SetActive(false);

        Init_Colors(bFixColor, FixedColor);

        InvokeRepeating("Invoke_Scale", IDX / 10.0f, 0.05f);
    }

    private void Init_Colors(bool bFixColor, Color FixedColor) {
        if (bFixColor) {
            m_spBalloon.color = FixedColor;
        } else {
            m_lstBalloonColors.Add(Data_Manager.hexToColor("EF6678"));
            m_lstBalloonColors.Add(Data_Manager.hexToColor("D9A9FF"));
            m_lstBalloonColors.Add(Data_Manager.hexToColor("93E842"));
            m_lstBalloonColors.Add(Data_Manager.hexToColor("66D7FF"));
            m_lstBalloonColors.Add(Data_Manager.hexToColor("FFD54D"));

            // The upper bound of the integer Random.Range is exclusive, so any of the five colors
            // can be picked.
            int nRandom = Random.Range(0, m_lstBalloonColors.Count);
            m_spBalloon.color = m_lstBalloonColors[nRandom];
        }
    }

    private void Invoke_Scale() {
        // Each tick adds 0.2, so full size (0.4) takes about five ticks, roughly 0.25 s. Lerp
        // clamps t, so the scale never exceeds SIZE_MAX.
        t += TIME_OFFSET;
        Vector3 NewScale = Vector3.Lerp(new Vector3(0, 0, 0), new Vector3(SIZE_MAX, SIZE_MAX, SIZE_MAX), t);
        this.gameObject.transform.localScale = NewScale;
        if (t >= 1) {
            CancelInvoke("Invoke_Scale");
            // The balloon holds at full size for half a second before bursting.
            Invoke("Initialize_Explosion", 0.5f);
        }
    }

    public void Initialize_Explosion() {
        m_spBalloon.gameObject.SetActive(false);
        m_objLetter.SetActive(false);
        ParticleSystem Effect = m_objEffect.GetComponent<ParticleSystem>();
        if (Effect != null) {
            // Destruction waits long enough for the particles to finish; without a ParticleSystem
            // this call is skipped.
            Destroy(gameObject, Effect.duration + Effect.startLifetime);
        }

        AudioSource Exp_Sound = m_objEffect.GetComponent<AudioSource>();
        // playOnAwake is cleared before the effect object is activated below, so the burst sound
        // does not play when sound is off.
        if (Exp_Sound != null && !Data_Manager.m_bSoundOn) {
            Exp_Sound.playOnAwake = false;
        }

        m_objEffect.SetActive(true);
    }

}
