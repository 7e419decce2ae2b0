/*
 * Opens a reward chest on its own shortly after the panel is enabled. A coroutine reveals up to
 * three rewards in turn: first coins, then one power chosen from the unlocked ones, then a
 * different power if a second is unlocked. Each reward counts up on screen through iTween calling
 * an UpdateReward method by name, and is saved to PlayerPrefs once its count finishes. Power
 * indices 0, 1 and 2 must mean the same power in PowersSprite, GetUnlockedSelectedPowers,
 * GetPowerReward and SavePowerValue. Collecting refreshes the star counter on the level-completed
 * panel and chains into another chest if enough stars remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GeniusChestRewardController : MonoBehaviour
{
    private int Reward1;
    private int Reward2;
    private int Reward3;

    /// <summary>
    /// Indexed by power index, in the order hints, frozen, reverse, so it needs an entry for every
    /// index that can be unlocked.
    /// </summary>
    [SerializeField]
    private Sprite[] PowersSprite;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        // Invoke calls the method by its string name, so renaming it breaks the automatic opening.
        Invoke("INPUT_OpenGeniusChest", 0.2f);
    }

    public void INPUT_OpenGeniusChest()
    {
        // Hiding the button stops the open sequence from being started a second time.
        transform.Find("ButtonOpen").gameObject.SetActive(false);
        StartCoroutine(OpenGeniusChest());
    }

    IEnumerator OpenGeniusChest()
    {
        SoundController.Instance.PlaySound(Sounds.coinCollect);
        yield return new WaitForSeconds(0.5f);
        Reward1 = ConstVariables.PredefinedCoinRewardForGeniusChest[UnityEngine.Random.Range(0, ConstVariables.PredefinedCoinRewardForGeniusChest.Length)];
        transform.Find("Coin").gameObject.SetActive(true);
        // The count-up lasts longer for bigger rewards. For example, with a multiplier of 1, 100
        // coins take 0.5 s.
        float WaitTime = (Reward1 * ConstVariables.CoinSpeedMultiplier) / 200f;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", Reward1, "time", WaitTime, "easetype", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "UpdateReward1"));
        // The wait lets the count finish and then pauses another half second before the reward is
        // saved.
        yield return new WaitForSeconds(WaitTime + 0.5f);
        //Save the money
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + Reward1);
        // The chest's stars are taken off the counter here, when it opens, not when the player
        // collects.
        PlayerPrefs.SetInt("GeniusStarCounter", PlayerPrefs.GetInt("GeniusStarCounter") - ConstVariables.NumberOfStarPerChest);
        PlayerPrefs.Save();

        //Reward 2
        var UnlockedSelectedPowers = GetUnlockedSelectedPowers();
        // The list always contains 0, so Range (whose upper bound is exclusive) always has at
        // least one index to pick.
        int SelectedPowerIndex = UnlockedSelectedPowers[UnityEngine.Random.Range(0, UnlockedSelectedPowers.Count)];
        transform.Find("Power1").GetComponent<Image>().sprite = PowersSprite[SelectedPowerIndex];
        Reward2 = GetPowerReward(SelectedPowerIndex);
        transform.Find("Power1").gameObject.SetActive(true);
        WaitTime = (Reward2 * ConstVariables.CoinSpeedMultiplier) / 200f;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", Reward2, "time", WaitTime, "easetype", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "UpdateReward2"));
        yield return new WaitForSeconds(WaitTime + 0.5f);
        //Save the reward
        SavePowerValue(SelectedPowerIndex, Reward2);

        //Reward 3
        UnlockedSelectedPowers.Remove(SelectedPowerIndex);
        // The first pick was removed above, so the second power is always a different one. It is
        // offered only when the level has unlocked more than one power.
        if(UnlockedSelectedPowers.Count > 0)
        {
            SelectedPowerIndex = UnlockedSelectedPowers[UnityEngine.Random.Range(0, UnlockedSelectedPowers.Count)];
            transform.Find("Power2").GetComponent<Image>().sprite = PowersSprite[SelectedPowerIndex];
            Reward3 = GetPowerReward(SelectedPowerIndex);
            transform.Find("Power2").gameObject.SetActive(true);
            WaitTime = (Reward3 * ConstVariables.CoinSpeedMultiplier) / 200f;
            iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", Reward3, "time", WaitTime, "easetype", iTween.EaseType.linear, "onupdatetarget", this.gameObject, "onupdate", "UpdateReward3"));
            yield return new WaitForSeconds(WaitTime + 0.5f);
            //Save the reward
            SavePowerValue(SelectedPowerIndex, Reward3);
        }

        // The collect button appears only after every reward has been saved.
        transform.Find("ButtonCollect").gameObject.SetActive(true);
    }

    private void SavePowerValue(int Index, int Value)
    {
        string StringLabel = "";
        // Any index other than 0 or 1 is saved as reverse.
        if (Index == 0)
            StringLabel = "NumberOfHints";
        else if (Index == 1)
            StringLabel = "NumberOfFrozen";
        else
            StringLabel = "NumberOfReverse";

        PlayerPrefs.SetInt(StringLabel, PlayerPrefs.GetInt(StringLabel) + Value);
        PlayerPrefs.Save();
    }

    private int GetPowerReward(int Index)
    {
        int Result = 0;

        if(Index == 0)
            Result = ConstVariables.PredefinedHintRewardForGeniusChest[Random.Range(0, ConstVariables.PredefinedHintRewardForGeniusChest.Length)];
        else if(Index == 1)
            Result = ConstVariables.PredefinedFrozenRewardForGeniusChest[Random.Range(0, ConstVariables.PredefinedFrozenRewardForGeniusChest.Length)];
        else if (Index == 2)
            Result = ConstVariables.PredefinedReverseRewardForGeniusChest[Random.Range(0, ConstVariables.PredefinedReverseRewardForGeniusChest.Length)];

        // An index outside 0 to 2 yields a reward of 0.
        return Result;
    }

    private List<int> GetUnlockedSelectedPowers()
    {
        List<int> Result = new List<int>();
        Result.Add(0);
        if(GameController.obj.CurrentLevel >= ConstVariables.FreezePowerUnlockLevel)
        {
            Result.Add(1);
        }
        if(GameController.obj.CurrentLevel >= ConstVariables.ReversePowerUnlockLevel)
        {
            Result.Add(2);
        }
        return Result;
    }

    public void UpdateReward1(int RewardValue)
    {
        transform.Find("Coin/Reward").GetComponent<Text>().text = string.Format("   {0}", RewardValue);
    }

    public void UpdateReward2(int RewardValue)
    {
        transform.Find("Power1/Reward").GetComponent<Text>().text = string.Format("   {0}", RewardValue);
    }

    public void UpdateReward3(int RewardValue)
    {
        transform.Find("Power2/Reward").GetComponent<Text>().text = string.Format("   {0}", RewardValue);
    }

    public void INPUT_CollectGeniusReward()
    {
        PlayerPrefs.Save();

        // For example, 7 stars with 5 needed per chest shows "7/5".
        GameObject.Find("Canvas").transform.Find("PanelLevelCompleted/Image/GeniusChestPanel/Counter").GetComponent<Text>().text = string.Format("{0}/{1}", PlayerPrefs.GetInt("GeniusStarCounter"), ConstVariables.NumberOfStarPerChest);

        bool IsOpenable = PlayerPrefs.GetInt("GeniusStarCounter") >= ConstVariables.NumberOfStarPerChest;
        GameObject.Find("Canvas").transform.Find("PanelLevelCompleted/Image/GeniusChestPanel/ButtonOpen").gameObject.SetActive(IsOpenable);
        // When enough stars are left, another chest is opened right away. Deactivating this panel
        // afterwards means OnEnable runs again the next time it is shown.
        if (IsOpenable)
        {
            GameController.obj.SendMessage("OpenGeniusChestAutomatic");
        }

        gameObject.SetActive(false);
    }
}
