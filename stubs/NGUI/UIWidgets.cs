// Stand-in for NGUI's widgets (global namespace, as in NGUI): each keeps the values the game
// gives it; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public abstract class UIBasicSprite : MonoBehaviour
{
    public enum Flip
    {
        Nothing,
        Horizontally
    }

    public Color color = Color.white;
    public Flip flip = Flip.Nothing;
}

public class UITexture : UIBasicSprite
{
}

public class UIProgressBar : MonoBehaviour
{
    public float value;
}
