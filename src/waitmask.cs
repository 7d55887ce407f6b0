/*
 * Each enable plays the waitmask animation, and the object deactivates itself about five seconds
 * later.
 */
using UnityEngine;

public class waitmask : MonoBehaviour
{
    public Animator anim;
    float dt;
    void Update()
    {
        dt -= Time.deltaTime;
        if (dt < 0)
            gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        dt = 5;
        anim.Play("waitmask");
    }
}
