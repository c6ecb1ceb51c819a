using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Vector3 pos;

    void Update()
    {
        // pos is in degrees a second.
        transform.Rotate(pos * Time.deltaTime);
    }
}
