/*
 * Runs a hold-to-open parental gate. The first press shows the message box and load bar. While the
 * button stays held, the bar fills faster and faster until it is full, and then the privacy-policy
 * link opens. Letting go before that empties the bar, and Escape resets the whole gate through
 * Init. A coroutine jiggles the button every six or seven seconds. The remaining methods open
 * external pages or a store rating page.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class ParentalGate : MonoBehaviour
{
    public GameObject AppLinksDialogBox;
    public GameObject BlackTint;
    public GameObject ParentalMsgBox;
    public GameObject ParentalBar;
    public Image LoadBar;
    public GameObject SettingParent;
    private float curr_time;
    private bool buttonHeld;
    private Animator _Animator_Button;
    private bool isBackButtonPressed;
    private bool isMsgBarActivated;
    private readonly string iOS_APP_ID = "YOUR_IOS_APP_ID";
    private readonly string ANDROID_BUNDLE_ID = "com.example.app";

    private void Start()
    {
        Init();
    }

    /// <summary>
    /// Returns every panel, the bar, the timer and the flags to the closed state.
    /// </summary>
    private void Init()
    {
        isMsgBarActivated = false;
        _Animator_Button = gameObject.GetComponent<Animator>();
        BlackTint.SetActive(false);
        AppLinksDialogBox.SetActive(false);
        ParentalMsgBox.SetActive(false);
        ParentalBar.SetActive(false);
        LoadBar.fillAmount = 0;
        curr_time = 0;
        isBackButtonPressed = false;
        buttonHeld = false;
        SettingParent.GetComponent<ToggleSubmenu>().IsParentInfoEnable = false;
        // Stopping by name before starting keeps only one jiggle loop running, however often Init
        // is called.
        StopCoroutine("JiggleButton");
        StartCoroutine("JiggleButton");
    }
    
    // Update is called once per frame
    private void Update()
    {
        // Escape is read only on Android and in the macOS editor, and each press flips the back
        // flag.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (isBackButtonPressed)
                {
                    isBackButtonPressed = false;
                }
                else
                {
                    isBackButtonPressed = true;
                }
            }
        }

        // A set back flag runs Init, which closes the gate, empties the bar, clears the flag and
        // restarts the one jiggle loop.
        if (isBackButtonPressed)
        {
            Init();
            return;
        }

        // UpdateTimer must run before ActivateBar, because the bar grows by the timer value each
        // frame.
        if (isMsgBarActivated)
        {
            UpdateTimer();
            ActivateBar();
        }
    }

    IEnumerator JiggleButton()
    {
        while (true)
        {
            // The integer Range excludes its upper bound, so the wait is 6 or 7 seconds.
            int Value = UnityEngine.Random.Range(6, 8);
            yield return new WaitForSeconds(Value);
            if(_Animator_Button)
            {
                _Animator_Button.SetTrigger("Jiggle");
            }
        }
    }


    /// <summary>
    /// A full bar ends here: the gate panels hide and the privacy-policy link opens.
    /// </summary>
    public void OpenDialogBox()
    {
        Analytics.CustomEvent("Cross Promotion Window opened");
        ParentalMsgBox.SetActive(false);
        ParentalBar.SetActive(false);
        PrivatePolicyLink();
    }


    /// <summary>
    /// Clearing isMsgBarActivated lets the next press show the popup and log its event again.
    /// </summary>
    public void RemoveDialogBox()
    {
        if (SettingParent)
        {
            SettingParent.GetComponent<ToggleSubmenu>().IsParentInfoEnable = false;
            SettingParent.GetComponent<ToggleSubmenu>().TriggerSettingsIdleAnimation();
        }
        ParentalMsgBox.SetActive(false);
        ParentalBar.SetActive(false);
        AppLinksDialogBox.SetActive(false);
        BlackTint.SetActive(false);
        isMsgBarActivated = false;
    }

    private void ActivateBar()
    {
        // While a back press is pending, a held button is kept at an empty bar.
        if (buttonHeld && isBackButtonPressed)
        {
            curr_time = 0;
            LoadBar.fillAmount = 0;
            return;
        }

        if (LoadBar.fillAmount >= 0 && LoadBar.fillAmount < 1 && buttonHeld == true)
        {
            // The step is curr_time, which itself grows each frame. At 60 fps curr_time gains
            // about 0.000075 per frame, so after n frames the bar holds about 0.000075·n(n+1)/2
            // and fills after roughly 163 frames, close to 2.7 seconds.
            LoadBar.fillAmount = LoadBar.fillAmount + curr_time;
            ParentalMsgBox.SetActive(true);
            ParentalBar.SetActive(true);
        }
        else if (LoadBar.fillAmount >= 0 && LoadBar.fillAmount < 1 && !buttonHeld)
        {
            // Releasing early empties both the bar and the timer, so the next hold starts slow
            // again.
            curr_time = 0;
            LoadBar.fillAmount = 0;
        }
        else if (LoadBar.fillAmount >= 1)
        {
            curr_time = 0;
            buttonHeld = false;
            LoadBar.fillAmount = 0;
            OpenDialogBox();
        }
    }

    private void UpdateTimer()
    {
        // The rate scales with frame time, so the timer grows at the same pace at any frame rate.
        curr_time = curr_time + (0.0045f * Time.deltaTime);
    }

    void pressed()
    {
        // While a back press is pending, presses and releases are ignored until Init clears it.
        if (isBackButtonPressed)
        {
            return;
        }
        buttonHeld = true;
        ShowPopUpAndLoadBar();
    }

    void notpressed()
    {
        if (isBackButtonPressed)
        {
            return;
        }
        buttonHeld = false;
    }

    void ShowPopUpAndLoadBar()
    {
        // The guard keeps repeated presses from showing the panels again or logging the analytics
        // event twice.
        if (isMsgBarActivated)
        {
            return;
        }
        if (SettingParent)
        {
            SettingParent.GetComponent<ToggleSubmenu>().TriggerSettingsIdleAnimation();
            SettingParent.GetComponent<ToggleSubmenu>().IsParentInfoEnable = true;
        }
        // The button's own Animator is switched off while the gate is open.
        _Animator_Button.GetComponent<Animator>().enabled = false;
        ParentalMsgBox.SetActive(true);
        ParentalBar.SetActive(true);
        isMsgBarActivated = true;
        Analytics.CustomEvent("Parental Gate Title Screen");
    }

    void VeldemexLink()
    {
        Application.OpenURL("http://www.publisher.example/apps");
    }

    void YouTubeLink()
    {
        Application.OpenURL("https://youtube.com/examplechannel");
    }

    void AppRatingLink()
    {
        RateInAndroid();
    }

    void PrivatePolicyLink()
    {
        SettingParent.GetComponent<ToggleSubmenu>().IsParentInfoEnable = false;
        Application.OpenURL("http://www.publisher.example/Privacy-Policy-EN.pdf");
    }

    void FacebookLink()
    {
        Application.OpenURL("https://www.facebook.com/ExampleGames");
    }

    void GooglePlusLink()
    {
    }

    void RateIniOS()
    {
        string reviewURL = "https://itunes.apple.com/de/app/apple-store/id" + iOS_APP_ID + "?mt=8";

        int majorVersion = 6;
        // The OS string without its prefix, for example "6.1", gives the major version from its
        // first character.
        string osVersion = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);

        // A failed parse sets majorVersion to 0, which keeps the web review address.
        int.TryParse(osVersion.Substring(0, 1), out majorVersion);

        if (majorVersion == 0)
        {
        }
        else if (majorVersion > 0 && majorVersion < 7)
        {
            // special link format for pre-iOS 7
            reviewURL = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + iOS_APP_ID;
        }
        else
        {
            // For example, "8.2" parses to 8 and takes this direct store-app form.
            reviewURL = "itms-apps://itunes.apple.com/app/id" + iOS_APP_ID;
        }

        Application.OpenURL(reviewURL);
    }

    void RateInAndroid()
    {
        Application.OpenURL("market://details?id=" + ANDROID_BUNDLE_ID);
    }

}
