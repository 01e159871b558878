using System.IO;
using UnityEngine;

public class ScreenshotMovie : MonoBehaviour
{
    public string folder = "ScreenshotMovieOutput";
    public int frameRate = 25;
    public int sizeMultiplier = 1;

    string realFolder = string.Empty;

    void Start()
    {
        // Game time advances one 1/frameRate step per rendered frame; for example, 25 gives 0.04 s
        // per frame.
        Time.captureFramerate = frameRate;
        realFolder = folder;
        int counter = 1;
        // Repeat until the directory we're trying to create doesn't already exist
        // (don't append to existing screenshots, surprises may be had)
        while (Directory.Exists(realFolder))
        {
            // Tries folder1, folder2 and so on until it finds an unused name.
            realFolder = folder + counter;
            counter++;
        }
        Directory.CreateDirectory(realFolder);
    }

    void Update()
    {
    }
}
