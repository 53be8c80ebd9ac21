/*
 * A soap bubble sprite that appears at a random angle and size, then shrinks until it hides
 * itself. InitBodySoap runs once and starts it hidden. Show spawns it at a sponge area, and
 * UpdateBodySoap runs each frame but does nothing while the bubble is hidden, so the same instance
 * can be shown again.
 */
using UnityEngine;
using Norvelix;

namespace Dravatia.BabyCareDay
{
public class BathBodySoap : MonoBehaviour 
{
    private BathBodySoapController     m_controller;
    private RectTransform              m_controllerRect;

    private RectTransform              m_rectTransform;
    private System.Random              m_rand;

    public void InitBodySoap (BathBodySoapController controller)
    {
        m_controller            = controller;
        m_controllerRect        = m_controller.GetComponent<RectTransform>();
        m_rectTransform         = GetComponent<RectTransform>();
        m_rand                  = MathExtensions.GetRandom();
        this.gameObject.SetActive(false);
        Reset ();
    }

    public void UpdateBodySoap(float dt)
    {
        if (!IsActive())
        {
            return;
        }

        // Both axes shrink by 0.2 per second, so a bubble shown at scale 1.0 hides after 5
        // seconds. Only the x value decides when it hides.
        float[] valueToScale    = { m_rectTransform.Scale().x, m_rectTransform.Scale().y };
        float decreaseScale     = -0.2f*dt;
        valueToScale[0]         += decreaseScale;
        valueToScale[1]         += decreaseScale;
        if ( valueToScale[0] <= 0f)
        {
            Reset();
        }
        else
        {
            m_rectTransform.SetScale( valueToScale );
        }
    }

    public void Show (RectTransform spongeArea)
    {
        // Parenting to the sponge area first makes the zero position relative to it. SetParent
        // keeps world position by default, so moving under the controller keeps that spot.
        m_rectTransform.SetParent( spongeArea.transform );
        m_rectTransform.SetPos( new Vector2(0f, 0f) );
        m_rectTransform.SetParent( m_controllerRect.transform );
        m_rectTransform.SetRotation(m_rand.Next(0, 360));
        float randScale         = 1f;
        // Next(1,100) yields 1 to 99. About 60 in 99 draws pick scale 0.7 to 1.0, and the rest
        // pick 0.2 to 1.0.
        int intRand             = m_rand.Next(1,100);
        if(intRand <= 60)
        {
            randScale               = m_rand.Next(7, 11);
        }
        else
        {
            randScale               = m_rand.Next(2, 11);
        }
        float valueScale        = randScale*0.1f;      
        m_rectTransform.SetScale( new float[] {valueScale, valueScale} );
        m_rectTransform.gameObject.SetActive(true);
    }

    public void Reset()
    {
        this.gameObject.SetActive(false);
    }

    public bool IsActive ()
    {
        return gameObject.activeSelf;
    }
}
}
