/*
 * Moves an enemy toward the player and takes damage from the player's Trigger. Update sets facing
 * from the player's x position and walks only while the child EnemyTrigger is not striking, the
 * player is within 2 units vertically and knockback has slowed. AddDamage knocks the enemy back
 * and, at zero hp, clears its level's finish platform once no living sibling enemy remains.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Enemy : MonoBehaviour
{
    private float starthp;
    private GameObject player;
    private int enemies = 0;
    private Transform fp;
    private Animator animator;
    private Image hpbar;
    public float hp = 100;
    private int dir = -1;
    public float kickStrength = 12;
    public bool mozeUdarat = true;
    // Start is called before the first frame update
    void Start()
    {
        hpbar = GetComponentInChildren<Image>();
        // Kept so the bar's fill is hp as a fraction of the starting value, e.g. 60 of 100 gives
        // 0.6.
        starthp = hp;
        player = GameObject.FindGameObjectWithTag("Player");
        animator = GetComponent<Animator>();
    }
    // Update is called once per frame
    void Update()
    {
        if (player.transform.position.x > this.transform.position.x)
        {
            this.transform.rotation = new Quaternion(0, 180, 0, 0);
            dir = 1;
        }
        else
        {
            this.transform.rotation = new Quaternion(0, 0, 0, 0);
            dir = -1;
        }
        if (!GetComponentInChildren<EnemyTrigger>().udara)
        {
            if (Mathf.Abs(player.transform.position.y - transform.position.y) < 2)
            {
                // Walking waits until knockback from AddDamage has slowed: with kickStrength 12
                // the x speed must drop under 0.06.
                if (Mathf.Abs(this.GetComponent<Rigidbody2D>().velocity.x) < 0.005f * kickStrength)
                {
                    // Steps one unit per second along dir, directly on the transform.
                    transform.position += new Vector3((dir) * Time.deltaTime, 0);
                    if (!GetComponentInChildren<EnemyTrigger>().attackMode)
                    {
                        animator.SetBool("hoda", true);
                    }
                    else
                    {
                        animator.SetBool("udara", true);
                        animator.SetBool("hoda", false);
                        // Stops any pending Strike or EndStrike before Attack starts a fresh
                        // cycle.
                        GetComponentInChildren<EnemyTrigger>().StopAllCoroutines();
                        GetComponentInChildren<EnemyTrigger>().Attack();
                    }
                    mozeUdarat = true;
                } else animator.SetBool("hoda", false);
            } else
                animator.SetBool("hoda", false);
        }
        else
            animator.SetBool("hoda", false);
    }

    public void AddDamage(int dmg)
    {
        hp -= dmg;
        hpbar.fillAmount = hp / starthp;
        // Knockback pushes away from the player, since dir points toward it.
        this.GetComponent<Rigidbody2D>().velocity = new Vector2(-dir * kickStrength, 0);
        if (hp <= 0)
        {
            player.GetComponentInChildren<Trigger>().cols.Remove(this.gameObject);
            // Counts siblings with hp above zero; this enemy is left out because its own hp is
            // already at or below zero.
            foreach(Transform child in transform.parent)
            {
                if (child.CompareTag("Enemy") && child.GetComponent<Enemy>().hp > 0)
                    enemies++;
                else if (child.CompareTag("FinishPlatform"))
                    fp = child;
            }
            if (enemies < 1)
            {
                fp.gameObject.SetActive(false);
                player.GetComponent<Player>().cont.SetActive(true);
            }
            Destroy(this.gameObject);
        }
        
    }
}
