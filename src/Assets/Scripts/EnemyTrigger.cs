/*
 * Runs an enemy's attack loop while the player stays inside this child trigger. Attack sets udara
 * and starts Strike, which after half the clip's length deals dmg and starts EndStrike, which
 * after the other half calls Attack again. If the player has left or the parent's mozeUdarat is
 * false, either step clears udara and the animation flag instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class EnemyTrigger : MonoBehaviour
{
    public bool attackMode;
    public bool udara = false;
    private GameObject player;
    private Animator animator;
    public AnimationClip udar;
    public int dmg = 20;
    public float animSpeed = 1;
    // Start is called before the first frame update
    void Start()
    {
        animator = transform.parent.GetComponent<Animator>();
        player = GameObject.FindGameObjectWithTag("Player");
    }
    public IEnumerator Strike()
    {
        // Half the clip's playing time: a 1 s clip at animSpeed 2 waits 0.25 s.
        yield return new WaitForSeconds(udar.length/animSpeed/2.0f);
        if(attackMode && transform.parent.GetComponent<Enemy>().mozeUdarat)
        {
            player.GetComponent<Player>().TakeDamage(dmg);
            StartCoroutine(EndStrike());
        }
        else
        {
            animator.SetBool("udara", false);
            udara = false;
        }
    }
    public IEnumerator EndStrike()
    {
        yield return new WaitForSeconds(udar.length/animSpeed/2.0f);
        if(attackMode && transform.parent.GetComponent<Enemy>().mozeUdarat)
        {
            Attack();
        }else
        {
            animator.SetBool("udara", false);
            udara = false;
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            attackMode = true;
            // Skips starting a second cycle while one is already running.
            if(!udara)
                Attack();
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.CompareTag("Player"))
        {
            attackMode = false;
        }
    }
    public void Attack()
    {
        if(attackMode)
        {
            udara = true;
            animator.SetBool("udara", true);
            StartCoroutine(Strike());
        }
    }
}
