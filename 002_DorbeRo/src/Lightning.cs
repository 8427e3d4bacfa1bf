/*
 * Stretches a lightning sprite between two item views. Init parents this object to the head item,
 * at its origin with unit scale. ShowLightning then turns the local X axis toward the other item
 * and scales X so the sprite's width covers the distance between them.
 */
using Match2.Views;
using UnityEngine;

public class Lightning : MonoBehaviour
{
    [Tooltip("Ссылка на спрайт молнии, необходимо для определения размеров молнии")]
    [SerializeField]
    private Sprite m_Lightning;
    
    private float m_WightLightning;
    private Transform m_Transform;
    private Transform m_SpriteRenderer;

    
    public void Init(BaseItemView headItemView, BaseItemView itemView)
    {
        // The sprite's own bounds width is the one-unit-of-scale length that the distance is
        // divided by in ShowLightning.
        m_WightLightning = m_Lightning.bounds.size.x;
        m_Transform = GetComponent<Transform>();
        
        m_Transform.SetParent(headItemView.transform);
        m_Transform.localPosition = new Vector3(0,0,0);
        m_Transform.localScale = Vector3.one;
        
        ShowLightning(headItemView.transform.position, itemView);
    }
    
    private void ShowLightning(Vector3 initialPosition, BaseItemView itemView)
    {
        var nextPosition = itemView.transform.position;
        // Setting transform.right rotates the object so its X axis, along which the sprite is
        // stretched, points from the head item to the target.
        m_Transform.right = Vector3.Normalize(nextPosition - initialPosition);
        float distance = Vector3.Distance (initialPosition, nextPosition);
        // Example: items 3 units apart with a sprite 1.5 units wide give an X scale of 2, while Y
        // and Z keep the unit scale set in Init.
        var width = (distance/m_WightLightning);
        m_Transform.localScale = new Vector3(width, m_Transform.localScale.y, m_Transform.localScale.z);
    }
    
    public void Destoy()
    {
        
    }
}
