/*
 * Runs the level menu: tapping a tile checks it alone, tapping the checked tile again plays it,
 * and a random spin cycles the check mark before playing the tile where it stops. Theme levels
 * open directly, while any other level costs ExamPrice coins after a confirmation dialog.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LevelsSceneController : MonoBehaviour
{
    private const int ExamPrice = 50;

    [SerializeField]
    List<LevelItem> levelItems;

    private bool _choosingRandomLevel;

    void Start()
    {
        SceneChangeDataHelper.OnSceneDataRead();
        GetComponent<CommonScene>().ShowHelp(HelpType.LevelMenuScreen);
    }

    public void SetSelectedLevel(LevelItem levelItem)
    {
        SoundPlayer.Instance.PlaySound("sound_selection", 0.1f);
        if (levelItem.Checked)
        {
            PlaySelectedLevel();
        }
        else
        {
            ApplySelectedLevel(levelItem);
        }
    }

    private void ApplySelectedLevel(LevelItem levelItem)
    {
        // Checks only the given item; passing null unchecks all, which the spin uses to blink.
        foreach (LevelItem item in levelItems)
        {
            item.GetComponent<LevelItem>().Checked = (item == levelItem);
        }
    }

    public void PlaySelectedLevel()
    {
        foreach (LevelItem item in levelItems)
        {
            if (item.Checked)
            {
                IGame game = item.GetGame();
                if (game is ThemeGame)
                {
                    GetComponent<CommonScene>().OpenGameScene(game);
                }
                else
                {
                    // Money is deducted only inside the dialog's confirm action, after this price
                    // check.
                    if (MoneyHelper.GetMoney() >= ExamPrice)
                    {
                        GetComponentInParent<CommonScene>().OpenTwoButtonsDialog("Dialog_exam_question_title", "Dialog_exam_question_body", () =>
                        {
                            MoneyHelper.AddMoney(-ExamPrice);
                            GetComponent<CommonScene>().OpenGameScene(game);
                        }, null);
                    }
                    else
                    {
                        GetComponentInParent<CommonScene>().
                            ShowToast("Toast_level_need_more_money_exam");
                    }
                }

                return;
            }
        }
			
	    // Reached only when no tile is checked.
	    GetComponentInParent<CommonScene>().ShowToast("Toast_level_select");
    }

    public void PlayRandomLevel()
    {
        // The flag keeps repeated taps from starting a second spin coroutine.
        if (!_choosingRandomLevel)
        {
            _choosingRandomLevel = true;
            StartCoroutine(SelectRandom());
        }
    }

    IEnumerator<WaitForSeconds> SelectRandom()
    {
        SoundPlayer.Instance.PlaySound("sound_ratchet", 0.1f);

        // Integer Random.Range excludes the max, giving 28 to 34 steps; dividing 3.5 seconds by
        // the step count keeps the spin near 3.5 s, e.g. 28 steps tick every 0.125 s.
        int stepsCount = Random.Range(28, 35);
        LevelItem selectedLevelItem = null;
        float tickTime = 3.5f / stepsCount;

        // The first entry of levelItems is left out of the spin; it stops on entry (steps - 1) mod
        // the remaining count.
        List<LevelItem> randomLevelItems = levelItems.GetRange(1, levelItems.Count - 1);
        for (int i = 0; i < stepsCount; i++)
        {
            selectedLevelItem = randomLevelItems[i % randomLevelItems.Count];
            ApplySelectedLevel(selectedLevelItem);
            yield return new WaitForSeconds(tickTime);
        }

        // Three off/on blinks add six more ticks before the level starts.
        for (int i = 0; i < 3; i++)
        {
            ApplySelectedLevel(null);
            yield return new WaitForSeconds(tickTime);
            ApplySelectedLevel(selectedLevelItem);
            yield return new WaitForSeconds(tickTime);
        }

        PlaySelectedLevel();
    }
}
