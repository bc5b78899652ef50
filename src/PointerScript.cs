using UnityEngine;

public class PointerScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The resulting z is the camera's depth, so the pointer is placed at that z too.
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        
        // Makes this object follow the cursor in world space.
        transform.position = mousePosition;
    }
}
