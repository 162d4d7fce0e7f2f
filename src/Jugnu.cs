/*
 * The object named Jugnu clones itself fifty times under JugnuMain at random positions and scales,
 * and every instance then drifts by small random steps.
 */
using UnityEngine;
public class Jugnu : MonoBehaviour
{
    GameObject clone;
    float scl;
    void Start()
    {
        // Instantiate names its copies with a (Clone) suffix, so clones skip this loop.
        if (gameObject.name == "Jugnu")
        {
            for (int i = 0; i < 50; i++)
            {
                clone = Instantiate(gameObject);
                clone.transform.SetParent(GameObject.Find("JugnuMain").transform);
                clone.transform.position = new Vector3(Random.Range(-7.0f, 7.0f), Random.Range(-5.0f, 5.0f), 0);
                scl = Random.Range(0.5f, 1f);
                clone.transform.localScale = new Vector3(scl, scl, 1);
            }
        }
    }
    void Update()
    {
        // Happens on about one frame in four.
        if (Random.Range(0, 4) == 0)
        {
            transform.position = new Vector3(transform.position.x + Random.Range(-0.02f, 0.02f), transform.position.y + Random.Range(-0.02f, 0.02f), transform.position.z);
        }
    }
}
