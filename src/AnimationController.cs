using UnityEngine;

public class AnimationController : MonoBehaviour
{
    Animator anim;
    private CarController carController;
    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        carController = GetComponentInParent<CarController>();
    }

    // Update is called once per frame
    void Update()
    {
        // Never below normal speed; with maxSpeed 30 and |vx| 20, the speed is 20/10 = 2.
        anim.speed=Mathf.Max(1,Mathf.Abs(carController.vx)/(carController.maxSpeed/3));
    }
}
