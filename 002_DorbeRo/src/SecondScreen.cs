/*
 * Closes this screen by destroying the GameObject the component is on.
 */
using UnityEngine;

public class SecondScreen : MonoBehaviour
{
    public void Close()
    {
        Destroy(gameObject);
    }
}
