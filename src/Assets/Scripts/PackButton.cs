using UnityEngine;
using System;
using UnityEngine.UI;
using System.IO;

public class PackButton : MonoBehaviour
{
    public string PackName;
    public string DisplayName;
    [SerializeField]
    int NumberOfLevels;

    public void Setup()
    {
        if (PackName=="CHRISTMAS" && DateTime.Today>ConstVariables.ChristmasPackLastDate)
        {
            gameObject.SetActive(false);
            return;
        }
        if (!PlayerPrefs.HasKey(PackName + "CurrentLevel"))
        {
            PlayerPrefs.SetInt(PackName + "CurrentLevel", 1);
            PlayerPrefs.Save();
        }

        if (PlayerPrefs.HasKey("IntroPackCleared"))
        {
            var lockObj = transform.Find("Lock");

            if (lockObj != null && lockObj.gameObject.activeInHierarchy)
            {
                lockObj.gameObject.SetActive(ConstVariables.IsIntroPackFinished);
            }
        }

        //Set Pack Name
        transform.Find("Title").GetComponent<Text>().text = DisplayName;

        if (PackName=="INTRO" || PackName=="EMOJIS" || PackName=="ICONS" || PackName=="Icons" || PackName=="PICTOGRAMS" || PackName == "PICTURES" || PackName=="CHRISTMAS")
        {
            NumberOfLevels = Resources.LoadAll("Maps/" + PackName).Length;

            if(PlayerPrefs.GetInt(PackName + "CurrentLevel") > NumberOfLevels)
            {
                transform.Find("Progress/Progress").GetComponent<Text>().text = "All Levels Cleared";
                transform.Find("Progress/AllClear").gameObject.SetActive(true);
            }
            else
            {
                transform.Find("Progress/Progress").GetComponent<Text>().text = PlayerPrefs.GetInt(PackName + "CurrentLevel") + "/" + NumberOfLevels;

                transform.Find("Progress/Progress").gameObject.SetActive(true);
                transform.Find("Progress/ProgressImage").gameObject.SetActive(true);
            }
        }
        else
        {
            if (!PlayerPrefs.HasKey("PackDownloaded" + PackName))
            {
                transform.Find("ButtonLock").gameObject.SetActive(true);
                transform.Find("Progress").GetComponent<Text>().text = string.Empty;
            }
            else
            {
                transform.Find("ButtonLock").gameObject.SetActive(false);
                DirectoryInfo di = new DirectoryInfo(ConstVariables.PackStoragePath + PackName + "/Maps");
                NumberOfLevels = di.GetFiles("*.txt").Length;
                if (PlayerPrefs.GetInt(PackName + "CurrentLevel") > NumberOfLevels)
                {
                    transform.Find("Progress/Progress").GetComponent<Text>().text = "All Levels Cleared";
                    transform.Find("Progress/AllClear").gameObject.SetActive(true);
                }
                else
                {
                    transform.Find("Progress/Progress").GetComponent<Text>().text = PlayerPrefs.GetInt(PackName + "CurrentLevel") + "/" + NumberOfLevels;
                    transform.Find("Progress/Progress").gameObject.SetActive(true);
                    transform.Find("Progress/ProgressImage").gameObject.SetActive(true);
                }
            }
        }
    }

    public void ButtonPlay()
    {
        SoundController.Instance.PlaySound(0);
        print(PlayerPrefs.GetInt(PackName + "CurrentLevel"));
        print(PackName);
        if (PlayerPrefs.GetInt(PackName + "CurrentLevel") > NumberOfLevels)
        {
            HomeScreenController.Instance.PanelNoMoreLevels.Find("Panel/Text").GetComponent<Text>().text = "No More Levels\nleft, Please\ncheck for update";
            HomeScreenController.Instance.PanelNoMoreLevels.gameObject.SetActive(true);
            ShowImageOfText(HomeScreenController.Instance.PanelNoMoreLevels, "Panel/Text");
            return;
        }
        if (ConstVariables.Lifes>0)
        {
            ConstVariables.SelectedChapterName = PackName;

            AnalyticEvent(PackName);
            //To Determine if Level is Daily Calender or not
            ConstVariables.IsDailyCalenderLevel = false;
            //To Determine how many Maps are left for Daily Calender feature
            ConstVariables.TempVariableNumberOfLevels = NumberOfLevels;
            print(DisplayName);
            PlayerPrefs.SetString("LastPlayedPack",DisplayName);
            PlayerPrefs.Save();
            UnityEngine.SceneManagement.SceneManager.LoadScene("scene");
            AdvertiseController.Instance.HideBanner();
        }
        else
        {
            HomeScreenController.Instance.PanelBuyLife.Find("Panel/Title").GetComponent<Text>().text = "LIFES";
            HomeScreenController.Instance.PanelBuyLife.Find("Panel/NextLifeIn").GetComponent<Text>().text = "NEXT LIFE IN";
            HomeScreenController.Instance.PanelBuyLife.gameObject.SetActive(true);
            ShowImageOfText(HomeScreenController.Instance.PanelBuyLife,"Panel/Title");
            ShowImageOfText(HomeScreenController.Instance.PanelBuyLife,"Panel/NextLifeIn");
        }
    }

    public void ButtonLock()
    {
        SoundController.Instance.PlaySound(0);
        FireBaseHolder.instance.Packname = PackName;
        FireBaseHolder.instance.ReturnObject = this;
        FireBaseHolder.instance.HomeScreenObject = null;

        var PanelDownload = HomeScreenController.Instance.PanelDownload;
        PanelDownload.Find("Panel/Title").GetComponent<Text>().text = "Download";
        PanelDownload.Find("Panel/Detail").GetComponent<Text>().text = "Downloaded pics will be cleared once you clear a Level";
        print(DisplayName);
        PanelDownload.Find("Panel/Description").GetComponent<Text>().text = string.Format("Download\n{0}\nPack", DisplayName);
        PanelDownload.gameObject.SetActive(true);
        PanelDownload.Find("Panel/Description_Image/PackName").GetComponent<Image>().sprite = transform.Find("TitleImage/Image").GetComponent<Image>().sprite;
        PanelDownload.Find("Panel/Description_Daily_Image").gameObject.SetActive(false);
        ShowImageOfText(PanelDownload,"Panel/Title");
        ShowImageOfText(PanelDownload,"Panel/Description");
        ShowImageOfText(PanelDownload, "Panel/Detail");
    }

    void ShowImageOfText(Transform T,string TextPath)
    {
        T.Find(TextPath).gameObject.SetActive(false);
        T.Find(TextPath + "_Image").gameObject.SetActive(true);
    }

    void AnalyticEvent(string packName)
    {
        if(!PlayerPrefs.HasKey("OpenedPack" + packName))
        {
            PlayerPrefs.SetInt("OpenedPack" + packName, 1);
            int Num = PlayerPrefs.GetInt("PackOpened", 0);
            PlayerPrefs.SetInt("PackOpened", ++Num);
            PlayerPrefs.Save();
            string s = string.Empty;
            if(Num % 10 == 1 && Num % 100 != 11)
            {
                s = Num + "st";
            }
            else if (Num % 10 == 2 && Num % 100 != 12)
            {
                s = Num + "nd";
            }
            else if (Num % 10 == 3 && Num % 100 != 13)
            {
                s = Num + "rd";
            }
            else
            {
                s = Num + "th";
            }
            FindObjectOfType<HomeScreenController>().AnalyticEvent(s + "PackOpened:" + ConstVariables.SelectedChapterName);
        }
    }
    
    public void DownloadFailed()
    {
        HomeScreenController.Instance.PanelDownloading.gameObject.SetActive(false);
        #if UNITY_IOS || UNITY_ANDROID
        Handheld.Vibrate();
        #endif
    }
    
    public void DownloadFinished()
    {
        HomeScreenController.Instance.PanelDownloading.gameObject.SetActive(false);
        #if UNITY_IOS || UNITY_ANDROID
        Handheld.Vibrate();
        #endif
        transform.Find("ButtonLock").gameObject.SetActive(false);
        DirectoryInfo di = new DirectoryInfo(ConstVariables.PackStoragePath + PackName + "/Maps");
        NumberOfLevels = di.GetFiles("*.txt").Length;
        transform.Find("Progress/Progress").GetComponent<Text>().text = PlayerPrefs.GetInt(PackName + "CurrentLevel") + "/" + NumberOfLevels;
        transform.Find("Progress/Progress").gameObject.SetActive(true);
        transform.Find("Progress/ProgressImage").gameObject.SetActive(true);

    }

    public void RemoveLock(float fillAmount)
    {
        transform.Find("Lock").GetComponent<Image>().fillAmount = fillAmount;
    }

    public void HideLock()
    {
        transform.Find("Lock").gameObject.SetActive(false);
    }
}
