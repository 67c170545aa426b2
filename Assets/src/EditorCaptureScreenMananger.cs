/*
 * Renders the main camera into an off-screen texture, crops the result and saves it as a PNG per
 * level under LevelImages. SaveScreenLevelImage is a coroutine, and IsReadyForCapture is false
 * while it runs, so callers can wait for one capture to finish before starting the next.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using PelbeLor.Library;

public class EditorCaptureScreenMananger : TMonoSingleton<EditorCaptureScreenMananger>
{
    private Camera m_captureCamera;

    private const int m_kImageSize = 512;
    private const int m_kStepXvalue = 380;
    public bool IsAllLevelCaptureScreen { get; set; }

    private bool m_isReadyForCapture = true;

    public bool IsReadyForCapture
    {
        get { return m_isReadyForCapture; }
    }

    public override void Initialize()
    {
        m_captureCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        IsAllLevelCaptureScreen = false;
    }

    public IEnumerator SaveScreenLevelImage(int level, string fileName)
    {
        // The camera is looked up by name again when Initialize has not run or the camera is gone.
        if(m_captureCamera == null)
        {
            m_captureCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        }

        m_isReadyForCapture = false;

        // Waits for the end of the frame so the scene has finished drawing before the camera is
        // rendered again.
        yield return Yielders.EndOfFrame;

        // The target is 512 + 380 = 892 by 512 pixels with a 24-bit depth buffer; only the left
        // 544 columns are read back below.
        RenderTexture rt = new RenderTexture(m_kImageSize + m_kStepXvalue,
                                             m_kImageSize,
                                             24);
        m_captureCamera.targetTexture = rt;

        TextureFormat tFormat = TextureFormat.RGB24;
 

        Texture2D screenShot = new Texture2D(544,
                                             m_kImageSize,
                                             tFormat,
                                             false);
        m_captureCamera.Render();
        // ReadPixels reads from the active render texture, so it is set after Render and before
        // the read.
        RenderTexture.active = rt;

        screenShot.ReadPixels(new Rect(0, 0, 544, m_kImageSize), 0, 0);

        m_captureCamera.targetTexture = null;
        RenderTexture.active = null;
        // Each capture makes its own textures, so they are destroyed once read.
        Destroy(rt);

        byte[] bytes = screenShot.EncodeToPNG();
        Destroy(screenShot);
        // The level is padded to four digits: file name Stage with level 7 gives
        // LevelImages/Stage/Stage0007.png.
        string imagePath = string.Format("LevelImages/{0}/{0}{1}.png", fileName.ToString(), level.ToString("0000"));

        DirectoryInfo di = new DirectoryInfo(string.Format("LevelImages/{0}", fileName.ToString()));
        if (di.Exists == false)
        {
            di.Create();
        }

        File.WriteAllBytes(imagePath, bytes);
        
        m_isReadyForCapture = true;
    }

    public override void Destroy()
    {
    }
}
