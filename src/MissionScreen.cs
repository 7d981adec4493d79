/*
 * Menu screen that owns the three mission rows, decides once per day whether to deal new missions,
 * and plays the progress animations. CheckNewMissions compares today's day of year with
 * Var.missionDate and then either deals a fresh set through SetMissions or restores the rows from
 * saved data. Opened outside the main menu, it sets the rows up without animation and runs
 * MissionUpdateSequence, which animates each row that gained progress and then shows the close
 * button. In the main menu, it refreshes and animates all rows at once. IncrementTimer runs while
 * the screen is open, counting down to the end of the day and hard-refreshing once the day
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class MissionScreen : MenuScreen
{
    public Text titleText;
    public Text bottomText;

    public Button backButton;
    public Button closeButton;
    public Text closeButtonText;

    public AnimationCurve curve;

    public MissionObjectUI missionTemplate;
    public RectTransform missionHolder;

    internal List<MissionObjectUI> missions = new List<MissionObjectUI>();

    public GameObject allCompleteEffect;

    [HideInInspector]
    public int pointsGained;
    [HideInInspector]
    public bool needsBack = false;
    internal float animTime = 0.25f;

    Coroutine incrementTimerCoroutine;

    public override void Awake()
    {
        titleText.text = Lang.Instance().getWord("TODAY'S MISSIONS");
        // Registers this instance globally; MissionObjectUI reads animTime, curve, pointsGained,
        // missions and allCompleteEffect through The.missionScreen.
        The.missionScreen = this;
        // The template stays inactive and is only cloned by GenerateMissions.
        missionTemplate.gameObject.SetActive(false);
        base.Awake();
    }

    public void CheckNewMissions()
    {
        var _today = DateTime.Now.DayOfYear;

        if(Var.tutorialCompleted)
        {
            // A new set is dealt when the day changes or when none has been seen yet; nothing runs
            // until the tutorial is completed.
            if (_today != Var.missionDate || Var.missionsSeen == 0)
            {
                Var.missionDate = _today;
                SetMissions();
                return;
            }
            else
            {
                LoadMissions();
                return;
            }
        }
    }

    public void LoadMissions()
    {
        var DATA = Var.LoadMissionData();
        // With no saved data, the counter is reset and the first set is dealt without saving or
        // incrementing missionsSeen.
        if (DATA == null)
        {
            Var.missionsSeen = 0;
            SetMissions(false);
            return;
        }
        // Needs three rows from GenerateMissions and three saved entries, or the indexing throws.
        for (int i = 0; i < 3; i++)
            missions[i].LoadMission(DATA.missions[i]);
    }

    public void SetMissions(bool save = true)
    {
        Challenges.ResetChallenges();

        // While missionsSeen is below a pool's length, the n-th set takes entry n of that pool;
        // after that, each tier is picked at random. E.g. with 5 easy missions, sets 0 to 4 are
        // fixed and set 5 onward is random.
        var _easyMission = Var.missionsSeen < The.gameLogic.easyMissions.Length
            ? The.gameLogic.easyMissions[Var.missionsSeen]
            : The.gameLogic.easyMissions[UnityEngine.Random.Range(0, The.gameLogic.easyMissions.Length)];
        missions[0].SetNewMission(_easyMission);

        var _mediumMission = Var.missionsSeen < The.gameLogic.mediumMissions.Length
            ? The.gameLogic.mediumMissions[Var.missionsSeen]
            : The.gameLogic.mediumMissions[UnityEngine.Random.Range(0, The.gameLogic.mediumMissions.Length)];
        missions[1].SetNewMission(_mediumMission);

        var _hardMission = Var.missionsSeen < The.gameLogic.hardMissions.Length
            ? The.gameLogic.hardMissions[Var.missionsSeen]
            : The.gameLogic.hardMissions[UnityEngine.Random.Range(0, The.gameLogic.hardMissions.Length)];
        missions[2].SetNewMission(_hardMission);

        if(save)
        {
            // Incremented only when saving, so it counts dealt sets; BarAnim sends it as the set
            // number.
            Var.missionsSeen++;
            Var.SaveData();
            Var.SaveMissionData();
        }
    }

    public override void Open(bool useAnimation = true, bool setPreviousMenu = true)
    {
        base.Open(useAnimation, setPreviousMenu);
        The.guiControl.RefreshCurrency();

        The.guiControl.HideProgressBar();

        if (The.gameLogic.gameState != GameState.MainMenu)
        {
            The.guiControl.HideCurrency();

            // The buttons stay hidden until MissionUpdateSequence finishes and shows the close
            // button.
            backButton.gameObject.SetActive(false);
            closeButton.gameObject.SetActive(false);

            closeButtonText.text = Lang.Instance().getWord("NEXT");
            for (int i = 0; i < missions.Count; i++)
                missions[i].Setup(i + 1, false);
            
            StartCoroutine(MissionUpdateSequence());
        }
        else
        {
            backButton.gameObject.SetActive(needsBack);
            closeButton.gameObject.SetActive(true);

            HardRefresh();

            closeButton.gameObject.SetActive(true);
            The.guiControl.UnhideCurrency();

            closeButtonText.text = Lang.Instance().getWord("OK");
            closeButton.animator.Play("Idle", 0);
            
        }
        // The handle is kept so Close can stop the countdown.
        incrementTimerCoroutine = StartCoroutine(IncrementTimer());
    }

    public override void Close(bool useAnimation = true)
    {
        base.Close(useAnimation);

        // IncrementTimer overwrites this handle when it restarts after a day change, so this stops
        // the latest instance.
        if (incrementTimerCoroutine != null)
            StopCoroutine(incrementTimerCoroutine);

        if (The.gameLogic.gameState == GameState.MainMenu)
        {
            The.guiControl.UnhideProgressBar();
        }
    }

    public override void Back()
    {
        base.Back();
        The.guiControl.mainScreen.Open();
    }

    /// <summary>
    /// Compares raw values rather than complete flags, so it is true once every row reaches its
    /// target, even before payouts finish; an empty list also gives true.
    /// </summary>
    public bool AllMissionsComplete()
    {
        var _allComplete = true;
        foreach(var m in missions)
        {
            if(m.challangeCurrentValue < m.challangeCompleteValue)
            {
                _allComplete = false;
                break;
            }
        }

        return _allComplete;
    }

    void HardRefresh()
    {
        CheckNewMissions();
        for (int i = 0; i < missions.Count; i++)
            missions[i].Setup(i + 1, true);
    }

    /// <summary>
    /// A first pass checks whether any row rose; if none did, it only waits 0.1 s before showing
    /// the close button.
    /// </summary>
    IEnumerator MissionUpdateSequence()
    {
        var _valuesChanged = false;
        foreach(var m in missions)
        {
            if(m.challangeCurrentValue > m.challangeOldValue)
            {
                _valuesChanged = true;
            }
        }

        yield return new WaitForSeconds(0.1f);

        if(_valuesChanged)
        {
            foreach (var m in missions)
            {
                if (m.challangeCurrentValue > m.challangeOldValue)
                {
                    m.AnimateBar();
                    // A row that reaches its target waits animTime + 1.5 s before the next row;
                    // other rows wait animTime + 0.2 s.
                    if(m.challangeCurrentValue >= m.challangeCompleteValue)
                        yield return new WaitForSeconds(animTime + 1.5f);
                    else
                        yield return new WaitForSeconds(animTime + 0.2f);
                }
            }

            yield return new WaitForSeconds(0.1f);
        }

        closeButton.gameObject.SetActive(true);
    }

    IEnumerator IncrementTimer()
    {


        // The target is 23:59:59 of the current day, fixed when the coroutine starts.
        var _newMissionDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 23, 59, 59);
        var _initialDay = DateTime.Now.DayOfYear;

        while (true)
        {
            var _time = DateTime.Now;
            if (_newMissionDate > _time)
            {
                // Each part of the remaining span is shown as two digits, e.g. 3 h 5 min 9 s as
                // 03:05:09.
                bottomText.text = Lang.Instance().getWord("NEW MISSIONS IN") + " " + _newMissionDate.Subtract(DateTime.Now).Hours.ToString("00") + ":" + _newMissionDate.Subtract(DateTime.Now).Minutes.ToString("00") + ":" + _newMissionDate.Subtract(DateTime.Now).Seconds.ToString("00");
            }
            else
            {
                // Once past 23:59:59, it polls each second until the day of year changes, then
                // refreshes and starts a new timer with a fresh target.
                if(DateTime.Now.DayOfYear != _initialDay)
                {
                    backButton.interactable = false;
                    closeButton.interactable = false;
                    bottomText.text = Lang.Instance().getWord("NEW MISSIONS AVAILABLE");
                    anim.SetTrigger("Refresh");
                    yield return new WaitForSecondsRealtime(0.5f);
                    HardRefresh();
                    yield return new WaitForSecondsRealtime(0.5f);
                    // The restart replaces the stored handle before this instance ends with yield
                    // break.
                    incrementTimerCoroutine = StartCoroutine(IncrementTimer());
                    backButton.interactable = true;
                    closeButton.interactable = true;
                    yield break;
                }
            }
            yield return new WaitForSecondsRealtime(1f);
        }
    }

    public IEnumerator CoinFlyEffect(Vector3 pos, int pointsToAdd)
    {
        Audio.PlayClip(The.sound.coinExplosion);

        // At most 15 particles are spawned, or fewer when the reward is smaller.
        for (int i = 0; i < Mathf.Min(15, pointsToAdd); i++)
        {
            var _coin = The.guiControl.CreateCurrencyParticle(pos, The.guiControl.SecondaryCurrencyImage.transform, CurrencyType.Secondary);
            _coin.velocity = UnityEngine.Random.insideUnitSphere.normalized * UnityEngine.Random.Range(4, 9);
            // Speed is an integer 4 to 8; z is forced negative and tripled, and y gets an upward
            // boost of 0 to 14.
            _coin.velocity.z = -Mathf.Abs(_coin.velocity.z);
            _coin.velocity.z *= 3;
            _coin.velocity.y += UnityEngine.Random.Range(0, 15);
        }

        yield return new WaitForSecondsRealtime(1f);

        float _t = 0f;
        // totalScore only seeds _val, which the first loop pass overwrites.
        var _val = Var.totalScore;
        while(_t < 1)
        {
            _t += Time.deltaTime / 0.5f;
            // Counts the shown currency up over 0.5 s from secondCurrency minus pointsGained to
            // secondCurrency, e.g. 100 to 120 when 20 was gained; pointsGained is not reset here.
            _val = Math.Round(Mathf.Lerp(Var.secondCurrency - pointsGained, Var.secondCurrency, _t));
            The.guiControl.secondaryCurrencyText.text = Rennotra.Math.Math.GetNumberWithSuffix(_val, decimalPlaces: 2, suffixSize: Var.suffixSize);
            yield return null;
        }

        The.guiControl.RefreshCurrency();
    }

    /// <summary>
    /// Destroys the existing rows and clones three from the template under missionHolder;
    /// SetMissions and LoadMissions index rows 0 to 2, so this must run first.
    /// </summary>
    public void GenerateMissions()
    {
        foreach (var m in missions)
            Destroy(m.gameObject);

        missions.Clear();

        for (int i = 0; i < 3; i++)
        {
            var _m = Instantiate(missionTemplate, missionTemplate.transform.position, Quaternion.identity);
            _m.transform.SetParent(missionHolder);
            _m.transform.localScale = Vector3.one;
            _m.gameObject.SetActive(true);
            missions.Add(_m);
        }
    }
}
