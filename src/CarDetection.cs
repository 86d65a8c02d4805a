/*
 * Casts a 10-unit ray along the object's forward axis every frame. It plays an alert sound while
 * the ray hits an object tagged "trafic", and stops the sound when the ray hits anything else or
 * nothing.
 */
using UnityEngine;

public class CarDetection : MonoBehaviour
{

    private RaycastHit hit;
    bool trigger;
    public AudioSource audiosource;

    // Update is called once per frame
    void Update()
    {
        Vector3 forward = transform.TransformDirection(Vector3.forward);

        if (Physics.Raycast(transform.position, forward, out hit, 10))
        {

            if (hit.transform.tag.Equals("trafic"))
            {
                // trigger stops the sound from restarting every frame while the hit lasts.
                if (!trigger)
                {
                    audiosource.Play();
                    trigger = true;
                }

            }

            else
            {
                audiosource.Stop();
                trigger = false;
            }
        }
        else
        {
            audiosource.Stop();
            trigger = false;
        }


    }
}
