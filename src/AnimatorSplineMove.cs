using UnityEngine;

// attach this skript on your object
// it sets the animation speed parameter to the value of the spline speed
// can be used to sync driving animation speed to speed gameobject is driving

[RequireComponent(typeof(Animator))]
public class AnimatorSplineMove : SWS.splineMove {
    Animator animator;

    [Space]
    public string animationTag = "speed";

    protected override void Start() {
        animator = GetComponent<Animator>();
        base.Start();
    }

    /// <summary>
    /// The animator speed parameter is refreshed only when a tween is built, so speed changes made
    /// without rebuilding the tween are not reflected.
    /// </summary>
    protected override void CreateTween() {
        base.CreateTween();
        animator.SetFloat(animationTag, speed);
    }
}
