/*
 * Tracks enemies overlapping the player's attack trigger and damages each of them when
 * UdaracTrigger is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class Trigger : MonoBehaviour
{
    public List<GameObject> cols = new List<GameObject>();
    public int dmg = 20;
    public void UdaracTrigger()
    {
        if (cols.Count > 0)
        {
            // Iterates a copy because AddDamage removes a dying enemy from cols.
            foreach (GameObject col in new List<GameObject>(cols))
            {
                col.GetComponent<Enemy>().AddDamage(dmg);
                // The hit sound plays once per enemy struck.
                transform.parent.GetComponent<AudioSource>().PlayOneShot(transform.parent.GetComponent<Player>().hit);
            }
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Enemy"))
        {
            cols.Add(col.gameObject);
        }
    }
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.CompareTag("Enemy"))
        {
            cols.Remove(col.gameObject);
        }
    }
}
