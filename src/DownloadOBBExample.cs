using UnityEngine;
using System.Collections;

#if UNITY_ANDROID
public class DownloadObbExample : MonoBehaviour
{
    private string nextScene = "Splash";
    string expPath;
    string logtxt;
    bool alreadyLogged;
    bool downloadStarted;
    private GUIStyle guiStyle = new GUIStyle();
    public bool _UseLocalData;
    
    public GUISkin mySkin;

    bool isNextSceneLoadStarted = false;

    void log (string t)
    {
    }

    void OnGUI ()
    {
        if (((Application.isEditor && Application.isPlaying) || _UseLocalData) && !isNextSceneLoadStarted)
        {
            Application.LoadLevel(nextScene);
            isNextSceneLoadStarted = true;
        }
        else if (!Application.isEditor && !_UseLocalData)
        {
            GUI.skin = mySkin;
            if (!GooglePlayDownloader.RunningOnAndroid())
            {
                GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "Use GooglePlayDownloader only on Android device!");
                return;
            }

            expPath = GooglePlayDownloader.GetExpansionFilePath();
            if (expPath == null)
            {
                GUI.Label(new Rect(10, 10, Screen.width - 10, 20), "External storage is not available!");
            }
            else
            {
                string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
                string patchPath = GooglePlayDownloader.GetPatchOBBPath(expPath);
                if (alreadyLogged == false)
                {
                    alreadyLogged = true;
                    if (mainPath != null)
                    {
                        StartCoroutine(loadLevel());

                    }
                }
                if (mainPath == null)
                {
                    if (GUI.Button(new Rect(Screen.width - 500, Screen.height - 170, 250, 60), "Start Download !"))
                    {
                        GooglePlayDownloader.FetchOBB();
                        StartCoroutine(loadLevel());
                    }
                }

            }
        }
       
    }

    protected IEnumerator loadLevel()
    {
        GUI.skin = mySkin;
        guiStyle.fontSize = 30;
        string mainPath;
        // Loop in here until download is done
        do
        {
            log("Dowloading Loop");

            yield return new WaitForSeconds(0.5f);
            mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
        } while (mainPath == null);

        log("Dowloading Loop ocmplete");

        if (downloadStarted == false)
        {
            downloadStarted = true;
            
            string uri = "file://" + mainPath;
            WWW www = WWW.LoadFromCacheOrDownload(uri, 0);

            log("Downloading from store");

            yield return www;

            log("completed dowoad");

            if (www.error != null)
            {
                log("error");
            }
            else
            {
                log("loading scnene");
                Application.LoadLevel(nextScene);
            }
            www.Dispose();
        }
    }
}
#endif
