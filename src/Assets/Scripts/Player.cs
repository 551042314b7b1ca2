/*
 * Controls the player from on-screen buttons, which set flags in tipke through OnPointerDown and
 * OnPointerUp; Update reads those flags each frame to walk, jump, drop through platforms or block.
 * Udarac strikes every enemy the child Trigger touches and locks swings for 0.3 s. Touching Finish
 * switches to the next camera and spawn, Dead loads scene 0 and zero hp loads scene 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public int speed = 7;
    /// <summary>
    /// True while a jump is allowed; cleared on jumping or dropping and set again once vertical
    /// velocity is exactly zero.
    /// </summary>
    private bool skoci = true;
    /// <summary>
    /// released marks that the drop button was let go, so Update restores the platform colliders
    /// once.
    /// </summary>
    private bool desno = true, released;

    public float hp = 100;
    private float starthp;
    private Image hpBar;

    /// <summary>
    /// Button states by index: 0 right, 1 left, 2 jump, 3 drop through platforms, 4 block.
    /// </summary>
    public bool[] tipke = new bool[5];

    private bool canHit = true;

    private List<GameObject> plats = new List<GameObject>();
    private GameObject panel;
    private int level;
    public Camera[] cameras;
    public GameObject[] spawns;
    private int cam = 0;
    public Canvas GUICanvas;
    private Animator animator;
    private bool udara;

    public GameObject bg;
    public GameObject cont;
    public Sprite bg2;
    public AudioClip zamah, hit, smrskano;
    public Sprite MusSprite, MusSpriteOff, ChestOpenedSprite;
    private bool music = true;
    public Button musicBut;
    public GameObject jewelry;
    private bool block = false;
    // Start is called before the first frame update
    void Start()
    {
        starthp = hp;
        animator = GetComponent<Animator>();
        hpBar = GameObject.FindGameObjectWithTag("HP Bar").GetComponent<Image>();
        panel = GameObject.FindGameObjectWithTag("Panel");
        panel.SetActive(false);
        foreach (GameObject pl in GameObject.FindGameObjectsWithTag("Platform"))
        {
            plats.Add(pl);
        }
        // Only the first camera starts active; the rest are turned on one by one as levels are
        // finished.
        foreach(Camera cam in cameras)
            cam.gameObject.SetActive(false);
        cameras[0].gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (tipke[0] && !udara && !block)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x + speed* Time.deltaTime, gameObject.transform.position.y, 90);
            if (!desno)
            {
                desno = true;
                gameObject.transform.rotation = new Quaternion(0, 0, 0, 0);
            }
        }
        else if (tipke[1] && !udara && !block)
        {
            gameObject.transform.position = new Vector3(gameObject.transform.position.x - speed* Time.deltaTime, gameObject.transform.position.y, 90);
            if (desno)
            {
                desno = false;
                gameObject.transform.rotation = new Quaternion(0, 180, 0, 0);
            }
        }
        if (tipke[2] && skoci && !block)
        {
            skoci = false;
            gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, speed * 4.2f);
            animator.SetBool("skok", true);
        }
        if(!skoci)
        {
            // Landing is detected only by vertical speed being exactly zero.
            if(gameObject.GetComponent<Rigidbody2D>().velocity.y == 0)
            {
                skoci = true;
                animator.SetBool("skok", false);
            }
        }
        // Holding drop turns every platform collider into a trigger so the player falls through,
        // and blocks jumping meanwhile.
        if (tipke[3])
        {
            foreach (GameObject pl in plats)
            {
                pl.GetComponent<BoxCollider2D>().isTrigger = true;
            }
            skoci = false;
        }
        else if (released)
        {
            released = false;
            // Colliders become solid again 0.1 s after release.
            StartCoroutine(EndDrop());
        }
    }
    public void TakeDamage(int dmg)
    {
        // Blocking cancels all incoming damage.
        if (!block)
        {
            hp -= dmg;
            GetComponent<AudioSource>().PlayOneShot(smrskano);
            // For example, 100 starting hp after one 20-point hit gives a fill of 0.8.
            hpBar.fillAmount = hp / starthp;
            if(hp <= 0)
            {
                SceneManager.LoadScene(2);
            }
        }
    }
    public void OnPointerDown(int x)
    {
        tipke[x] = true;
        if (x == 0 || x == 1)
        {
            animator.SetBool("hoda", true);
        }
        else if (x == 3)
        {
            released = false;
        }
        else if(x == 4)
        {
            animator.SetBool("block", true);
            block = true;
        }
    }

    public void OnPointerUp(int x)
    {
        tipke[x] = false;
        if (x == 0 || x == 1)
        {
            animator.SetBool("hoda", false);
        }
        else if (x == 3)
        {
            released = true;
        }
        else if(x == 4)
        {
            animator.SetBool("block", false);
            block = false;
        }
    }
    public void Udarac()
    {
        if (canHit)
        {
            udara = true;
            StartCoroutine(Hit());
            canHit = false;
            animator.SetBool("hoda", false);
            animator.SetBool("udara", true);
            GetComponent<AudioSource>().PlayOneShot(zamah);
            // The hit lands at once on whatever the child Trigger currently overlaps; the 0.3 s in
            // Hit only governs the animation and the next swing.
            GetComponentInChildren<Trigger>().UdaracTrigger();
        }
    }
    IEnumerator Hit()
    {
        yield return new WaitForSeconds(.3f);
        canHit = true;
        udara = false;
        animator.SetBool("udara", false);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("Finish"))
        {
            // level counts finished stages; levels 2 and 6 also shift or swap the background.
            if (level == 2)
            {
                bg.transform.position = new Vector2(bg.transform.position.x, bg.transform.position.y - 2.4f);
            }
            else if (level == 6)
            {
                bg.GetComponent<SpriteRenderer>().sprite = bg2;
                bg.transform.localScale = new Vector3(179, 179, 1);
            }
            else if (level == cameras.Length - 1)
            {
                cont.SetActive(false);
            }
            // Each Finish needs a camera at cam + 1 and a spawn at index level, or the array
            // access fails.
            GUICanvas.worldCamera = cameras[cam + 1];
            cameras[cam].gameObject.SetActive(false);
            cameras[cam + 1].gameObject.SetActive(true);
            cam++;
            transform.position = spawns[level].transform.position;
            level++;
            // cont is hidden on every level change, and Enemy shows it again when the next level's
            // last enemy dies.
            cont.SetActive(false);
        }
        else if (col.CompareTag("Dead"))
        {
            SceneManager.LoadScene(0);
        }
        else if (col.CompareTag("Chest"))
        {
            col.GetComponent<SpriteRenderer>().sprite = ChestOpenedSprite;
            jewelry.SetActive(true);
        }
    }
    public void MenuAndResume()
    {
        panel.SetActive(!panel.activeInHierarchy);
        // Pausing sets timeScale to 0, which also halts WaitForSeconds coroutines and
        // deltaTime-based movement.
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
        else
        {
            Time.timeScale = 0;
        }
    }
    public void MainMenu()
    {
        // Resets timeScale first so the menu does not load paused.
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }
    IEnumerator EndDrop()
    {
        yield return new WaitForSeconds(.1f);
        foreach (GameObject pl in plats)
        {
            pl.GetComponent<BoxCollider2D>().isTrigger = false;
        }
    }
    public void Music()
    {
        if (music)
        {
            // Mutes through the global AudioListener volume, so every sound is affected, not just
            // music.
            AudioListener.volume = 0;
            musicBut.GetComponent<Image>().sprite = MusSpriteOff;
        }
        else
        {
            AudioListener.volume = 1;
            musicBut.GetComponent<Image>().sprite = MusSprite;
        }
        music = !music;
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "HPpotion"){
            Destroy(col.gameObject);
            // A potion restores hp to its starting value rather than adding to it.
            hp = starthp;
            hpBar.fillAmount = hp / starthp;
        }
    }
}
