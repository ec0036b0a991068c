/*
 * Plays named Animator states and tracks playerIsTickling. While that flag is set, the idle
 * request is ignored, so the tickling animation is not cut off. The tickling animation sets the
 * flag. Crawling, the done callback and test clear it.
 */
using UnityEngine;

public class PlayMausAnimations : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    public bool playerIsTickling;

    public void Play_Maus_Idle_Animation() {

        // PlayerController requests idle every frame without forward input, so this guard is what
        // keeps tickling visible.
        if (!playerIsTickling) {
            animator.Play("Maus_Idle");
        }


    }
    
    public void Play_Maus_Crawling_Terror_Animation() {

        playerIsTickling = false;
        animator.Play("Maus_Crawling_Terror");
    }
    
    public void Play_Maus_Tickling_Horror_Animation() {

        playerIsTickling = true;
        animator.Play("Maus_Tickling_Horror");
    }
    
    public void Play_Maus_Tickling_Horror_Animation_Is_Done() {
        playerIsTickling = false;
    }

    public void test() {
        playerIsTickling = false;
    }

}
