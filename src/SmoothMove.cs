using UnityEngine;
/// <summary>
/// Carries a piece from StartPos to EndPos while IsMove is set, in a quarter second, so each step is over
/// well before GameController starts the next one half a second later.
/// </summary>
public class SmoothMove : MonoBehaviour
{
    public Vector3 StartPos;
    public Vector3 EndPos;
    public bool IsMove;
    private float speed;

    public void Init()
    {
        transform.position = StartPos;
        speed = Vector3.Distance(StartPos, EndPos) / 0.25f;
    }
    void Update()
    {
        if (IsMove)
        {
            transform.position = Vector3.MoveTowards(transform.position, EndPos, speed * Time.deltaTime);
            IsMove = Vector3.Distance(transform.position, EndPos) > 0f;
        }
    }
}
