/*
 * Destroys the object of any collider that enters this trigger.
 */
using UnityEngine;

public class Data_边界销毁 : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Destroy(collision.gameObject);
    }
}
