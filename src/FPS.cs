using UnityEngine;
using UnityEngine.UI;

// Attach this to a TextMeshProUGUI to make a frames/second indicator.
//
// It calculates frames/second over each updateInterval,
// so the display does not keep changing wildly.
//
// It is also fairly accurate at very low FPS counts (<10).
// We do this not by simply counting frames per interval, but
// by accumulating FPS for each frame. This way we end up with
// correct overall FPS even if the interval renders something like
// 5.5 frames.

public class FPS : MonoBehaviour
{
    public bool gameUI = false;
    public float updateInterval = 0.5f;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval
    private float fps;
    private TMPro.TextMeshProUGUI textFPS;

    // Use this for initialization
    void Start()
    {
        textFPS = GetComponent<TMPro.TextMeshProUGUI>();
        timeleft = updateInterval;
        // The rate stored two seconds in comes from the last interval finished by then.
        Invoke("DeviceFPS",2f);
    }

    void DeviceFPS()
    {
        // Convert.ToInt32 rounds to the nearest whole number and sends halves to even, e.g. 50.5
        // stores 50.
        PlayerPrefs.SetInt("DeviceFPS",System.Convert.ToInt32(fps));
        if (!gameUI)
            transform.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its own rate, e.g. a 0.02 s frame at timeScale 1 adds 50. At timeScale 0
        // it adds nothing.
        accum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            fps = accum / frames;
            string format = string.Format("{0:F2}", fps);
            if (gameUI)
            {
                textFPS.text = format;
                // Below 10 shows red, 10 up to 30 shows yellow, and 30 and above shows green.
                if (fps < 10)
                    textFPS.color = Color.red;
                else if (fps < 30)
                    textFPS.color = Color.yellow;
                else
                    textFPS.color = Color.green;
            }
            else
            {
                // Here only rates above 50 overwrite the stored value, and only while the object
                // is still active.
                if (fps > 50)
                    PlayerPrefs.SetInt("DeviceFPS", System.Convert.ToInt32(fps));
            }
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
