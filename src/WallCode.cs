using UnityEngine;

public class WallCode : MonoBehaviour
{
    public AIMovement aiScript;
    public int rotation;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        // Only objects tagged "AI" are turned; each wall sets its own fixed angle.
        if (other.gameObject.tag == "AI")
        {
        aiScript.FlipRotation(rotation);

        }
    }
}
