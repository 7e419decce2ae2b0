/*
 * Persistent downloader for Firebase Storage content; later copies destroy themselves. A button
 * sets Packname and either ReturnObject or HomeScreenObject, then calls DownloadLockedPack, which
 * fetches a zip while showing a percentage, unzips it and reports success or failure to the
 * requester. DownloadPackJSON fetches the pack list and any icon or title images that are not yet
 * present, and passes the list on once all images have arrived.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Storage;
using Firebase.Extensions;
using SimpleJSON;

public class FireBaseHolder : MonoBehaviour
{
    public static FireBaseHolder instance = null;
    static bool created = false;

    //What to download, set by the button that asks for it
    [HideInInspector]
    public string Packname;
    [HideInInspector]
    public HomeScreenController HomeScreenObject;
    [HideInInspector]
    public PackButton ReturnObject;

    private void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    //Downloads <Packname>.zip: a locked pack when ReturnObject is set, else the daily levels for HomeScreenObject
    public void DownloadLockedPack()
    {
        // The fields are copied now, so a later request that changes them cannot redirect this
        // download's callbacks.
        string PackName = Packname;
        PackButton Pack = ReturnObject;
        HomeScreenController Home = HomeScreenObject;
        string ZipPath = Path.Combine(Application.persistentDataPath, PackName + ".zip");
        // The progress text lives on the home screen's downloading panel, so
        // HomeScreenController.Instance must exist even for a pack download.
        Text Progress = HomeScreenController.Instance.PanelDownloading.Find("Panel/Progress").GetComponent<Text>();

        FirebaseStorage.DefaultInstance.RootReference.Child(PackName + ".zip").GetFileAsync(ZipPath, new StorageProgress<DownloadState>(State =>
        {
            // Whole-number percent: 512 of 2048 bytes shows 25%, and 0% shows until the total is
            // known.
            Progress.text = string.Format("{0}%", State.TotalByteCount > 0 ? State.BytesTransferred * 100 / State.TotalByteCount : 0);
        })).ContinueWithOnMainThread(DownloadTask =>
        {
            // On failure or cancellation nothing is unzipped and no flag is set; only the
            // requester's failure handler runs.
            if (DownloadTask.IsFaulted || DownloadTask.IsCanceled)
            {
                Debug.Log("Download of " + PackName + " failed: " + DownloadTask.Exception?.GetBaseException().Message);
                if (Pack != null)
                    Pack.DownloadFailed();
                else
                    Home.DownloadFailed();
                return;
            }

            if (Pack != null)
            {
                ZipUtil.Unzip(ZipPath, ConstVariables.PackStoragePath);
                File.Delete(ZipPath);
                PlayerPrefs.SetInt("PackDownloaded" + PackName, 1);
                PlayerPrefs.Save();
                Pack.DownloadFinished();
            }
            else
            {
                // Daily content goes straight into persistentDataPath rather than the pack storage
                // path, and no downloaded flag is written.
                ZipUtil.Unzip(ZipPath, Application.persistentDataPath);
                File.Delete(ZipPath);
                Home.DownloadFinished();
            }
        });
    }

    //Downloads the new PackDataJSON and the icons and titles it needs, then rebuilds the packs
    public void DownloadPackJSON()
    {
        StorageReference Root = FirebaseStorage.DefaultInstance.RootReference;
        string JSONPath = Path.Combine(Application.persistentDataPath, "PackDataJSON.txt");

        Root.Child("PackDataJSON.txt").GetFileAsync(JSONPath).ContinueWithOnMainThread(JSONTask =>
        {
            if (JSONTask.IsFaulted || JSONTask.IsCanceled)
            {
                Debug.Log("Download of PackDataJSON failed: " + JSONTask.Exception?.GetBaseException().Message);
                return;
            }

            string JSONText = File.ReadAllText(JSONPath);
            File.Delete(JSONPath);

            var N = JSON.Parse(JSONText)["Packs"];
            List<Task> Downloads = new List<Task>();
            for (int i = 0; i < N.Count; i++)
            {
                string IconName = N[i]["PackBoxIconFileName"];
                string IconPath = string.Format(ConstVariables.PackDataIconFilePath, IconName);
                // An image is fetched only when neither a bundled Resources sprite nor an earlier
                // download exists, so repeated runs skip what is already present.
                if (Resources.Load<Sprite>("PackData/Icons/" + IconName) == null && !File.Exists(IconPath))
                    Downloads.Add(Root.Child("Icons/" + IconName + ".png").GetFileAsync(IconPath));

                string TitleName = N[i]["PackDisplayImageFileName"];
                string TitlePath = string.Format(ConstVariables.PackDataTitleFilePath, TitleName);
                if (Resources.Load<Sprite>("PackData/Titles/" + TitleName) == null && !File.Exists(TitlePath))
                    Downloads.Add(Root.Child("Titles/" + TitleName + ".png").GetFileAsync(TitlePath));
            }

            // WhenAll over an empty list completes at once, so a list needing no images goes
            // straight to the update. If any image fails, the update is skipped, while the images
            // that did arrive stay on disk.
            Task.WhenAll(Downloads).ContinueWithOnMainThread(ImagesTask =>
            {
                if (ImagesTask.IsFaulted || ImagesTask.IsCanceled)
                {
                    Debug.Log("Download of pack images failed: " + ImagesTask.Exception?.GetBaseException().Message);
                    return;
                }
                PackScreenGenerator.instance.UpdateDownloadedJSON(JSONText);
            });
        });
    }
}
