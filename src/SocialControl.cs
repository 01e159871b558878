using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SocialControl : MonoBehaviour
{
    public delegate void SocialHandler();
   public static event SocialHandler OnBackToGame;

    // this 4 method are the SocialControl data communication to the UI (buttons)
    // you will see in the inspector that buttons call this method you can add other
    // things that you want to be called when button is pressed

    // it works giving screen shots and sharing on media but not possible
    // to capture GIF with unity more information :
    // http://answers.unity3d.com/questions/50691/how-to-use-screencapturecapturescreenshot-correctl.html

    [SerializeField] Image snapShotIMG;
    [SerializeField] GameObject gameCanvas;
    [SerializeField] GameObject screenShotButtonGo;
    [SerializeField] GameObject[] buttonsGo;
    [SerializeField] GameObject fuelBarGo;

    Camera _camera;

    bool isProcessing;

    Texture2D screenTx;

    public void ButtonTakeScreenShotAndShare()
    {
        StartCoroutine(TakeScreenShotAndShareMedia());
    }

    public void ButtonBackToGame()
    {
        screenShotButtonGo.SetActive(true);
        gameCanvas.SetActive(true);
        // Skipped when no handler is subscribed, since invoking a null event would throw.
        if (OnBackToGame != null)
            OnBackToGame();
    }

    IEnumerator TakeScreenShot()
    {
        // wait until the renderers has finished draw
        // after that texture is ready to read
        yield return new WaitForEndOfFrame();

        var resWidth = Screen.width;
        var resHeight = Screen.height;

        // 24-bit depth buffer; the camera renders off-screen into this texture at screen size.
        RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
        _camera = Camera.main;
        _camera.targetTexture = rt;
        screenTx = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
        // The order matters: Render needs rt as the camera target, and ReadPixels reads from
        // RenderTexture.active.
        _camera.Render();
        RenderTexture.active = rt;
        screenTx.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
        screenTx.Apply();
        // Both are reset so the camera draws to the screen again and no later read uses the
        // destroyed texture.
        _camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);
        // Pivot at the bottom-left corner.
        snapShotIMG.sprite = Sprite.Create(screenTx, new Rect(0,0, resWidth, resHeight), new Vector2(0, 0));
    }

    IEnumerator TakeScreenShotAndShareMedia()
    {
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;

        screenTx = new Texture2D(width, height, TextureFormat.RGB24, true);

        // With no active RenderTexture this reads the screen that was just drawn; the final true
        // recalculates mipmaps.
        screenTx.ReadPixels(new Rect(0, 0, width, height), 0, 0, true);

        screenTx.Apply();

       
        Rect rec = new Rect(0, 0, screenTx.width, screenTx.height);
        // Centred pivot at 100 pixels per unit.
        snapShotIMG.sprite = Sprite.Create(screenTx, rec, new Vector2(0.5f, 0.5f), 100);
    }

    public void shareScreen()
    {
	        // Encodes whichever texture the most recent capture produced, so a capture must have
	        // run first.
	        byte[] dataToSave = UnityEngine.ImageConversion.EncodeToJPG(screenTx);
	 
	        // The file name is fixed, so each share overwrites the previous image.
	        string destination = Application.persistentDataPath + "/DalbeViaKingofHillRacing.jpg";
	         File.WriteAllBytes(destination, dataToSave);
	 
	        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
	        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
	        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
	 
	        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
	        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
	 
	        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
	        intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");
	        // The current activity is UnityPlayer's static field, and startActivity
	        // hands the intent to the system.
	        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
	        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
	 
	        currentActivity.Call ("startActivity", intentObject);
    }
}
