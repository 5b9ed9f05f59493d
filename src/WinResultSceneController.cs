/*
 * Win result screen. It shows the solved words or the exam description, may award hints, adds
 * experience and money boosted by upgrades, upgrade sets, VIP/premium status and the exam mode,
 * then animates them through the base class.
 */
using UnityEngine;

public class WinResultSceneController : ResultSceneController
{
    protected override void Start()
    {
        // The sample result here is an exam with 60 typed characters.
        if (SceneChangeDataHelper.GetObject(KeyResult) == null) // в случае только что построенной сцены в редакторе
        {
            ExamGame examGame = new ExamGame();
            examGame.AddInputCharsCount(60);
            GameResult gameResult = new GameResult(examGame,
                    QuestionsContainer.GetLevels(QuestionType.Overall)[0],
                    LevelResultType.Win,
                    new[] { "ВЕЛИКОБРИТАНИЯЯ", "ВЕЛОСИПЕДИСТ" });
            SceneChangeDataHelper.AddObject(KeyResult, gameResult);
        }

        base.Start();

        GetComponentInChildren<MindAnimContainer>().AnimSequence = AnimSequenceHelper.GetAnimSequence(AnimSequenceType.ResultWin);
        AnimSequenceHelper.SetCurrentMoodType(AnimMoodType.Happy);

        if (_result.Game is ThemeGame)
        {
            _txtNumber.text = (_result.Game.GetQuestionNumber() - 1).ToString();
            _txtDescription.SetText("ResultWin_description_theme");

            // Correct words are laid out without comparison, so nothing is struck through.
            ApplyWords(TextHelper.GetText(_result.Question.Words).Split(Constants.WordSplitChars));

            // Random.Range(0, 20) yields 0 to 19, so one hint of a random type is given about one
            // time in twenty.
            if (Random.Range(0, 20) == 1)
            {
                HintHelper.AddHintsCount(CollectionUtils.Random((HintType[])System.Enum.GetValues(typeof(HintType))), 1);
            }
        }
        else
        {
            _txtDescription.SetText("ResultWin_description_exam");

            HintHelper.AddHintsCount(HintType.RandomLetter, 1);
            HintHelper.AddHintsCount(HintType.FirstAndLast, 1);
            HintHelper.AddHintsCount(HintType.RemoveRedundant, 1);
        }

        CreateAndApplyGrowth();
    }

    private void CreateAndApplyGrowth()
    {
        int initialAddedExp = 0;
        int bonusAddedExp = 0;
        // Current experience and money are read before AddExp and AddMoney change them, so the
        // animation starts from the old values.
        int currentExp = ExpHelper.GetExp();
        int addedMoney = 0;
        int currentMoney = MoneyHelper.GetMoney();
        // Bonus fractions add up rather than multiply; a complete set adds its own fraction on top
        // of its pieces.
        float expPercent = 0f;
        var activeUpgrades = InventoryHelper.GetActiveUpgrades();

        if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.AcademHat)))
        {
            expPercent += 0.05f;
        }
        if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.CatEars)))
        {
            expPercent += 0.09f;
        }
        if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.DevilHorns)))
        {
            expPercent += 0.10f;
        }
        if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.Nimbus)))
        {
            expPercent += 0.11f;
        }
        if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.ChaplinHat)))
        {
            expPercent += 0.15f;
        }
        if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.TwoDiods)))
        {
            expPercent += 0.25f;
        }
        if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.ThreeDiods)))
        {
            expPercent += 0.3f;
        }
        if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.HeartTattoo)))
        {
            expPercent += 0.05f;
        }
        if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.DnaTattoo)))
        {
            expPercent += 0.05f;
        }
        if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.SantaHat)))
        {
            expPercent += 0.15f;
        }

        if (UpgradeSetHelper.HasSetInUpgrades(UpgradeSetContainer.GetUpgradeSet(UpgradeSetType.ChaplinSet), activeUpgrades))
        {
            expPercent += 0.05f;
        }
        if (UpgradeSetHelper.HasSetInUpgrades(UpgradeSetContainer.GetUpgradeSet(UpgradeSetType.SantaSet), activeUpgrades))
        {
            expPercent += 0.05f;
        }
        if (_result.Game is ExamGame)
        {
            expPercent += 0.50f;
        }
        if (VipPremHelper.IsPremActive())
        {
            expPercent += 0.50f;
        }
        if (VipPremHelper.IsVipActive())
        {
            expPercent += 0.50f;
        }

        // Each typed character is worth 100 base experience; the bonus is truncated. An exam with
        // no other boosts and 8 characters gives 800 + 400 = 1200.
        initialAddedExp = _result.Game.GetInputCharsCount() * 100;
        bonusAddedExp = (int)(initialAddedExp * expPercent);

        ExpHelper.AddExp(initialAddedExp + bonusAddedExp);

        float moneyPercent = 0f;

        if (_result.Game is ExamGame)
        {
            moneyPercent += 1f;
        }
        if (VipPremHelper.IsVipActive())
        {
            moneyPercent += 0.5f;
        }
        if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.ChaplinMustache)))
        {
            moneyPercent += 0.1f;
        }
        if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.DoveTattoo)))
        {
            moneyPercent += 0.05f;
        }
        if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.DnaTattoo)))
        {
            moneyPercent += 0.05f;
        }
        if (activeUpgrades.Contains(UpgradesContainer.GetUpgrade(UpgradeType.SantaMustache)))
        {
            moneyPercent += 0.1f;
        }

        if (UpgradeSetHelper.HasSetInUpgrades(UpgradeSetContainer.GetUpgradeSet(UpgradeSetType.ChaplinSet), activeUpgrades))
        {
            moneyPercent += 0.1f;
        }
        if (UpgradeSetHelper.HasSetInUpgrades(UpgradeSetContainer.GetUpgradeSet(UpgradeSetType.SantaSet), activeUpgrades))
        {
            moneyPercent += 0.1f;
        }

        // Money is one per character times (1 + bonus): the same 8-character exam, with bonus 1,
        // gives 16.
        addedMoney = (int)(_result.Game.GetInputCharsCount() * (1f + moneyPercent));
        MoneyHelper.AddMoney(addedMoney);

        var resultGrowth = new GameResultGrowth(initialAddedExp, bonusAddedExp, currentExp,addedMoney, currentMoney);

        ApplyAddedExp(resultGrowth);
        ApplyAddedMoney(resultGrowth);
    }

    /// <summary>
    /// Theme games continue in the game scene; exams return to the level list.
    /// </summary>
    public void Next()
    {
        if (_result.Game is ThemeGame)
        {
            GetComponent<CommonScene>().OpenGameScene(_result.Game);
        }
        else
        {
            GetComponent<CommonScene>().OpenLevelsScene();
        }
    }
}
