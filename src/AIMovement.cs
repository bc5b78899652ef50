/*
 * Moves the AI forward along its local up axis every frame at a speed set by the scene, while a
 * coroutine that restarts itself keeps choosing a random new heading; FlipRotation lets another
 * script force a fixed heading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AIMovement : MonoBehaviour
{
    public float speed = 1f;
    public Rigidbody2D rb;
    
    void Start()
    {
        transform.position = new Vector2(
            Random.Range(-8, 8),
            Random.Range(4, -4)
        );

        StartCoroutine(RotationSwitch());

        // Speed is 5 in Gameplay1 and 10 in Gameplay2, and keeps its Inspector value in any other
        // scene.
        if (SceneManager.GetActiveScene().name == "Gameplay1")
        {
            speed = 5f;
        }

        if (SceneManager.GetActiveScene().name == "Gameplay2")
        {
            speed = 10f;
        }
    }
    
    void Update()
    {
        transform.position += transform.up * Time.deltaTime * speed; 
    }

    private IEnumerator RotationSwitch()
    {
        rb.SetRotation(Random.Range(0,360));

        string currentSceneName = SceneManager.GetActiveScene().name;

        if (currentSceneName != "Gameplay3")
        {
            // The integer overload of Random.Range leaves out its maximum, so the wait is 1 or 2
            // whole seconds.
            yield return new WaitForSeconds(Random.Range(1,3));   
        }

        if (currentSceneName == "Gameplay3")
        {
            yield return new WaitForSeconds(1f); 
        }

        StartCoroutine(RotationSwitch());
    }

    public void FlipRotation (int rotateAmount)
    {
        transform.rotation = Quaternion.Euler(0,0,rotateAmount);
    }
}
