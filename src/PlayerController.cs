/*
 * Persistent top-down player movement and damage immunity. Each physics step it moves the
 * Rigidbody2D from raw input, feeds walk and facing values to the Animator, and counts down an
 * immunity timer. Other code can freeze movement with StopMoving and ContinueMoving, or restart
 * immunity with CompleteInmunityTimeCounter. Saving reads MyLastMovement and loading writes it.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    private static PlayerController instance;

    public static PlayerController MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PlayerController>();
            }
            return instance;
        }
    }

    [SerializeField]
    private float Speed;
    private bool running;
    [SerializeField]
    private float shiftSpeedMultiplier;
    private bool walking;
    /// <summary>
    /// Default facing is down, (0, -1), until the first movement.
    /// </summary>
    private Vector2 lastMovement = new Vector2(0, -1);
    private string nextPlaceName = "";
    private bool created = false;

    private bool attacking = false;
    [SerializeField]
    private float inmunityTime;
    private float inmunityTimeCounter;
    private bool inmune = true;
    private bool canMove = true;
    private bool defeated = false;

    private Animator animator;
    private Rigidbody2D rb;

    public bool IsRunning { get => running; set => running = value; }
    public Vector2 MyLastMovement { get => lastMovement; set => lastMovement = value; }
    public string MyNextPlaceName { get => nextPlaceName; set => nextPlaceName = value; }
    public bool IsCreated { get => created; set => created = value; }
    public bool IsInmune { get => inmune; }
    public bool CanMove { get => canMove; set => canMove = value; }

    private void Awake()
    {
        SetDestroyOnLoad();
    }
    void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        inmunityTimeCounter = inmunityTime;
    }

    void SetDestroyOnLoad()
    {
        // Copies the flag from whichever instance MyInstance resolves to. If it is unset, this
        // object is kept across scene loads; otherwise this one is destroyed as a duplicate.
        created = MyInstance.created;
        if (!created)
        {
            DontDestroyOnLoad(gameObject);
            created = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    void FixedUpdate()
    {
        if (!canMove)
        {
            rb.velocity = Vector2.zero;
            animator.SetBool("Walking", false);
            return;
        }


        walking = false;
        // An axis counts only past 0.5. For example, input (1, 1) gives direction (0.707, 0.707),
        // so diagonal speed equals straight speed.
        if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > .5f || Mathf.Abs(Input.GetAxisRaw("Vertical")) > .5f)
        {
            walking = true;
            lastMovement = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
            rb.velocity = lastMovement.normalized * Speed * Time.deltaTime;
        }

        if (!walking)
        {
            rb.velocity = Vector2.zero;
        }

        animator.SetFloat("Horizontal", Input.GetAxisRaw("Horizontal"));
        animator.SetFloat("Vertical", Input.GetAxisRaw("Vertical"));
        animator.SetBool("Walking", walking);

        animator.SetFloat("LastHorizontal", lastMovement.x);
        animator.SetFloat("LastVertical", lastMovement.y);

        // With inmunityTime 2, the counter starts at 2 so inmune is set, then each step subtracts
        // deltaTime. Once the counter is below 0, inmune clears and the counter stops falling.
        // Resetting it to 2 sets inmune again on the next step, because this check comes before
        // the decrement.
        if (inmunityTimeCounter == inmunityTime)
        {
            inmune = true;
        }

        if (inmunityTimeCounter >= 0)
        {
            inmunityTimeCounter -= Time.deltaTime;
        }

        if (inmunityTimeCounter < 0)
        {
            inmune = false;
        }
    }

    public void StopMoving(){
        canMove = false;
    }
    public void ContinueMoving(){
        canMove = true;
    }

    public void CompleteInmunityTimeCounter(){
        inmunityTimeCounter = inmunityTime;
    }
}
