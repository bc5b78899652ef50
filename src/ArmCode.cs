/*
 * Hides the cursor, then each frame points the arm toward the mouse and stretches its height with
 * the mouse's vertical and horizontal distance.
 */
using UnityEngine;

public class ArmCode : MonoBehaviour
{
    public float distancelol;
    public GameObject player;
    public float speed;
    public float rotationModifier;

    void Start()
    {
        Cursor.visible = false;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Vector2 direction = new Vector2(mousePosition.x, mousePosition.y - transform.position.y);

        // Makes it so that the arm looks towards the mouse
        transform.up = direction;

        distancelol = transform.position.y - mousePosition.y;

        // Height is |2·(armY − mouseY) − 1.5·|mouseX||; for example, with the arm at y −4 and the
        // mouse at (2, 1), this gives 2·(−5) − 3 = −13, so 13, which the check below caps at 18.
        transform.localScale = new Vector3(
            transform.localScale.x,
            Mathf.Abs(distancelol * 2f - Mathf.Abs(mousePosition.x) * 1.5f),
            transform.localScale.z
        );

        if (transform.localScale.y > 18f)
        {
            transform.localScale = new Vector3 (transform.localScale.x, 18f, transform.localScale.z);
        }
    }

    
    void FixedUpdate()
    {
    }
}
