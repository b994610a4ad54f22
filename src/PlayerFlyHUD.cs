/*
 * Animates a floating text popup over a unit and then destroys it. A coroutine started in Awake
 * first brings the label in from 100 units below, or from the left when direction is negative,
 * while scaling it from 0 up to 1. It then holds for half a second. Finally it drifts the whole
 * object vertically and the label sideways while fading out over time seconds.
 */
using System.Collections;
using UnityEngine;

public class PlayerFlyHUD : MonoBehaviour
{
    public UIWidget widget;
    public UILabel textLabel;

    public GameUnit getUnit;
    public float time;
    float posY;
    public float direction = 1.0f;

    void Awake()
    {
        StartCoroutine(UpdatePosition());
    }

    IEnumerator UpdatePosition()
    {
        textLabel.transform.localPosition -= new Vector3(0, 100, 0);
        textLabel.transform.localScale = Vector3.zero;

        // This one-frame wait lets the creator set text, time and direction after instantiation,
        // before direction and time are read below.
        yield return null;

        if (direction > 0)
        {
            while (textLabel.transform.localPosition.y < 0)
            {
                textLabel.transform.localPosition += new Vector3(0, 400 * Time.deltaTime, 0);
                // Scale follows the climb: at y -100 it is 0, at -50 it is 0.5, and it reaches 1
                // at the resting y of 0.
                var scale = (100 + textLabel.transform.localPosition.y) * 0.01f;
                textLabel.transform.localScale = new Vector3(scale, scale, scale);

                yield return null;
            }
        }
        else
        {
            // The offset set above moves from below to the left of the resting spot.
            textLabel.transform.localPosition += new Vector3(-100, 100, 0);
            while (textLabel.transform.localPosition.x < 0)
            {
                textLabel.transform.localPosition += new Vector3(400 * Time.deltaTime, 0, 0);
                var scale = (100 + textLabel.transform.localPosition.x) * 0.01f;
                textLabel.transform.localScale = new Vector3(scale, scale, scale);

                yield return null;
            }
        }

        yield return new WaitForSeconds(0.5f);

        posY = transform.localPosition.y;
        // Alpha falls linearly from 1 to 0, so with time 2 it is 0.5 after one second. A time of 0
        // or less skips the loop, so there is no division by zero.
        float startTime = time;

        while (time > 0f)
        {
            time -= Time.deltaTime;

            widget.alpha = time / startTime;
            // A direction of 1 rises at 200 units per second and slides the label left. A
            // direction of -1 sinks and slides it right.
            posY += Time.deltaTime * 200 * direction;

            transform.localPosition = new Vector3(transform.localPosition.x, posY, transform.localPosition.z);
            textLabel.transform.localPosition -= new Vector3(Time.deltaTime * 200 * direction, 0, 0);

            yield return null;
        }

        Destroy(gameObject);
    }
}
