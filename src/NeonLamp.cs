/*
 * Shows a banner that survives scene loads. Show sets the text and timer, fires the "Show" trigger
 * and activates Root. Update then counts the timer down and fires "FadeOut" once it reaches zero.
 * TriggerNeonLamp reaches the last instance to wake through a static field.
 */
using UnityEngine;
using UnityEngine.UI;

public class NeonLamp : MonoBehaviour 
{
    static NeonLamp Instance = null;
    [SerializeField]
    UnityEngine.UI.Text lamp;
    [SerializeField]
    GameObject Root;
    [SerializeField]
    Animator animator;
    [HideInInspector]
    public bool isShow;
    [HideInInspector]
    public float timer;

    
    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // Root starts hidden unless isShow was already set in the Inspector.
        Root.gameObject.SetActive(isShow);
    }
    void Update()
    {
        if (isShow == true)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                // Clearing isShow first makes FadeOut fire once per Show. Root stays active so the
                // animator can play the fade.
                isShow = false;

                this.animator.SetTrigger("FadeOut");
            }
        }
    }
    void ABC()
    {
        TriggerNeonLamp("abc", 3.0f);
    }
    public static void TriggerNeonLamp(string text, float duration)
    {
        Instance.Show(text, duration);
    }
    public void Show(string text, float duration)
    {
        this.timer = duration;
        lamp.text = text;
        this.animator.SetTrigger("Show");
        this.isShow = true;
        Root.gameObject.SetActive(isShow);
    }
}
