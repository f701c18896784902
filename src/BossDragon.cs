/*
 * Lists the clips of the Animator's controller as IMGUI buttons; pressing one cross-fades the
 * Animator to a state of that clip's name over 0.2.
 */
using UnityEngine;

public class BossDragon : MonoBehaviour {

    Animator animator;

    string[] clip_names;

	// Use this for initialization
	void Start () {
        animator = gameObject.GetComponent<Animator>();

        int i = 0;
        clip_names = new string[animator.runtimeAnimatorController.animationClips.Length];
        foreach(AnimationClip clip in animator.runtimeAnimatorController.animationClips)
        {
            clip_names[i] = clip.name;
            i++;
        }
	}
	
    void OnGUI()
    {
        // The buttons are drawn on each OnGUI call, one per stored name.
        foreach (string item in clip_names)
        {
            if (GUILayout.Button(item))
            {
                animator.CrossFade(item, 0.2f);
            }
        }
    }
}
