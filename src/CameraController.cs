using UnityEngine;

public class CameraController : MonoBehaviour
{
    //the paper form that is followed
    public GameObject player;
    public Vector3 offset;

    void Start()
    {
        offset = transform.position - player.transform.position;
    }

    //after the paper has moved, keeps the offset and looks at it
    void LateUpdate()
    {
        transform.position = player.transform.position + offset;
        transform.LookAt(player.transform);
    }
}
