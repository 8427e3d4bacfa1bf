/*
 * A debug panel for tuning three static movement values, speed, increment and max speed, which
 * other code can read directly. Each button adds or subtracts a fixed step and refreshes its
 * label. Awake publishes the instance through the static Init field. Startss is not a Unity
 * message method, so its listeners and labels are set only when some other code calls it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingSpeed : MonoBehaviour
{
    
    /// <summary>
    /// These are static, so every instance shares them and changed values last for the whole run,
    /// across scene loads.
    /// </summary>
    public static float speed = 6.2f;
    public static float increment = 1.2f;
    public static float maxSpeed = 25f;
    /// <summary>
    /// These Vector2 offsets are public and serialized, so values set in the inspector replace the
    /// defaults written here.
    /// </summary>
    [SerializeField]
    public Vector2 LeftUp = new Vector2(-0.36f,0.4f);
    public Vector2 RightUp = new Vector2(0.36f,0.4f);
    public Vector2 LeftDown = new Vector2(-0.36f,-0.4f);
    public Vector2 Rightdown = new Vector2(0.36f,-0.4f); 
    public Vector2 LeftUpDown2 = new Vector2(0.945f,0.93f); 
    public Vector2 RightUpDown2 = new Vector2(-0.945f,0.93f); 
    public Vector2 LeftDown2 = new Vector2(0.945f,0.33f); 
    public Vector2 RightDown2 = new Vector2(-0.945f,0.33f);
    public Vector2 Left = new Vector2(-0.685f,-0.6f);
    public Vector2 Right = new Vector2(0.685f,-0.6f);
    public Vector2 Down = new Vector2(0.64f,-0.79f); 
    public Vector2 Up = new Vector2(0.64f,0.72f);
    public Button addSpeed;
    public Button minusSpeed;
    public Button addIncrement;
    public Button minusIncrement;
    public Button addMaxSpeed;
    public Button minusMaxSpeed;
    public Text s;
    public Text i;
    public Text m;
    /// <summary>
    /// Holds the instance whose Awake ran most recently; a second panel in the scene would replace
    /// the first.
    /// </summary>
    public static SettingSpeed Init;
    void Awake()
    {
        Init = this;
    }

    void Startss()
    {
        addSpeed.onClick.AddListener(addS);
        minusSpeed.onClick.AddListener(minusS);
        addIncrement.onClick.AddListener(addI);
        minusIncrement.onClick.AddListener(minusI);
        addMaxSpeed.onClick.AddListener(addMax);
        minusMaxSpeed.onClick.AddListener(minusMax);
        // float.ToString uses the current culture, so the label may show a comma as the decimal
        // separator.
        i.text = "incr = " + increment.ToString(); 
        s.text = "speed = " + speed.ToString();
        m.text = "max speed = " + maxSpeed.ToString();
    }

    /// <summary>
    /// The steps are 0.1 for speed and max speed and 0.01 for increment, with no bounds, so values
    /// can drop below zero or speed can exceed maxSpeed.
    /// </summary>
    public void addMax()
    {
        maxSpeed += 0.1f;
        m.text = "max speed = " + maxSpeed.ToString();
    }
    
    public void minusMax()
    {
        maxSpeed -= 0.1f;
        m.text = "max speed = " + maxSpeed.ToString();
    }  
    public void addS()
    {
        speed += 0.1f;
        s.text = "speed = " + speed.ToString();
    }
    
    public void minusS()
    {
        speed -= 0.1f;
        s.text = "speed = " + speed.ToString();
    } 
          
    public void addI()
    {
        // Repeated float steps build up binary rounding error, so after several clicks the label
        // may show extra trailing digits.
        increment += 0.01f;
        i.text = "incr = " + increment.ToString();
    }
    
    public void minusI()
    {
        increment -= 0.01f;
        i.text = "incr = " + increment.ToString();
    } 
    
    void Update()
    {
        
    }
    

}
